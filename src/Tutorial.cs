/// <summary>
/// 教程基类
/// 包含焦点的设置等等功能
/// </summary>
using System.Collections.Generic;
using Holoville.HOTween;
using UnityEngine;
/// <summary>
/// Subclasses fill StepList in InitStepList and call StartToturial from Start. After that, each tap
/// on the ClickBox reaches OnClick, which runs the next list entry, and a step that calls
/// CancleFocus destroys the whole tutorial object.
/// </summary>
public class Tutorial : MonoBehaviour
{
    protected delegate void StepFunc();

    public GameObject Finger;
    public GameObject ClickBox;
    public GameObject BackBox;
    public GameObject FocusBox;
    public TutorialDialogue Dialogue;

    private GameObject CameraGO;

    /// <summary>
    /// Entries may repeat. StepList[n] runs on the n-th tap, with the entry run by StartToturial
    /// counting as tap zero.
    /// </summary>
    protected List<StepFunc> StepList = new List<StepFunc>();


    protected int StepIndex;
    /// <summary>
    /// Seconds the click box collider stays off after each step, measured independent of time
    /// scale.
    /// </summary>
    protected float ClickWaitTime = 0.7f;
    private float OrigTimeScale = 1.0f;
    private tk2dUICamera UICamera;
    private tk2dUICamera GameCamera;

    public void SetChild()
    {
        // The TutorialPrefab component must sit on this same GameObject, as it does when
        // UITutorial adds a tutorial to an instantiated prefab.
        TutorialPrefab prefab = gameObject.GetComponent<TutorialPrefab>();

        Finger = prefab.Finger;
        ClickBox = prefab.ClickBox;
        // Pointing the click box back at this instance is what routes its taps into OnClick.
        ClickBox.GetComponent<TutorialClickBox>().Tutor = this;
        BackBox = prefab.BackBox;
        FocusBox = prefab.FocusBox;
        Dialogue = prefab.Dialogue;
    }

    public void OnClick()
    {
        AudioManger.Instance.ButtonClick();
        // The dialogue is parked off screen at x = -1000 before each step. Steps that call
        // Dialogue.SetText(x, y, id) tween it back, and the others leave it there.
        Dialogue.transform.position = new Vector3(-1000.0f, 0.0f, 0.0f);
        // StepIndex is raised before the lookup, so the first tap runs StepList[1]. The list is
        // indexed without a bound check, so its final entry is expected to call CancleFocus.
        StepIndex++;

        StepFunc nextStep = StepList[StepIndex];
        nextStep();

        DelayClickBox();
    }

    public virtual void StartToturial()
    {
        // Other Tutorial objects are destroyed first so that only one tutorial drives the overlay
        // at a time.
        FindAndDeleteOther();
        SetChild();

        InitStepList();
        // StepList[0] runs at once, so the first highlight appears without a tap. The list must
        // not be empty.
        StepFunc step = StepList[0];
        step();

        DelayClickBox();
    }

    private void DelayClickBox()
    {
        // The tween to scale 1 works as a timer: the collider stays off for ClickWaitTime seconds,
        // even while time is paused, so taps during the step's own transition are ignored.
        ClickBox.collider.enabled =false;
        HOTween.To(ClickBox.transform, ClickWaitTime, new TweenParms()
	        .Prop("localScale", new Vector3(1f, 1f, 1f)).OnComplete(DelayClickBoxCallBack)
	        .UpdateType(UpdateType.TimeScaleIndependentUpdate));
    }

    private void DelayClickBoxCallBack()
    {
        ClickBox.collider.enabled = true;
    }
    

    // Define Step iteratively
    protected virtual void InitStepList()
    {
        // The base version only logs, leaving StepList empty.
        LogCat.LogError("should init sub class");
    }

    protected void SetFocusPosition(Vector3 Pos, bool IsUI = true)
    {
        try
        {
            BackBox.SetActive(true);
            Finger.SetActive(true);
            ClickBox.SetActive(true);
            FocusBox.SetActive(true);

            // The camera object is looked up once and cached for later calls.
            if (CameraGO == null)
                CameraGO = GameObject.Find("tk2dCamera");

            Pos.z = 0.0f;

            // Non-UI targets are in world space, so subtracting the camera's x and y makes them
            // camera-relative. For example, a target at x = 500 with the camera at x = 200 is
            // placed at x = 300.
            if (!IsUI)
            {
                Pos.x -= CameraGO.transform.position.x;
                Pos.y -= CameraGO.transform.position.y;
            }

            // The click box jumps straight to the target so the tap area is correct at once, while
            // the finger and focus frame tween there over 0.4 s.
            ClickBox.transform.position = Pos;

            TweenParms Paras = new TweenParms();
            Paras.Prop("position", Pos);
            Paras.UpdateType(UpdateType.TimeScaleIndependentUpdate);
            Paras.Ease(EaseType.EaseInOutBack);


            HOTween.To(Finger.transform, 0.4f, Paras);
            HOTween.To(FocusBox.transform, 0.4f, Paras);
            SetLayer();
        }
        catch
        {
            // Any exception in the block ends the tutorial through CancleFocus instead of leaving
            // the overlay half shown.
            LogCat.LogError("Tutorial Error");
            CancleFocus();
        }
    }

    protected void FocusOnGameObject(string Name, bool IsUI = true)
    {
        try
        {
            // GameObject.Find returns null for a missing or inactive object, so a wrong name
            // throws here and ends the tutorial.
            GameObject GO = GameObject.Find(Name);
            SetFocusPosition(GO.transform.position, IsUI);
        }
        catch
        {
            LogCat.LogError("Tutorial Error");
            CancleFocus();
        }
    }
    protected void CancleFocus()
    {
        Finger.SetActive(false);
        ClickBox.SetActive(false);
        FocusBox.SetActive(false);
        BackBox.SetActive(false);
        Dialogue.gameObject.SetActive(false);
        ResumeLayer();

        // Destroying the GameObject removes the whole prefab instance together with this
        // component.
        Destroy(gameObject);
    }

    protected void StopTime()
    {
        OrigTimeScale = Time.timeScale;
		// HOTween tweens created above keep running at time scale 0, because they use
		// TimeScaleIndependentUpdate.
		Time.timeScale = 0;
    }

    protected void ResumeTime()
    {
        GameControl.Instance.ResumeGameSpeed();
    }

    public void SetLayer()
    {
        string LevelName = Application.loadedLevelName;
        // 256 is 1 << 8, so while a tutorial is active the cameras only raycast against layer 8.
        // In the fight scene both cameras are restricted; in the UI scene only tk2dCamera is.
        if (LevelName == "FightScene")
        {
            UICamera = GameObject.Find("UICamera").GetComponent<tk2dUICamera>();
            GameCamera = GameObject.Find("tk2dCamera").GetComponent<tk2dUICamera>();

            int Layer = 256;
            UICamera.AssignRaycastLayerMask(Layer);
            GameCamera.AssignRaycastLayerMask(Layer);
        }
        else if (LevelName == "UIScene")
        {
            UICamera = GameObject.Find("tk2dCamera").GetComponent<tk2dUICamera>();

            int Layer = 256;
            UICamera.AssignRaycastLayerMask(Layer);
        }
    }

    public void ResumeLayer()
    {
        string LevelName = Application.loadedLevelName;
        if (LevelName == "FightScene")
        {
            UICamera = GameObject.Find("UICamera").GetComponent<tk2dUICamera>();
            GameCamera = GameObject.Find("tk2dCamera").GetComponent<tk2dUICamera>();

            // Restores the fight-scene masks: 512 (layer 9) for the UI camera and 4096 (layer 12)
            // for the game camera. In the UI scene, -1 re-enables every layer.
            UICamera.AssignRaycastLayerMask(512);
            GameCamera.AssignRaycastLayerMask(4096);
        }
        else if (LevelName == "UIScene")
        {
            UICamera = GameObject.Find("tk2dCamera").GetComponent<tk2dUICamera>();

            UICamera.AssignRaycastLayerMask(-1);
        }
    }

    private void FindAndDeleteOther()
    {
        Tutorial[] Tutors = FindObjectsOfType<Tutorial>();
        for (int i = 0; i < Tutors.Length; i++)
        {
            if (Tutors[i] != this)
                Destroy(Tutors[i].gameObject);
        }
    }

    protected void OnEnable()
    {
        // The flag stays false while a tutorial is enabled. OnDisable sets it back, which also
        // happens when CancleFocus destroys the object.
        PublicSceneObject.IsReceiveAndroidBackKeyEvent = false;
    }

    protected void OnDisable()
    {
        PublicSceneObject.IsReceiveAndroidBackKeyEvent = true;
    }

    //当我们设置指示目标的时候，有时候目标不位于屏幕正中，这样指示是错误的，这时候要设置摄像机
    protected void PutCamera(Vector3 Pos)
    {
        GameObject GO = GameObject.Find("tk2dCamera");
        // z is fixed at -10 instead of the target's depth, and the camera tweens there over 0.5 s
        // independent of time scale.
        Pos.z = -10.0f;

        HOTween.To(GO.transform, 0.5f, new TweenParms().Prop("position", Pos)
            .UpdateType(UpdateType.TimeScaleIndependentUpdate));
    }
}
