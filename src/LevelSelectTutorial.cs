/*
 * Guides the player to pick the second level item and start the game in three steps, pointing the
 * finger at each target and showing dialogue text by id.
 */
using UnityEngine;
using Holoville.HOTween;

public class LevelSelectTutorial : Tutorial
{
	// Use this for initialization
	void Start () 
	{
		StartToturial();
	}

    void Step1()
    {
        GameObject LiteObj = GameObject.Find("LevelItem02");
        SetFocusPosition(LiteObj.transform.position);
        // SetTextByID only changes the text, so the dialogue keeps whatever position it currently
        // has.
        Dialogue.SetTextByID(101);
    }

    void Step2()
    {
        GameObject LiteObj = GameObject.Find("LevelItem02");
        LevelItem LI = LiteObj.GetComponent<LevelItem>();
        LI.LevelItemOnClick();

        // The 0.8 s delay lets the level's detail appear before StartGame is looked up by name.
        Invoke("Step2Delay", 0.8f);
    }

    void Step2Delay()
    {
        GameObject StartObj = GameObject.Find("StartGame");
        SetFocusPosition(StartObj.transform.position);
        Dialogue.SetTextByID(102);
    }

    void Step3()
    {
        GameObject StartObj = GameObject.Find("StartGame");
        ButtonControl LI = StartObj.GetComponent<ButtonControl>();
        LI.Click();
        CancleFocus();
        Dialogue.Hide();
    }

    protected override void InitStepList()
    {
        StepList.Add(Step1);
        StepList.Add(Step2);
        StepList.Add(Step3);
    }
}
