/*
 * One option in the base-creation menu. It shows the oil cost of its base (reduced by a passive
 * skill), greys itself out when the player cannot afford it or it is locked, and sends presses to
 * CreatBaseManage. The lock flag outranks affordability: EnableItem does nothing while the item is
 * locked.
 */
using UnityEngine;

public class CreatBaseItem : MonoBehaviour
{
    /// <summary>
    /// 创建基地需要的油量
    /// </summary>
    public tk2dTextMesh CostMine;

    /// <summary>
    /// 基地的可选图片
    /// </summary>
    public tk2dSprite BaseItem;

    /// <summary>
    /// 基地的锁定图片
    /// </summary>
    public tk2dSprite Lock;

    /// <summary>
    /// 知道每种选择项怎么创建基地，使用manag管理单个选择实例的创建
    /// </summary>
    [HideInInspector]
    public CreatBaseManage creatBaseManage;

    /// <summary>
    /// 基地的id
    /// </summary>
    [HideInInspector]
    public int BaseId;

    /// <summary>
    /// 被锁定不能选择去创建
    /// </summary>
    bool IsLock;

    /// <summary>
    /// 创建基地需要的油量
    /// </summary>
    float CostMineNum;

    public void InitBaseItem(int baseId)
    {
        BaseId = baseId;
        // The cost is read first and then reduced by the skill in AddSkillAttribute. The label
        // shows the result cut to a whole number, e.g. 100 minus 15.5 is shown as 84.
        CostMineNum = BaseData.Instance.GetCostMine(BaseId);
        AddSkillAttribute();
        CostMine.text = ((int)CostMineNum).ToString();
    }

    /// <summary>
    /// 添加装备技能被动加成，减少消耗的石油
    /// </summary>
    void AddSkillAttribute()
    {
        int[] SkillState = PlayerData.Instance.GetSkillState();
        // Only skill slot 8 of the player's skill state counts. At level 0 the cost is left
        // unchanged.
        if (IDTool.GetCurLevel(SkillState[8]) == 0)
            return;

        float Sub = SkillData.Instance.GetAttriValue(SkillState[8]);
        CostMineNum -= Sub;
    }

    public void CheckCostMine(float curMine)
    {
        // A cost equal to the current oil counts as affordable.
        if (CostMineNum > curMine)
        {
            DisableItem();
        }
        else
        {
            EnableItem();
        }
    }
    /// <summary>
    /// 被置灰，不可选
    /// </summary>
    private void DisableItem()
    {
        BaseItem.collider.enabled = false;
        BaseItem.color = new Color(0.5f, 0.5f, 0.5f);
    }

    /// <summary>
    /// 可选
    /// </summary>
    private void EnableItem()
    {
        if (IsLock)
            return;

        BaseItem.collider.enabled = true;
        BaseItem.color = new Color(1, 1, 1);
    }

    /// <summary>
    /// 被锁定，不可选
    /// </summary>
    public void LockItem()
    {
        IsLock = true;
        Lock.gameObject.SetActive(true);
        // Greying out is applied after the flag is set, so later cost checks cannot re-enable the
        // item.
        DisableItem();
    }

    /// <summary>
    /// 解锁，可选
    /// </summary>
    public void UnlockItem()
    {
        IsLock = false;
        Lock.gameObject.SetActive(false);
        // Re-enables the item without checking cost; the next CheckCostMine greys it out again if
        // the oil is too low.
        EnableItem();

    }

    /// <summary>
    /// 选中这个选项
    /// </summary>
    public void OnClick()
    {
        AudioManger.Instance.Play("WeaponCreate");
        // The base is created before the oil is taken.
        creatBaseManage.CreatBase(BaseId);
        GameControl.Instance.ReduceCurMine(CostMineNum);
    }

    /// <summary>
    /// 按下时
    /// </summary>
    void OnDown()
    {
        creatBaseManage.OnDown();
    }
}
