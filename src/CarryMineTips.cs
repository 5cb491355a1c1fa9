/*
 * Guides the player to a mine. Two seconds after Start, Step1 moves the camera to a fixed point
 * and, 0.8 s later, points at a fixed map position, shows text and stops time. Step2 clicks the
 * mine named Mine(Clone)002, clears the focus and resumes time.
 */
using UnityEngine;
/// <summary>
/// 新手操作说明第8步骤“搬运金矿”类；
/// --流程：1.在金矿上弹出指引
/// --      2.玩家操作完成后金矿弹出的倒扣按钮模拟玩家点击
/// </summary>
public class CarryMineTips : Tutorial 
{
    private Mine MineScipt;
	// Use this for initialization
	void Start () 
    {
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
        Vector3 VectorCameraTarget = new Vector3(-148, 181, 0);
        PutCamera(VectorCameraTarget);
        Invoke("Step1Delay", 0.8f);
    }
    private void Step1Delay()
    {
        Vector3 VectorFishBasketTemp = new Vector3(-176, 211, 0);
        //箭头及文字指示金矿位置
        SetFocusPosition(VectorFishBasketTemp, true);
        Dialogue.SetText(0, -357, 701);
        StopTime();
    }
    private void Step2()
    {
        GameObject GameMine = GameObject.Find("Mine(Clone)002");
        GameMine.GetComponent<Mine>().OnClick();
        CancleFocus();
        ResumeTime();
    }
    #endregion
}
