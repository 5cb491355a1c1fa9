/*
 * Guides the player to open the first level, choose the hard difficulty and start the game, in
 * four steps that each simulate the previous click and focus the next button.
 */
using UnityEngine;

public class DiffucultLevelTutorial : Tutorial
{
    void Start()
    {

        StartToturial();
    }

    protected override void InitStepList()
    {
        StepList.Add(Step1);
        StepList.Add(Step2);
        StepList.Add(Step3);
        StepList.Add(Step4);
    }

    /// <summary>
    /// Step1
    /// </summary>
    void Step1()
    {
        GameObject obj = GameObject.Find("MapContent");
        // Moves the map content to a fixed position before LevelItem01 is focused.
        obj.transform.position = new Vector3(0f,1450f,0f);
        SetLayer();

        FocusOnGameObject("LevelItem01",true);

        Dialogue.SetText(0f,-100f,2001);
    }

    /// <summary>
    /// Step2
    /// </summary>
    void Step2()
    {
        GameObject obj = GameObject.Find("LevelItem01");
        LevelItem lvItem = obj.GetComponent<LevelItem>();
        lvItem.LevelItemOnClick();
        
        // Step2 sets no dialogue itself; Step2Delay focuses the hard button and shows its text 0.7
        // seconds after the level click.
        Invoke("Step2Delay",0.7f);
        
    }

    void Step2Delay()
    {
        FocusOnGameObject("HardBtn", true);
        Dialogue.SetText(0f, 50f, 2002);
    }

    /// <summary>
    /// Step3
    /// </summary>
    void Step3()
    {
        GameObject obj = GameObject.Find("StartGameBox");
        SelectLevelDataManage sldataMag = obj.GetComponent<SelectLevelDataManage>();
        sldataMag.HardBtnOnClick();

        FocusOnGameObject("StartGame", true);
        Dialogue.SetText(0f, 50f, 2003);
    }
    /// <summary>
    /// Step4
    /// </summary>
    void Step4()
    {
        GameObject obj = GameObject.Find("StartGame");
        ButtonControl sldataMag = obj.GetComponent<ButtonControl>();
        sldataMag.Click();

        CancleFocus();
        // As the last step, it clears both the focus and the dialogue.
        Dialogue.Hide();
    }

}
