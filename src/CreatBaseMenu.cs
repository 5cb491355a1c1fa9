/*
 * Upgrade-and-recycle pop-up for the selected base. ShowMenu records the base id and max-level
 * flag, locks recycling below level 6, and sets the upgrade button's look and cost. It also
 * computes the recycle payout, reduced by a skill. The click handlers change mine through
 * GameControl and ask CreatBaseManage to act. While enabled, each mine change re-checks whether
 * the upgrade is affordable.
 */
using UnityEngine;

public class CreatBaseMenu : MonoBehaviour {

    public CreatBaseManage creatBaseManage;
    public tk2dSprite Upgrade;
    public tk2dSprite UpgradeSprite;
    public GameObject MineBack;
    public tk2dTextMesh UpgradeCostNum;
    public tk2dTextMesh RecycleGetNum;
    public GameObject Recycle;
    public GameObject LockRecycle;

    private bool IsMaxLevel;
    private int BaseId;
    private float UpgradeCostMine;
    private float RecycleGetMine;

    public void ShowMenu(int baseId, bool isMaxLevel)
    {
        IsMaxLevel = isMaxLevel;
        BaseId = baseId;

        // Below level 6, recycling is blocked: the collider is turned off and the lock overlay is
        // shown.
        if (GameControl.Instance.GetCurLevel() < 6)
        {
            DisableRecycle();
        }
        else
        {
            EnableRecycle();
        }

        if (IsMaxLevel)
        {
            UpgradeSprite.SetSprite("base_level_max");
            Upgrade.color = new Color(1, 1, 1);
            UpgradeSprite.color = new Color(1, 1, 1);
            MineBack.SetActive(false);
        }
        else
        {
            UpgradeSprite.SetSprite("upgrade_base_btn");
            MineBack.SetActive(true);
            // The cost is kept so that the click handler and ChangeMine can use it without
            // recomputing.
            UpgradeCostMine = BaseData.Instance.GetNextStepCostMine(baseId);
            UpgradeCostNum.text = UpgradeCostMine.ToString();

            if (GameControl.Instance.GetCurMine() < UpgradeCostMine)
            {
                DisableUpgrade();
            }
            else
            {
                EnableUpgrade();
            }
        }

        // The payout is fetched, then scaled by AddSkillAttribute, then shown truncated. For
        // example, 37.8 is displayed as 37, while RecycleOnClick adds the full 37.8.
        RecycleGetMine = BaseData.Instance.GetRcycleGetMine(BaseId);

        AddSkillAttribute();

        RecycleGetNum.text = 
            ((int)RecycleGetMine).ToString();
    }

    /// <summary>
    /// Reads entry 8 of the skill state. At skill level 0 the payout is unchanged. Otherwise it is
    /// multiplied by (1 - v), so v = 0.2 turns 50 into 40.
    /// </summary>
    private void AddSkillAttribute()
    {
        int[] p = PlayerData.Instance.GetSkillState();
        if (IDTool.GetCurLevel(p[8]) == 0)
        {
            return;
        }

        float v = SkillData.Instance.GetAttriValue(p[8]);
        RecycleGetMine 
            *= (1 - v);
    }

    public void UpgradeOnClick()
    {
        // Max-level bases ignore upgrade clicks. Otherwise the upgrade is requested, then the cost
        // captured in ShowMenu is deducted.
        if (IsMaxLevel)
        {
            return;
        }

        creatBaseManage.UpgradeBase(BaseId);
        GameControl.Instance.ReduceCurMine(UpgradeCostMine);
    }

    private void UpgradeOnDown()
    {
        creatBaseManage.OnDown();
    }

    private void RecycleOnClick()
    {
        // The payout is added before the base is recycled.
        GameControl.Instance.AddCurMine(RecycleGetMine);
        creatBaseManage.RecycleBase(BaseId);
    }

    private void RecycleOnDown()
    {
        creatBaseManage.OnDown();
    }

    private void DisableRecycle()
    {
        Recycle.collider.enabled = false;
        LockRecycle.SetActive(true);
    }

    private void EnableRecycle()
    {
        Recycle.collider.enabled = true;
        LockRecycle.SetActive(false);
    }

    private void DisableUpgrade()
    {
        // Greying both sprites and disabling the collider makes the button both look and act
        // unavailable.
        Upgrade.color = new Color(0.5f, 0.5f, 0.5f);
        UpgradeSprite.color = new Color(0.5f, 0.5f, 0.5f);
        Upgrade.collider.enabled = false;
    }

    private void EnableUpgrade()
    {
        Upgrade.color = new Color(1, 1, 1);
        UpgradeSprite.color = new Color(1, 1, 1);
        Upgrade.collider.enabled = true;
    }

    /// <summary>
    /// Re-checks affordability against the cost stored by the last ShowMenu. Max-level menus are
    /// skipped, so their button stays white.
    /// </summary>
    void ChangeMine(float curMine, float maxMine)
    {
        if (IsMaxLevel)
        {
            return;
        }

        if (curMine < UpgradeCostMine)
        {
            DisableUpgrade();
        }
        else
        {
            EnableUpgrade();
        }
    }

    void OnEnable()
    {
        GameControl.ChangeMineCount += ChangeMine;
    }

    void OnDisable()
    {
        GameControl.ChangeMineCount -= ChangeMine;
    }
}
