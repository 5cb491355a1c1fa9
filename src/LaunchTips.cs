/*
 * Guide for launching units, started two seconds after Start applies SetLayer. Step1 centres the
 * camera, focuses SelfCarBtn with text and stops time. Step2 selects only the car formation,
 * selects the own car, moves the camera and, 0.6 s later, points at the origin and stops time.
 * EndStep forwards a click to the map, clears the focus and resumes time.
 */
using UnityEngine;
/// <summary>
/// 新手操作说明第一步“部队生成”类；
/// --流程：1.指向部队生成按钮；2.指向生成出来的单个坦克；3.结束指引
/// </summary>
public class LaunchTips : Tutorial
{
	// Use this for initialization
	void Start () 
    {
        Invoke("StartToturial", 2f);
        SetLayer();
	}
    protected override void InitStepList()
    {
        StepList.Add(new StepFunc(Step1));
        StepList.Add(new StepFunc(Step2));
        StepList.Add(new StepFunc(EndStep));
    }

    #region Step
    public void Step1()
    {
        PutCamera(Vector3.zero);
        FocusOnGameObject("SelfCarBtn", true);
        Dialogue.SetText(0, -430, 201);
        StopTime();

    }
    public void Step2()
    {

        bool result = WeaponFormationManage.Instance.SelectOnlyOneFormationType(WeaponFormationManage.FormationType.CarFormation);
        if (result == true)
        {
            WeaponFormationManage.Instance.SelectOnlyOneFormationType(WeaponFormationManage.FormationType.CarFormation);
        }
        FindObjectOfType<GameUIDataManage>().SelectSelfCar();     
        PutCamera(new Vector3(0, 400, 0));
        Dialogue.SetText(0, -430, 202);
        // Invoke counts scaled time, so the game speed must be restored before the 0.6 s delay, or
        // Step2Delay would never run while time is stopped.
        GameControl.Instance.ResumeGameSpeed();
        Invoke("Step2Delay", 0.6f);
    }
    private void Step2Delay()
    {
        SetFocusPosition(new Vector3(0, 0, 0), true);
        StopTime();
    }

    public void EndStep()
    {
        GameObject Goal = GameObject.Find("GameMap");
        MapMoveManager Script = Goal.GetComponent<MapMoveManager>();
        Script.OnClick();
        CancleFocus();
        ResumeTime();
    }
    #endregion
}
