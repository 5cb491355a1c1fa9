/*
 * Two seconds after Start applies SetLayer, this guide stops time and points at the fixed spot
 * (0,400,0) with text. The next step forwards a click to the MapMoveManager on GameMap, clears the
 * focus and resumes time.
 */
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// 新手操作说明第5步骤“炮台设置”类；
/// --流程：1.在加农炮平台处弹出指引说明；2.预置加农炮于地图某个定点；
/// --      3.玩家操作完成后点击屏幕任何地方继续剧情
/// </summary>
public class CannonTips : Tutorial 
{
	// Use this for initialization
	void Start () 
    {
        SetLayer();
        Invoke("StartToturial",2.0f);
	}

    protected override void InitStepList()
    {
        StepList.Add(new StepFunc(Step1));
        StepList.Add(new StepFunc(Step2));
    }
    #region Step

    private void Step1()
    {
        StopTime();
        //设定指引位置；
        SetFocusPosition(new Vector3(0,400,0),true);
        Dialogue.SetText(0, -200, 901);
    }
    private void Step2()
    {
        GameObject Goal = GameObject.Find("GameMap");
        MapMoveManager Script = Goal.GetComponent<MapMoveManager>();
        Script.OnClick();
        CancleFocus();
        ResumeTime();
    }
    #endregion
}
