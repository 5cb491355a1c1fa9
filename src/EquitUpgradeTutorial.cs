/*
 * Walks the player through equipping and upgrading a weapon. It shows a tip card for a fixed base
 * id, selects that id as the base, opens the upgrade screen and picks WeaponItem02, then presses
 * the base upgrade button four times before ending. Each StepList entry runs on one tap of the
 * ClickBox. Each step fires the real control's handler itself and then moves the highlight, using
 * Invoke delays where a screen must open first.
 */
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// 装备升级的教程
/// </summary>
public class EquitUpgradeTutorial : Tutorial
{
    private UITutorial UITuto;
	
    void Start ()
    {
        // The UITutorial must already exist in the scene, because Step1 fills its tip panel and
        // weapon widgets.
        UITuto = FindObjectOfType<UITutorial>();
		StartToturial();
	}

    protected override void InitStepList()
    {
        StepList.Add(Step1);
        StepList.Add(Step2);
        StepList.Add(Step3);
        StepList.Add(Step4);
        StepList.Add(Step5);
        // Step5 is listed three times, so three taps in a row each press upgrade once. Step6 then
        // presses it a fourth time and ends the tutorial.
        StepList.Add(Step5);
        StepList.Add(Step5);
        StepList.Add(Step6);
    }

    void Step1()
    {
        SetLayer();

        UITuto.EquitmentTips.SetActive(true);
        int Id = 102101;
        UITuto.WeaponSprite.SetSprite(BaseData.Instance.GetPackageSprite(Id));
        UITuto.WeaponName.Text      = BaseData.Instance.GetBaseName(Id);
        int Step = IDTool.GetStep(Id);
        // Star0 to Star(Step-1) are turned on and the rest up to Star4 are turned off. For
        // example, Step 3 lights Star0–Star2 and hides Star3 and Star4, so WeaponStars is expected
        // to hold children Star0 to Star4.
        for (int i = 0; i < Step; i++)
        {
            UITuto.WeaponStars.FindChild("Star" + i).gameObject.SetActive(true);
        }
        for (int i = Step; i < 5; i++)
        {
            UITuto.WeaponStars.FindChild("Star" + i).gameObject.SetActive(false);
        }
        FocusOnGameObject("EquitmentTipsSure");
    }

    void Step2()
    {
        FindObjectOfType<UIControl>().ChangePackageNoteNum(0);
        UITuto.EquitmentTips.SetActive(false);
        int ret = PlayerData.Instance.SetSelectedBaseId(102101);
        // A return of -1 skips removing the id from the package.
        if (ret != -1) PlayerData.Instance.RemovePackageObj(102101);
        
        FocusOnGameObject("Equitment");
        Dialogue.SetText(0.0f, 0.0f, 1101);
    }

    void Step3()
    {
        GameObject GO = GameObject.Find("Equitment");
        ButtonControl btn = GO.GetComponent<ButtonControl>();
        btn.UpgradeClick();

        // The delay gives the screen opened by UpgradeClick time to appear before WeaponItem02 is
        // looked up by name.
        Invoke("Step3Delay", 0.6f);
    }

    void Step3Delay()
    {
        FocusOnGameObject("WeaponItem02");
        Dialogue.SetText(0.0f, -300.0f, 1102);
    }

    private void Step4()
    {
        GameObject GO       = GameObject.Find("WeaponItem02");
        WeaponItem WItem    = GO.GetComponent<WeaponItem>();
        WItem.WeaponItemClick();

        Invoke("Step4Delay", 1.0f);
    }

    void Step4Delay()
    {
        FocusOnGameObject("UpGradeBtn");
        Dialogue.SetText(0.0f, 100.0f, 1103);
    }

    private void Step5()
    {
        GameObject GO = GameObject.Find("UpgradeInfoBox");
        UpgradeInfo Upgarde = GO.GetComponent<UpgradeInfo>();
        Upgarde.BaseUpgradeOnClick();

        Dialogue.SetText(0.0f, 100.0f, 1103);
    }

    private void Step6()
    {
        GameObject GO = GameObject.Find("UpgradeInfoBox");
        UpgradeInfo Upgarde = GO.GetComponent<UpgradeInfo>();
        Upgarde.BaseUpgradeOnClick();

        CancleFocus();
    }
}
