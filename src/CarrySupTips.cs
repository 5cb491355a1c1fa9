/*
 * Guides the player to a supply crate. Step1 stops time, finds the Supply, moves the camera
 * halfway toward it and points at that halfway point. Step2 clicks the same stored Supply, clears
 * the focus and resumes time.
 */
using UnityEngine;
using Holoville.HOTween;
/// <summary>
/// 新手操作说明第11步骤“搬运补给”类；
/// --流程：1.在补给箱上弹出指引；2.模拟玩家点击补给箱
/// </summary>
public class CarrySupTips : Tutorial 
{
    private Supply Sup;
	// Use this for initialization
	void Start () 
    {
        Invoke("StartToturial", 2.0f);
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
        //以补给箱为中心，将摄像机移至补给箱位置的1/2处
        Sup = FindObjectOfType<Supply>();
        Vector3 VectorCameraTarget = new Vector3(Sup.transform.position.x, Sup.transform.position.y, -10);
        // Both camera and pointer are halved. Example: a crate at (400,600) puts the camera at
        // (200,300,-5) and the pointer at (200,300,0).
        PutCamera(VectorCameraTarget / 2.0f);
        //以摄像机在移动后的中心点为中心，在移动距离的1/2处画一个箭头；
        VectorCameraTarget.z = 0;
        SetFocusPosition(VectorCameraTarget / 2.0f, true);
        Dialogue.SetText(0, 0, 801);
    }
    private void Step2()
    {
        Sup.OnClick();
        CancleFocus();
        ResumeTime();
    }
    #endregion
}
