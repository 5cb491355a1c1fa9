/*
 * Runs a fifteen-step tour of the upgrade, achievement and award screens, then selects the second
 * level item and starts it. Each ClickBox tap runs the next StepList entry, which calls the
 * highlighted control's own handler and then moves the focus, either directly or after an Invoke
 * delay that lets the next screen open. The main base upgrade is pressed five times in a row, and
 * the tour ends in Step12 through CancleFocus.
 */
using UnityEngine;
using Holoville.HOTween;


/// <summary>
/// 游戏升级教程
/// </summary>
public class UpgradeTutorial : Tutorial
{


    void Start ()
    {
        StartToturial();
    }
    protected override void InitStepList()
    {
        StepList.Add(Step1);
        StepList.Add(Step2);
        // StepList indexes 2 to 6 each press upgrade once, five presses in all. Text 1102 shows
        // for the first three and 1105 for the fourth, and after the fifth the focus moves to
        // Back.
        StepList.Add(Step3);
        StepList.Add(Step3);
        StepList.Add(Step3);
        StepList.Add(Step3Advance);
        StepList.Add(Step3Last);
        StepList.Add(Step4);
        StepList.Add(Step5);
        StepList.Add(Step6);
        StepList.Add(Step7);
        // There is no Step8, so the GetAll focus set in Step7Delay is followed directly by Step9.
        StepList.Add(Step9);
        StepList.Add(Step10);
        StepList.Add(Step11);
        StepList.Add(Step12);
    }
    void Step1()
    {
        FocusOnGameObject("Equitment");
        Dialogue.SetText(0.0f, 0.0f, 1101);
    }

    void Step2()
    {
        GameObject GO       = GameObject.Find("Equitment");
        ButtonControl btn   = GO.GetComponent<ButtonControl>();
        btn.UpgradeClick();

        Invoke("Step2Delay", 0.6f);
    }

    void Step2Delay()
    {
        FocusOnGameObject("MainBaseUpGradeBtn");
        Dialogue.SetText(0.0f, 0.0f, 1102);
    }

    void Step3()
    {
        GameObject GO       = GameObject.Find("MainBaseInfoBox");
        MainBaseInfo Info   = GO.GetComponent<MainBaseInfo>();
        Info.MainBaseUpgradeOnClick();

        FocusOnGameObject("MainBaseUpGradeBtn");
        Dialogue.SetText(0.0f, 0.0f, 1102);
    }
    void Step3Advance()
    {
        GameObject GO = GameObject.Find("MainBaseInfoBox");
        MainBaseInfo Info = GO.GetComponent<MainBaseInfo>();
        Info.MainBaseUpgradeOnClick();

        FocusOnGameObject("MainBaseUpGradeBtn");
        Dialogue.SetText(0.0f, 0.0f, 1105);
    }
    void Step3Last()
    {
        GameObject GO       = GameObject.Find("MainBaseInfoBox");
        MainBaseInfo Info   = GO.GetComponent<MainBaseInfo>();
        Info.MainBaseUpgradeOnClick();

        GameObject BackBtnObj = GameObject.Find("BackBtn");
        SetFocusPosition(BackBtnObj.transform.position);
    }

    void Step4()
    {
        GameObject GO       = GameObject.Find("BackBtn");
        ButtonControl Back  = GO.GetComponent<ButtonControl>();
        Back.Click();

        Invoke("Step4Delay", 0.6f);
    }

    void Step4Delay()
    {
        FocusOnGameObject("AchievementBtn");
        Dialogue.SetText(0.0f, 0.0f, 1201);
    }

    void Step5()
    {
        GameObject GO = GameObject.Find("AchievementBtn");
        tk2dUIItem btn = GO.transform.GetChild(0).GetComponent<tk2dUIItem>();
        btn.SimulateClick();

        // The overlay is parked off screen at x = -1000 for the 5 s wait. The click box is
        // re-enabled after 0.7 s but cannot be reached until Step5Delay focuses BackBtn.
        Finger.transform.position   = new Vector3(-1000.0f, 0.0f, 0.0f);
        ClickBox.transform.position = new Vector3(-1000.0f, 0.0f, 0.0f);
        FocusBox.transform.position = new Vector3(-1000.0f, 0.0f, 0.0f);

        Invoke("Step5Delay", 5.0f);
    }

    void Step5Delay()
    {
        FocusOnGameObject("BackBtn");
        Dialogue.SetText(0.0f, -380.0f, 1202);
        // The actor sprite is hidden for this line and shown again in Step6Delay.
        Dialogue.Actor.gameObject.SetActive(false);
    }

    void Step6()
    {
        GameObject GO       = GameObject.Find("BackBtn");
        ButtonControl Back  = GO.GetComponent<ButtonControl>();
        Back.Click();

        Invoke("Step6Delay", 0.6f);
    }

    void Step6Delay()
    {
        FocusOnGameObject("AwardBtn");
        Dialogue.SetText(0.0f, 0.0f, 1204);
        Dialogue.Actor.gameObject.SetActive(true);
    }

    void Step7()
    {
        GameObject GO       = GameObject.Find("AwardBtn");
        tk2dUIItem btn      = GO.transform.GetChild(0).GetComponent<tk2dUIItem>();
        btn.SimulateClick();

        Invoke("Step7Delay", 0.6f);
    }

    void Step7Delay()
    {
        Dialogue.SetText(0.0f, -400.0f, 1205);
        FocusOnGameObject("GetAll");
    }

    void Step9()
    {
        // AwardDataManage is found by type rather than by name, so it must exist as an active
        // component when this tap happens.
        FindObjectOfType<AwardDataManage>().GetAllAwardOnClick();
        FocusOnGameObject("BackBtn");
    }

    void Step10()
    {
        GameObject GO       = GameObject.Find("BackBtn");
        ButtonControl Back  = GO.GetComponent<ButtonControl>();
        Back.Click();

        GameObject LiteObj = GameObject.Find("LevelItem02");
        // The level item is focused in the same step as the back click, with no delay.
        SetFocusPosition(LiteObj.transform.position);
        Dialogue.SetText(0.0f, 0.0f, 101);
    }

    void Step11()
    {
        GameObject LiteObj = GameObject.Find("LevelItem02");
        LevelItem LI = LiteObj.GetComponent<LevelItem>();
        LI.LevelItemOnClick();

        Invoke("Step11Delay", 0.8f);
    }

    void Step11Delay()
    {
        GameObject StartObj = GameObject.Find("StartGame");
        SetFocusPosition(StartObj.transform.position);
        Dialogue.SetText(0.0f, -20.0f, 102);
    }

    void Step12()
    {
        GameObject StartObj = GameObject.Find("StartGame");
        ButtonControl LI    = StartObj.GetComponent<ButtonControl>();
        LI.Click();

        CancleFocus();
        Dialogue.Hide();
    }
	
}
