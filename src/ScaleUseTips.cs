/*
 * Guide for the map-scale button, started in Start. Step1 focuses MapScale. Step2 presses it
 * through MapScaleOnClick and clears the focus. Neither step stops or resumes time.
 */
using UnityEngine;
/// <summary>
/// 指引使用地图缩放按钮类；
/// </summary>
public class ScaleUseTips : Tutorial 
{
    void Start()
    {
        StartToturial();
    }

    protected override void InitStepList()
    {
        StepList.Add(new StepFunc(Step1));
        StepList.Add(new StepFunc(Step2));
    }
    #region Step
    private void Step1()
    {
        FocusOnGameObject("MapScale",true);
    }
    private void Step2()
    {
        GameObject gameUIData = GameObject.Find("GameUIBox");
        GameUIDataManage GameUIManageScript = gameUIData.GetComponent<GameUIDataManage>();
        GameUIManageScript.MapScaleOnClick();
        CancleFocus();
        
    }

    #endregion
}
