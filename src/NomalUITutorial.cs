/*
 * Runs a six-step tour that opens the achievement screen, claims the award on the XinShou0 entry
 * and goes back. It then selects the second level item and presses start, which ends the tutorial.
 * Each step calls the highlighted control's own click method, and Invoke delays let the next
 * screen appear before its objects are found by name.
 */
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// 普通界面教程
/// </summary>
public class NomalUITutorial : Tutorial
{
    void Start ()
    {
        StartToturial();
	}

    protected override void InitStepList()
    {
        StepList.Add(Step1);
        StepList.Add(Step2);
        StepList.Add(Step3);
        StepList.Add(Step4);
        StepList.Add(Step5);
        StepList.Add(Step6);
    }

    void Step1()
    {
        FocusOnGameObject("AchievementBtn");
        Dialogue.SetText(0.0f, 0.0f, 1201);
    }

    void Step2()
    {
        GameObject GO = GameObject.Find("AchievementBtn");
        // The clickable tk2dUIItem sits on the button's first child, so the click is simulated
        // there rather than on AchievementBtn itself.
        tk2dUIItem btn = GO.transform.GetChild(0).GetComponent<tk2dUIItem>();
        btn.SimulateClick();

        // Parking the finger, click box and focus frame at x = -1000 keeps them off screen during
        // the 0.7 s wait, until Step2Delay places the focus again.
        Finger.transform.position	= new Vector3(-1000.0f, 0.0f, 0.0f);
        ClickBox.transform.position = new Vector3(-1000.0f, 0.0f, 0.0f);
        FocusBox.transform.position = new Vector3(-1000.0f, 0.0f, 0.0f);

        Invoke("Step2Delay", 0.7f);
    }

    void Step2Delay()
    {
        GameObject GO       = GameObject.Find("XinShou0");
        Transform BtnT      = GO.transform.FindChild("GetAwardBtn");
        SetFocusPosition(BtnT.position);
    }

    void Step3()
    {
        GameObject GO = GameObject.Find("XinShou0");
        NewAchievementItem Xinshou = GO.GetComponent<NewAchievementItem>();
        Xinshou.GetAwardOnClick();
        Invoke("Step3Delay", 0.7f);
    }

    void Step3Delay()
    {
        FocusOnGameObject("BackBtn");
        // No text is set here, so the dialogue stays where OnClick moved it while only its actor
        // sprite is re-enabled.
        Dialogue.Actor.gameObject.SetActive(true);
    }

    void Step4()
    {
        GameObject GO = GameObject.Find("BackBtn");
        ButtonControl btn = GO.GetComponent<ButtonControl>();
        btn.Click();

        // The level item is focused in the same step as the back click, with no delay.
        GameObject LiteObj = GameObject.Find("LevelItem02");
        SetFocusPosition(LiteObj.transform.position);
        Dialogue.SetText(0.0f, 0.0f, 101);
    }

    void Step5()
    {
        GameObject LiteObj = GameObject.Find("LevelItem02");
        LevelItem LI = LiteObj.GetComponent<LevelItem>();
        LI.LevelItemOnClick();

        Invoke("Step5Delay", 0.8f);
    }

    void Step5Delay()
    {
        GameObject StartObj = GameObject.Find("StartGame");
        SetFocusPosition(StartObj.transform.position);
        Dialogue.SetText(0.0f, -20.0f, 102);
    }

    void Step6()
    {
        GameObject StartObj = GameObject.Find("StartGame");
        ButtonControl LI = StartObj.GetComponent<ButtonControl>();
        LI.Click();

        CancleFocus();
        Dialogue.Hide();
    }
}
