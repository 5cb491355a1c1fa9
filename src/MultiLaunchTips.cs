/*
 * Guide for launching two formations, started one second after Start applies SetLayer. Step1 moves
 * the camera and, 0.6 s later, focuses Formation(Clone)001 and stops time. Step2 clicks it and
 * points at a fixed spot. Step3 forwards a map click and focuses Formation(Clone)003. Step5 clicks
 * that one and points at another spot. Step6 forwards a map click, clears the focus and resumes
 * time.
 */
using UnityEngine;
/// <summary>
/// 新手操作说明第六步骤“批量发射”类；
/// --流程：1.指向第一个组；2.指向第一个组生成出来的单个坦克；3.指向第3个组；4.指向第三个组生
/// --      成出来的单个坦克；5.结束指引
/// </summary>
public class MultiLaunchTips : Tutorial 
{
    private Vector3 Format1Pos;
    private Vector3 Format2Pos;
	void Start () 
    {
        SetLayer();
        Invoke("StartToturial", 1.0f);
	}

    protected override void InitStepList()
    {
        // Five steps are registered; their names skip Step4.
        StepList.Add(new StepFunc(Step1));
        StepList.Add(new StepFunc(Step2));
        StepList.Add(new StepFunc(Step3));
         StepList.Add(new StepFunc(Step5));
         StepList.Add(new StepFunc(Step6));
    }

    #region Step
    private void Step1()
    {
        PutCamera(new Vector3(0, 400, 0));
        // The focus waits 0.6 s for the camera move. Invoke counts scaled time, so this relies on
        // time still running when Step1 starts.
        Invoke("Step1Delay", 0.6f);
    }
    private void Step1Delay()
    {
        FocusOnGameObject("Formation(Clone)001", false);
        Dialogue.SetText(0, -550, 601);
        StopTime();
    }
    private void Step2()
    {
        GameObject Point = GameObject.Find("Formation(Clone)001");
        WeaponFormation Script = Point.GetComponent<WeaponFormation>();
        Script.OnClick();
        Format1Pos = Point.transform.position;
        SetFocusPosition(new Vector3(-240, 400, 0),false);
        Dialogue.SetText(0, -550, 602);
    }
    private void Step3()
    {
        GameObject GameMap = GameObject.Find("GameMap");
        MapMoveManager MapMoveManagerScript = GameMap.GetComponent<MapMoveManager>();
        MapMoveManagerScript.OnClick();

        FocusOnGameObject("Formation(Clone)003", false);
        Dialogue.SetText(0, -550, 604);
    }
    private void Step5()
    {
        GameObject Point = GameObject.Find("Formation(Clone)003");
        WeaponFormation Script = Point.GetComponent<WeaponFormation>();
        Script.OnClick();
        Format2Pos = Point.transform.position;
        SetFocusPosition(new Vector3(260, 600, 0), false);
        Dialogue.SetText(0, -550, 605);
    }
    private void Step6()
    {
        GameObject GameMap = GameObject.Find("GameMap");
        MapMoveManager MapMoveManagerScript = GameMap.GetComponent<MapMoveManager>();
        MapMoveManagerScript.OnClick();
        CancleFocus();
        ResumeTime();
    }
    #endregion
}
