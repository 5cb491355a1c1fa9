/*
 * Walks the player through upgrading the main base and then the first selected weapon. Each step
 * focuses a UI object, shows a dialogue text and simulates the matching button click. Start skips
 * the whole tutorial when both bases are already past step 1. Only two steps are seeded at first:
 * Step2Delay and Step3Delay append one upgrade entry per missing level plus a closing entry, and
 * Step2Last appends Step3, so the list grows while the tutorial runs. Gold and jewels are topped
 * up beforehand so the scripted upgrades can be paid for.
 */
using UnityEngine;

public class AdvanceTutorial : Tutorial
{
    /// <summary>
    /// Step2UpgradeCount is how many Step2Upgrade entries Step2Delay queued, and Step2UpgradeIndex
    /// is how many have run; the Step3 pair does the same for the weapon.
    /// </summary>
    private int Step2UpgradeCount;
    private int Step2UpgradeIndex;
    private int Step3UpgradeCount;
    private int Step3UpgradeIndex;

    void Start()
    {
        if (IsAdvanceEnough())
        {
            return;
        }

        StartToturial();
    }

    protected override void InitStepList()
    {
        StepList.Add(Step1);
        StepList.Add(Step2);
    }

    /// <summary>
    /// Step1
    /// </summary>
    void Step1()
    {
        FocusOnGameObject("Equitment",true);

        Dialogue.SetText(0f, 0f, 1501);
    }

    /// <summary>
    /// Step2
    /// </summary>
    void Step2()
    {
        GameObject obj = GameObject.Find("Equitment");
        ButtonControl bObj = obj.GetComponent<ButtonControl>();
        bObj.UpgradeClick();

        // Waits half a second so the click can take effect before Step2Delay reads the base state
        // and focuses the upgrade button.
        Invoke("Step2Delay", 0.5f);
    }

    void Step2Delay()
    {
        int baseId = PlayerData.Instance.GetMainBaseState();
        int step = IDTool.GetStep(baseId);
        // Only a main base still below step 2 gets scripted upgrades; otherwise the tutorial goes
        // straight on to the weapon part.
        if (step < 2)
        {
            int topLevelId = IDTool.GetStepTopLevelIdByStep(baseId, 1);

            int topLevelUpCount = IDTool.GetCurLevel(topLevelId);
            int curUpCount = IDTool.GetCurLevel(baseId);
            // Example: if the top level of step 1 is 5 and the base is at level 2, count is 3, so
            // three Step2Upgrade entries and one Step2UpgradeLast are queued, giving four upgrade
            // clicks in all.
            int count = topLevelUpCount - curUpCount;

            Step2UpgradeCount = count;

            LogCat.Log(topLevelUpCount + " " + curUpCount + " " + count);

            FocusOnGameObject("MainBaseUpGradeBtn",true);

            for (int i = 0; i < count; i++)
            {
                StepList.Add(Step2Upgrade);
            }

            StepList.Add(Step2UpgradeLast);


            //如果升级费用和钻石不够，给金币钻石
            if (count > 0)
            {
                int ccount = 0;
                // Sums the costs of ids baseId+1 through baseId+count, one per successive level,
                // and grants only the gold that is missing.
                for (int i = 1; i <= count; i++)
                {
                    ccount += BaseData.Instance.GetCostNum(baseId + i);
                }
                if (ccount > PlayerData.Instance.GetGolden())
                {
                    PlayerData.Instance.AddGoldenByGame(ccount - PlayerData.Instance.GetGolden());
                }

                Dialogue.SetText(0f, 0f, 1502);
            }
            else
            {
                Dialogue.SetText(0f, 0f, 1503);
            }

            // The jewel top-up covers the id just past the step's top level, the upgrade made by
            // the extra click in Step2UpgradeLast.
            int topCount = BaseData.Instance.GetCostNum(topLevelId + 1);
            if (topCount > PlayerData.Instance.GetJewel())
            {
                PlayerData.Instance.AddJewelByGame(topCount - PlayerData.Instance.GetJewel());
            }

            
        }
        else
        {
            Step2Last();
        }
    }

    void Step2Upgrade()
    {
        GameObject obj = GameObject.Find("MainBaseInfoBox");
        MainBaseInfo bObj = obj.GetComponent<MainBaseInfo>();
        bObj.MainBaseUpgradeOnClick();

        Step2UpgradeIndex++;
        // After the count-th click the index equals the count and the final text shows; the click
        // from Step2UpgradeLast pushes the index past the count, so no text is set then.
        if (Step2UpgradeIndex == Step2UpgradeCount)
        {
            Dialogue.SetText(0f, 0f, 1503);

        }
        else if (Step2UpgradeIndex < Step2UpgradeCount)
        {
            Dialogue.SetText(0f, 0f, 1502);
        }
    }
    void Step2UpgradeLast()
    {
        Step2Upgrade();

        Step2Last();
    }

    void Step2Last()
    {
        FocusOnGameObject("WeaponItem01", true);
        // Appended here so the weapon part follows whether it is reached after the upgrades or
        // directly from Step2Delay.
        StepList.Add(Step3);
    }
    /// <summary>
    /// Step3
    /// </summary>
    void Step3()
    {
        GameObject obj = GameObject.Find("WeaponItem01");
        WeaponItem wObj = obj.GetComponent<WeaponItem>();
        wObj.WeaponItemClick();
        
        Invoke("Step3Delay", 0.5f);
    }

    void Step3Delay()
    {
        int baseId = PlayerData.Instance.GetSelectedBaseIds()[0];
        int step = IDTool.GetStep(baseId);
        if (step < 2)
        {
            FocusOnGameObject("UpGradeBtn", true);

            int topLevelId = IDTool.GetStepTopLevelIdByStep(baseId, 1);
            int topLevelUpCount = IDTool.GetCurLevel(topLevelId);
            int curUpCount = IDTool.GetCurLevel(baseId);
            int count = topLevelUpCount - curUpCount;

            Step3UpgradeCount = count;

            LogCat.Log(topLevelUpCount + " " + curUpCount + " " + count);

            for (int i = 0; i < count; i++)
            {
                StepList.Add(Step3Upgrade);
            }

            StepList.Add(Step3Last);
            //如果升级费用和钻石不够，给金币钻石
            if (count > 0)
            {
                int ccount = 0;
                for (int i = 1; i <= count; i++)
                {
                    ccount += BaseData.Instance.GetCostNum(baseId + i);
                }
                if (ccount > PlayerData.Instance.GetGolden())
                {
                    PlayerData.Instance.AddGoldenByGame(ccount - PlayerData.Instance.GetGolden());
                }

                Dialogue.SetText(0f, -100f, 1502);
            }
            else
            {
                Dialogue.SetText(0f, -100f, 1503);
            }

            int topCount = BaseData.Instance.GetCostNum(topLevelId + 1);
            if (topCount > PlayerData.Instance.GetJewel())
            {
                PlayerData.Instance.AddJewelByGame(topCount - PlayerData.Instance.GetJewel());
            }

        }
        else
        {
            // When the weapon is already past step 1, nothing more is queued and the focus is
            // cleared.
            CancleFocus();
        }
    }
    void Step3Upgrade()
    {
        GameObject obj = GameObject.Find("UpgradeInfoBox");
        UpgradeInfo bObj = obj.GetComponent<UpgradeInfo>();
        bObj.BaseUpgradeOnClick();

        Step3UpgradeIndex++;
        if (Step3UpgradeIndex == Step3UpgradeCount)
        {
            Dialogue.SetText(0f, -100f, 1503);

        }
        else if (Step3UpgradeIndex < Step3UpgradeCount)
        {
            Dialogue.SetText(0f, -100f, 1502);
        }
    }
    void Step3Last()
    {
        Step3Upgrade();

        CancleFocus();
    }

    /// <summary>
    /// 升级是足够
    /// </summary>
    /// <returns></returns>
    private bool IsAdvanceEnough()
    {
        // Returns true only when both the first selected base and the main base are above step 1;
        // either one at step 1 or below keeps the tutorial.
        int baseId = PlayerData.Instance.GetSelectedBaseIds()[0];
        int step1 = IDTool.GetStep(baseId);

        int baseId2 = PlayerData.Instance.GetMainBaseState();
        int step2 = IDTool.GetStep(baseId2);
        if (step1 > 1 && step2 > 1)
        {
            return true;
        }

        return false;
    }
}
