/*
 * Guide for selecting the own car, skipped when HaveSelectSelfCarClick is already set. Step1
 * selects only the car formation, moves the camera and, 0.6 s later, focuses SelfCarBtn and stops
 * time. Step2 selects the own car and points at (0,300,0). Step3 forwards a map click, clears the
 * focus and resumes time.
 */
using UnityEngine;
/// <summary>
/// 介绍战车选择功能
/// </summary>
public class SelectAllTips : Tutorial 
{

	// Use this for initialization
	void Start () 
    {
        bool IsTriggered = FindObjectOfType<GameUIDataManage>().HaveSelectSelfCarClick;
        if (!IsTriggered)
        {
        StartToturial();
        }
	}

    protected override void InitStepList()
    {
         StepList.Add(new StepFunc(Step1));
         StepList.Add(new StepFunc(Step2));
         StepList.Add(new StepFunc(Step3));
    }

    #region Step
    private void Step1()
    {
        bool result = WeaponFormationManage.Instance.SelectOnlyOneFormationType(WeaponFormationManage.FormationType.CarFormation);
        if (result == true)
        {
            WeaponFormationManage.Instance.SelectOnlyOneFormationType(WeaponFormationManage.FormationType.CarFormation);
        }
        PutCamera(new Vector3(0, 400, 0));

        // Invoke counts scaled time, so this delay fires only if time is still running when Step1
        // is reached.
        Invoke("Step1Delay", 0.6f);
    }
    void Step1Delay()
    {
        FocusOnGameObject("SelfCarBtn", true);
        Dialogue.SetText(0, -430, 607);
        StopTime();

    }
    private void Step2()
    {
        FindObjectOfType<GameUIDataManage>().SelectSelfCar();  
        SetFocusPosition(new Vector3(0, 300, 0), true);
        Dialogue.SetText(0, -430, 608);
    }
    private void Step3()
    {
        GameObject GameMap = GameObject.Find("GameMap");
        MapMoveManager Script = GameMap.GetComponent<MapMoveManager>();
        Script.OnClick();
        CancleFocus();
        ResumeTime();
    }
    #endregion
}
