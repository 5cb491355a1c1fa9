/*
 * Coordinates build spots, the base pool, the two pop-up menus and the map. Start reads from
 * player data the highest ids allowed for the main base and for each selected base type, then
 * passes them to the choose list and triggers position setup. Those caps later decide max level
 * and clamp upgrade targets. A selected spot opens the choose list, and picking an item calls
 * CreatBase. A selected base opens the base menu, which calls UpgradeBase or RecycleBase.
 * CurClickPos and CurClickPosIndex carry the clicked spot between these calls, so a show call must
 * come before the action it leads to.
 */
using UnityEngine;

public class CreatBaseManage : MonoBehaviour {

    public Transform BaseChooseList;
    public CreatBaseListManage BaseList;
    public CreatMenuAnimator BaseMenu;
    public CreatBasePositionManage Positions;
    public MainBase MainBase;
    public MapMoveManager GameMap;
    /// <summary>
    /// Caps for each selected base type. IsMaxLevel and GetUpgradeBaseId compare ids against these.
    /// </summary>
    private int[] MaxLevelBaseIds;
    private int[] OrigBaseIds;
    private int MaxLevelMainBaseId;
    private int OrigMainBaseId;
    public Vector3 CurClickPos;
    public int CurClickPosIndex;

    void Start()
    {
        InitBaseId();
        BaseChooseList.GetComponent<CreatBaseItemManage>().InitBaseItem(OrigBaseIds, this);
        Positions.InitPositionData();
    }

    public void Launch()
    {
        MainBase.InitBase(Vector3.zero, 0, OrigMainBaseId);
    }

    void OnEnable()
    {
        GameControl.MainBaseStartExplosionEvent += SetBaseUnAttackable;
        GameControl.StartExplosionEvent += SetBaseUnAttackable;
        GameControl.EndExplosionEvent += SetBaseAttackable;
    }

    void OnDisable()
    {
        GameControl.MainBaseStartExplosionEvent -= SetBaseUnAttackable;
        GameControl.StartExplosionEvent -= SetBaseUnAttackable;
        GameControl.EndExplosionEvent -= SetBaseAttackable;
    }

    private void InitBaseId()
    {
        // On level 1 the main base cap is a fixed id. On other levels it comes from stored player
        // state.
        if (PlayerData.Instance.GetCurrentLevel() == 1) 
        {
            MaxLevelMainBaseId = 100051;
        }
        else
        {
            MaxLevelMainBaseId = PlayerData.Instance.GetMainBaseState();
        }
        MaxLevelBaseIds = PlayerData.Instance.GetSelectedBaseIds();

        OrigMainBaseId = MaxLevelMainBaseId;
        OrigBaseIds = new int[MaxLevelBaseIds.Length];
        // Copies element by element, so OrigBaseIds is a separate array from the one player data
        // returned.
        for (int i = 0; i < MaxLevelBaseIds.Length; i++)
        {
            OrigBaseIds[i] = MaxLevelBaseIds[i];
        }
    }

    public void ShowBaseChooseList(Vector3 pos, int index)
    {
        CurClickPos = pos;
        CurClickPosIndex = index;

        // Clears base selection and starts hiding the base menu before the choose list opens.
        BaseList.UnSelectAllBase();

        BaseChooseList.GetComponent<CreatMenuAnimator>().ShowAnimator(pos);
        BaseChooseList.GetComponent<CreatBaseItemManage>().ShowChooseBaseList();
    }

    public bool HideBaseChooseList()
    {
        return BaseChooseList.GetComponent<CreatMenuAnimator>().HideAnimator();
    }

    public void ShowBaseMenu(Vector3 pos, int index, int baseId)
    {
        // The reverse of ShowBaseChooseList: position selections are cleared and the choose list
        // starts hiding before the base menu opens.
        Positions.UnSelectAllPosition();
        CurClickPos = pos;
        CurClickPosIndex = index;
        BaseMenu.GetComponent<CreatMenuAnimator>().ShowAnimator(pos);
        BaseMenu.GetComponent<CreatBaseMenu>().ShowMenu(baseId, IsMaxLevel(baseId));
    }

    public bool HideBaseMenu()
    {
        return BaseMenu.GetComponent<CreatMenuAnimator>().HideAnimator();
    }

    public bool HideAllMenu()
    {
        // Because || short-circuits, positions are only unselected when UnSelectAllBase returns
        // false. If the base menu was open and began hiding, position flags are left as they are.
        // Returns true when either menu began hiding.
        return (BaseList.UnSelectAllBase() || Positions.UnSelectAllPosition());
    }

    public void CreatBase(int baseId)
    {
        // Order: close the choose list, hide the spot's marker, fill a pool slot at the remembered
        // spot, update unlock state, then send the creation event.
        HideBaseChooseList();
        Positions.HidePosition(CurClickPosIndex);
        BaseList.CreatBase(CurClickPos, CurClickPosIndex, baseId);
        BaseChooseList.GetComponent<CreatBaseItemManage>().CreateBaseCheckUnlock(baseId);

        CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Create_Base, new string[] { "BaseID", baseId.ToString() });
    }

    public void UpgradeBase(int baseId)
    {
        BaseList.UnSelectAllBase();
        BaseList.UpgradeBase(CurClickPosIndex, baseId, GetUpgradeBaseId(baseId));
    }

    public void AddBaseHp(float hp)
    {
        BaseList.AddBaseHP(hp);
    }

    public void SetBaseUnAttackable()
    {
        BaseList.SetBaseUnAttackable();
    }

    public void SetBaseAttackable()
    {
        BaseList.SetBaseAttackable();
    }

    public void RecycleBase(int baseId)
    {
        BaseList.UnSelectAllBase();
        // The spot is shown again before its slot is recycled, so it can be built on once more.
        Positions.ShowPosition(CurClickPosIndex);
        BaseList.Recycle(baseId, CurClickPosIndex);
        BaseChooseList.GetComponent<CreatBaseItemManage>().RecycleBaseCheckUnlock(baseId);
    }

    /// <summary>
    /// Unlike RecycleBase, this takes the position from its argument instead of CurClickPosIndex
    /// and leaves the pool slot untouched.
    /// </summary>
    public void DestoryBase(int baseId, int posIndex)
    {
        BaseList.UnSelectAllBase();
        Positions.ShowPosition(posIndex);
        BaseChooseList.GetComponent<CreatBaseItemManage>().RecycleBaseCheckUnlock(baseId);
    }

    /// <summary>
    /// Compares the level part of baseId with the cap of the same type. The main base type is
    /// checked against MaxLevelMainBaseId; any other type is checked against the first selected id
    /// of that type. If the cap's level is 3, any id of level 3 or more is max level. Returns false
    /// when no selected id shares the type.
    /// </summary>
    public bool IsMaxLevel(int baseId)
    {
        int type = IDTool.GetTotalType(baseId);

        if (type == IDTool.GetTotalType(MaxLevelMainBaseId)) 
        {
            if (IDTool.GetCurLevel(baseId) >= IDTool.GetCurLevel(MaxLevelMainBaseId)) 
            {
                return true;
            }
        }
        else
        {
            for (int i = 0; i < MaxLevelBaseIds.Length; i++)
            {
                if (IDTool.GetTotalType(MaxLevelBaseIds[i]) == type)
                {
                    if (IDTool.GetCurLevel(baseId) >= IDTool.GetCurLevel(MaxLevelBaseIds[i])) 
                    {
                        return true;
                    }

                    break;
                }
            }
        }
       
        return false;
    }

    /// <summary>
    /// Asks IDTool for the top id of the next step, then clamps it numerically to the cap of the
    /// same type, so a next-step id above the cap becomes the cap itself. For a type with no cap,
    /// baseId is returned unchanged.
    /// </summary>
    private int GetUpgradeBaseId(int baseId)
    {
        if (IDTool.GetTotalType(baseId) == IDTool.GetTotalType(MaxLevelMainBaseId))
        {
            int step = IDTool.GetStep(baseId);
            int upgradeBaseId = IDTool.GetStepTopLevelIdByStep(baseId, step + 1);
            return upgradeBaseId > MaxLevelMainBaseId ? MaxLevelMainBaseId : upgradeBaseId;
        }
        else
        {
            for (int i = 0; i < MaxLevelBaseIds.Length; i++)
            {
                if (IDTool.GetTotalType(baseId) == IDTool.GetTotalType(MaxLevelBaseIds[i]))
                {
                    int step = IDTool.GetStep(baseId);
                    int upgradeBaseId = IDTool.GetStepTopLevelIdByStep(baseId, step + 1);
                    return upgradeBaseId > MaxLevelBaseIds[i] ? 
                        MaxLevelBaseIds[i] : upgradeBaseId;
                }
            }
        }

        return baseId;
    }

    public void OnDown()
    {
        GameMap.OnDown();
    }
}
