/*
 * Keeps a fixed pool of base slots: one for each child of this object, plus the main base appended
 * last. A slot counts as free while its PositionIndex is -1. CreatBase fills the first free slot.
 * Upgrade and recycle find a slot by matching both BaseId and PositionIndex, while selection,
 * destruction and touch-down requests are forwarded to CreatBaseManage. While enabled, it listens
 * for mine-count changes and shows or hides the upgrade tip of each placed base. BaseArray only
 * exists after Start, so the other methods depend on Start having run.
 */
using UnityEngine;

public class CreatBaseListManage : MonoBehaviour {

    public delegate void UpgradeEnable();

    public CreatBaseManage creatBaseManage;

    public IBase MainBase;

    public IBase[] BaseArray;

    public UpgradeEnable UpgradeEnableCall;

    void Start()
    {
        int size = transform.childCount;

        // The array has one entry more than there are children, so the main base can take the last
        // index. With 4 children the array holds 5 entries and MainBase goes into index 4.
        BaseArray = new IBase[size + 1];

        Base baseObj;
        for (int i = 0; i < size; i++)
        {
            baseObj = transform.GetChild(i).GetComponent<Base>();

            baseObj.creatBaseListManage = this;
            // Each child slot starts free. The main base is not reset here, so it keeps whatever
            // PositionIndex it already has.
            baseObj.PositionIndex = -1;
            BaseArray[i] = baseObj;
        }

        MainBase.creatBaseListManage = this;

        BaseArray[size] = MainBase;
    }

    public void CreatBase(Vector3 pos, int posIndex, int baseId)
    {
        // Takes the first free slot in array order. If every slot is occupied, nothing is
        // initialised and BaseCreatCount is left unchanged, but the count below is still
        // recomputed.
        for (int i = 0; i < BaseArray.Length; i++)
        {
            if (BaseArray[i].PositionIndex != -1)
            {
                continue;
            }

            BaseArray[i].InitBase(pos, posIndex, baseId);
            GameControl.Instance.BaseCreatCount++;
            break;
        }

        // Starting at -1 makes the stored value one less than the number of occupied slots. With
        // three occupied slots (the main base and two built bases), 2 is stored.
        int count = -1;
        for (int i = 0; i < BaseArray.Length; i++)
        {
            if (BaseArray[i].PositionIndex != -1)
            {
                count++;
            }
        }

        GameControl.Instance.BasePosCreatCount = count;
    }

    public void UpgradeBase(int posIndex, int baseId, int upgradeBaseId)
    {
        // Only the first slot matching both the type id and the position is upgraded. If no slot
        // matches, nothing happens.
        for (int i = 0; i < BaseArray.Length; i++)
        {
            if (BaseArray[i].BaseId == baseId && BaseArray[i].PositionIndex == posIndex)
            {
                BaseArray[i].UpgradeBase(upgradeBaseId);
                break;
            }
        }
    }

    public void AddBaseHP(float hp)
    {
        // This and the next two loops act only on occupied slots, so free pool entries never gain
        // HP or change attackability.
        for (int i = 0; i < BaseArray.Length; i++)
        {
            if (BaseArray[i].PositionIndex != -1)
            {
                BaseArray[i].AddHP(hp);
            }
        }
    }

    public void SetBaseUnAttackable()
    {
        for (int i = 0; i < BaseArray.Length; i++)
        {
            if (BaseArray[i].PositionIndex != -1)
            {
                BaseArray[i].UnAttackable();
            }
        }
    }

    public void SetBaseAttackable()
    {
        for (int i = 0; i < BaseArray.Length; i++)
        {
            if (BaseArray[i].PositionIndex != -1)
            {
                BaseArray[i].RecoverAttackable();
            }
        }
    }

    public void Recycle(int baseId, int posIndex)
    {
        for (int i = 0; i < BaseArray.Length; i++)
        {
            if (BaseArray[i].BaseId == baseId && BaseArray[i].PositionIndex == posIndex)
            {
                BaseArray[i].Recycle();
                break;
            }
        }
    }

    public void DestoryBase(int baseId, int posIndex)
    {
        creatBaseManage.DestoryBase(baseId, posIndex);
    }

    /// <summary>
    /// Clears the flag on every slot, free ones included. Returns true only if the base menu was
    /// showing and began its hide animation.
    /// </summary>
    public bool UnSelectAllBase()
    {
        for (int i = 0; i < BaseArray.Length; i++)
        {
            BaseArray[i].IsSelected = false;
        }
        return creatBaseManage.HideBaseMenu();
    }

    public void SelectBase(Vector3 pos, int index, int baseId)
    {
        creatBaseManage.ShowBaseMenu(pos, index, baseId);
    }

    public void OnDown()
    {
        creatBaseManage.OnDown();
    }

    /// <summary>
    /// For each occupied base that has an upgrade tip: the tip is hidden at max level, otherwise it
    /// is shown when curMine covers the next-step cost. For example, with curMine 120 and a cost of
    /// 100 the tip is shown. UpgradeEnableCall fires once per affordable base, so one mine change
    /// can invoke it several times.
    /// </summary>
    private void ChangeMine(float curMine, float maxMine)
    {
        for (int i = 0; i < BaseArray.Length; i++)
        {
            if (BaseArray[i].PositionIndex == -1 || BaseArray[i].UpgradeTips == null)
            {
                continue;
            }

            if (creatBaseManage.IsMaxLevel(BaseArray[i].BaseId))
            {
                BaseArray[i].UpgradeTips.SetActive(false);
                continue;
            }

            float Cost = BaseData.Instance.GetNextStepCostMine(
                BaseArray[i].BaseId);

            if (curMine >= Cost)
            {
                BaseArray[i].UpgradeTips.SetActive(true);
                if (UpgradeEnableCall != null)
                {
                    UpgradeEnableCall();
                }
            }
            else
            {
                BaseArray[i].UpgradeTips.SetActive(false);
            }
        }
    }

    void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable stops a disabled manager from being
        // called by the static event.
        GameControl.ChangeMineCount += ChangeMine;
    }

    void OnDisable()
    {
        GameControl.ChangeMineCount -= ChangeMine;
    }
}
