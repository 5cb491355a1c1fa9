/*
 * Manages the base-creation menu built from this object's children. The first chooseBaseIds.Length
 * items get their ids and start locked, and those whose weapon type the level allows are unlocked.
 * Per-type creation counts (types 1 to 6, stored at type minus one) lock an item when its type
 * reaches the level limit and unlock it when a recycle drops the count below the limit. ChangeMine
 * is subscribed to GameControl.ChangeMineCount in InitBaseItem and unsubscribed in OnDisable.
 */
using UnityEngine;

public class CreatBaseItemManage : MonoBehaviour
{
    CreatBaseItem[] creatBaseItems;

    /// <summary>
    /// 该关可创建的基地的类型，
    /// </summary>
    int[] LevelCreateTypeTimes;
    /// <summary>
    /// 该关允许的基地类型
    /// </summary>
    int[] levelCreateTypes;
    /// <summary>
    /// 可选基地每个类型已被创建的数量
    /// </summary>
    int[] BaseTypeCreateTimes = new int[6];

    public void InitBaseItem(int[] chooseBaseIds, CreatBaseManage creatBaseMange)
    {
        int[] LevelCreateType = LevelData.Instance.GetLevelCreateType(GameControl.Instance.GetCurLevel());
        LevelCreateTypeTimes = LevelData.Instance.GetLevelCreateTypeTimes(GameControl.Instance.GetCurLevel());
        levelCreateTypes = LevelCreateType;

        int childCount = transform.childCount;
        creatBaseItems = new CreatBaseItem[childCount];
        for (int i = 0; i < childCount; i++)
        {
            creatBaseItems[i] = transform.GetChild(i).GetComponent<CreatBaseItem>();
            // Children beyond the chosen ids get no InitBaseItem call and keep whatever id and
            // manager they already had.
            if (i < chooseBaseIds.Length)
            {
                creatBaseItems[i].InitBaseItem(chooseBaseIds[i]);
                creatBaseItems[i].creatBaseManage = creatBaseMange;
                creatBaseItems[i].LockItem();
            }
        }

        // If the level lists no types, every initialised item stays locked.
        if (null != LevelCreateType && LevelCreateType.Length > 0)
        {
            for (int i = 0; i < childCount; i++)
            {
                for (int j = 0; j < LevelCreateType.Length; j++)
                {
                    if (IDTool.GetWeaponType(creatBaseItems[i].BaseId) == LevelCreateType[j])
                    {
                        creatBaseItems[i].UnlockItem();
                        break;
                    }
                }
            }
        }

        GameControl.ChangeMineCount += ChangeMine;
    }

    /// <summary>
    /// 创建基地时，已创建的方法
    /// </summary>
    /// <param name="baseId"></param>
    public void CreateBaseCheckUnlock(int baseId)
    {
        // The type must be from 1 to 6; type 3, for example, counts at index 2.
        BaseTypeCreateTimes[IDTool.GetWeaponType(baseId) - 1]++;
        if (null == LevelCreateTypeTimes || LevelCreateTypeTimes.Length == 0)
            return;

        for (int i = 0; i < LevelCreateTypeTimes.Length; i++)
        {
            // A negative limit is skipped, so that type is never locked by count.
            if (LevelCreateTypeTimes[i] < 0)
                continue;
            // Example: a limit of 2 for type 1. After the second creation the count is 2 and the
            // first item of type 1 is locked; the break stops at the first match.
            if (BaseTypeCreateTimes[i] >= LevelCreateTypeTimes[i])
            {
                for (int j = 0; j < creatBaseItems.Length; j++)
                {
                    if (IDTool.GetWeaponType(creatBaseItems[j].BaseId) == (i + 1))
                    {
                        creatBaseItems[j].LockItem();
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 回收基地时，已创建的方法
    /// </summary>
    /// <param name="baseId"></param>
    public void RecycleBaseCheckUnlock(int baseId)
    {
        BaseTypeCreateTimes[IDTool.GetWeaponType(baseId) - 1]--;
        if (null == LevelCreateTypeTimes || LevelCreateTypeTimes.Length == 0)
            return;

        for (int i = 0; i < LevelCreateTypeTimes.Length; i++)
        {
            if (LevelCreateTypeTimes[i] < 0)
                continue;
            // An item is unlocked only when the count is back under the limit and the level also
            // allows the type.
            if (BaseTypeCreateTimes[i] < LevelCreateTypeTimes[i]
                && null != levelCreateTypes && System.Array.IndexOf(levelCreateTypes, i + 1) >= 0)
            {
                for (int j = 0; j < creatBaseItems.Length; j++)
                {
                    if (IDTool.GetWeaponType(creatBaseItems[j].BaseId) == (i + 1))
                    {
                        creatBaseItems[j].UnlockItem();
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 展示8个以外的基地的外观和数据，在selectlevel界面展示时调用
    /// </summary>
    public void ShowChooseBaseList()
    {
        for (int i = 0; i < creatBaseItems.Length; i++)
        {
            // Same check as ChangeMine, but using the current oil read from GameControl.
            creatBaseItems[i].CheckCostMine(GameControl.Instance.GetCurMine());
        }
    }

    /// <summary>
    /// 检查石油并可选或不可选石油消耗不够的基地项
    /// </summary>
    /// <param name="curMine"></param>
    /// <param name="maxMine"></param>
    void ChangeMine(float curMine, float maxMine)
    {
        // Only curMine is used; maxMine plays no part in greying items out.
        for (int i = 0; i < creatBaseItems.Length; i++)
        {
            creatBaseItems[i].CheckCostMine(curMine);
        }
    }

    void OnDisable()
    {
        // Pairs with the subscription in InitBaseItem so the event stops calling this manager once
        // it is disabled.
        GameControl.ChangeMineCount -= ChangeMine;
    }
}
