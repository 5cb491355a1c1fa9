/*
 * Runs a two-step guide to the speed-up button, skipped when GameUIDataManage already reports
 * HaveSpeedUp. Step1 focuses the object named SpeedUp, shows text and stops time. Step2 presses
 * the button through GameUIDataManage.SpeedUpOnClick and clears the focus.
 */
using UnityEngine;

/// <summary>
/// 指引加速按钮类；
/// </summary>
public class AccelerateTips : Tutorial 
{
	// Use this for initialization
	void Start () 
    {
        bool isTriggered = FindObjectOfType<GameUIDataManage>().HaveSpeedUp;        //获得控制器是否已经点击了加速按钮；
        if (!isTriggered)
        {
            StartToturial();        //开始指引功能；
        }
	}

    protected override void InitStepList()
    {
        StepList.Add(new StepFunc(Step1));
        StepList.Add(new StepFunc(Step2));
    }

    #region Step

    private void Step1()
    {
        //在加速按钮处设定指引；
        FocusOnGameObject("SpeedUp",true);
        Dialogue.SetText(0,-50,301);        //设定指引说明文字；
        StopTime();                         //游戏时间流速降至0，即游戏暂停；
    }

    private void Step2()
    {
        //模拟点击加速按钮；
        GameObject gameUIData = GameObject.Find("GameUIBox");
        GameUIDataManage GameUIManageScript = gameUIData.GetComponent<GameUIDataManage>();
        // Step2 does not call ResumeTime; it only triggers the button handler and removes the
        // focus.
        GameUIManageScript.SpeedUpOnClick();
        CancleFocus();
    }
    #endregion
}
