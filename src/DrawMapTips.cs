/*
 * Teaches map dragging. Step1 stops time, hides the focus box and loops the finger five times
 * between (200,-200) and (200,200). It then subscribes OnClick to MapMoveManager.MapDragCall, so a
 * drag advances the guide. Step2 unsubscribes, clears the focus and resumes time.
 */
using UnityEngine;
using Holoville.HOTween;
public class DrawMapTips : Tutorial 
{

	// Use this for initialization
	void Start () 
    {
        StartToturial();
	}

    protected override void InitStepList()
    {
        StepList.Add(new StepFunc(Step1));
        StepList.Add(new StepFunc(Step2));
    }

    #region Setp
    private void Step1()
    {
        StopTime();
        FocusBox.SetActive(false);
        Finger.SetActive(true);
        Finger.transform.GetChild(0).GetComponent<Animator>().enabled = false;
        //交替设置手指目标点，产生往返效果；
        Finger.transform.position = new Vector3(200, -200, 0);
        // The tween must ignore time scale because StopTime was just called; a scaled tween would
        // not move.
        HOTween.To(Finger.transform,2.0f,new TweenParms().Prop("position",new Vector3(200, 200, 0)).UpdateType(UpdateType.TimeScaleIndependentUpdate).Loops(5,LoopType.YoyoInverse));

        Dialogue.SetText(0,-300,1401);
        //给MapMoveManager对象添加MapDragCall事件，一旦地图发生拖拽就响应OnClick方法；
        FindObjectOfType<MapMoveManager>().MapDragCall += OnClick;
    }
    private void Step2()
    {
        //注销MapMoveManager的MapDragCall，避免Tutorial被销毁后仍被调用OnClick()
        FindObjectOfType<MapMoveManager>().MapDragCall -= OnClick;
        CancleFocus();
        ResumeTime();
    }
    #endregion
}
