/*
 * Runs the battle-screen UI. It keeps the jewel and gold counters in step with GameControl events
 * and slides the jewel shop, pause, reborn and score boxes in from the right. Showing the shop,
 * pause or reborn box sets the game time scale to 0, and every shown box limits input to layer 10
 * and slides the jewel counter in; once a box lands, the full-screen BlackBoard sprite fades to
 * half alpha. Hiding reverses this: game speed resumes, the box slides out and is deactivated on
 * completion, the BlackBoard fades to clear and input returns to the default layers. All tweens
 * use time-scale-independent update, so they still play while time is stopped.
 */
using UnityEngine;
using Holoville.HOTween;

public class GameUIControl : MonoBehaviour
{
    /// <summary>
    /// Seconds for a box or the jewel counter to slide out; slide-ins use ShowBoxTime, and
    /// BlackBoard fades use ShowBlackBoardTime.
    /// </summary>
    float HideBoxTime = 0.3f;
    float ShowBoxTime = 0.4f;
    float ShowBlackBoardTime = 0.4f;
    /// <summary>
    /// Only the parent of this transform is moved and toggled; the text mesh itself just receives
    /// the jewel count.
    /// </summary>
    public Transform JewelShowCount;
    public tk2dTextMesh GoldenShowCount;
    public GameObject GameUIbox;
    public GameObject PauseBox;
    public GameObject JewelShop;
    /// <summary>
    /// Full-screen sprite whose alpha goes to 0.5 behind an open box and back to 0 when the box
    /// hides.
    /// </summary>
    public GameObject BlackBoard;
    public GameObject RebornBox;
    public GameObject ScoreBox;
    public GameObject StoryDialog;
    public WaitLoading WaitLoadingObj;
    public GameTutorial Tutorial;
    /// <summary>
    /// Off-screen offset that boxes slide in from (a From tween to their zero position) and slide
    /// back out to.
    /// </summary>
    Vector3 RightHidePos = new Vector3(1000, 0, 0);

    /// <summary>
    /// Input modes that SetEventLayer turns into raycast masks on both cameras.
    /// </summary>
    public enum EventLayer
    {
        DialogLayer = 0,
        UILayer ,
        Defaut,
        Nothing,
    }

    void Start()
    {
        AudioManger.Instance.PlayMusic("FighttingBG");
        InitAllData();
    }

    void InitAllData()
    {
        // Every handler added here is removed again in OnDisable; a new subscription needs a
        // matching removal there, or the static event keeps calling this component after it is
        // disabled.
        GameControl.ChangePlayerJewel += new GameControl.ChangePlayerJewelHandler(ChangeJewel);
        GameControl.ChangePlayerGolden += new GameControl.ChangePlayerGoldenHandler(ChangeGolden);
        GameControl.MainBaseEndExplosionEvent += new GameControl.MainBaseExplosionHandler(MainBaseExplosion);
        EnemyControl.WaveCallFunc += new EnemyControl.EveryWaveCall(ShowStoryDialog);
        // Tutorial must be assigned, because binding its WaveLaunch needs a non-null instance.
        EnemyControl.WaveCallFunc += new EnemyControl.EveryWaveCall(Tutorial.WaveLaunch);
        LoadingDor.BeforeCloseDor += new LoadingDor.BeforeCloseDorHandler(BeforeCloseDor);
        GameUIbox.GetComponent<GameUIDataManage>().InitGameUIData();
        GameControl.Instance.InitGameControl();
        JewelShop.GetComponent<GameJewelShopDataManage>().InitJewelShopData(this);
    }

    void OnDisable()
    {
        GameControl.ChangePlayerGolden -= new GameControl.ChangePlayerGoldenHandler(ChangeGolden);
        GameControl.ChangePlayerJewel -= new GameControl.ChangePlayerJewelHandler(ChangeJewel);
        GameControl.MainBaseEndExplosionEvent -= new GameControl.MainBaseExplosionHandler(MainBaseExplosion);
        EnemyControl.WaveCallFunc -= new EnemyControl.EveryWaveCall(ShowStoryDialog);
        LoadingDor.BeforeCloseDor -= new LoadingDor.BeforeCloseDorHandler(BeforeCloseDor);
        EnemyControl.WaveCallFunc -= new EnemyControl.EveryWaveCall(Tutorial.WaveLaunch);
    }

    /// <summary>
    /// Called before the loading door closes; mask 0 means no tap lands during the transition.
    /// </summary>
    void BeforeCloseDor()
    {
        SetEventLayer(EventLayer.Nothing);
    }

    void ChangeJewel(int jewelCount)
    {
        JewelShowCount.GetComponent<tk2dTextMesh>().text = jewelCount.ToString();
    }

    void ChangeGolden(int goldenCount)
    {
        GoldenShowCount.text = goldenCount.ToString();
    }

    /// <summary>
    /// Losing the main base opens the reborn box.
    /// </summary>
    void MainBaseExplosion()
    {
        ShowRebornBox();
    }

    public void ShowJewelShop()
    {
        // Game time stops first; the box and counter tweens below still run because they use
        // TimeScaleIndependentUpdate.
        GameControl.Instance.SetTimeScale(0f);
        SetEventLayer(EventLayer.DialogLayer);
        ShowJewel();
        JewelShop.SetActive(true);
        // Resets to the on-screen pose, so the From tween always ends at the origin at full scale,
        // even if an earlier hide left the box off to the right.
        JewelShop.transform.position = Vector3.zero;
        JewelShop.transform.localScale = new Vector3(1f, 1f, 1f);
        // From animates from RightHidePos (1000,0,0) to the origin just set, and then
        // ShowBoxCallBack darkens the BlackBoard.
        Holoville.HOTween.HOTween.From(JewelShop.transform, ShowBoxTime,
            new TweenParms().Prop("position", RightHidePos)
            .UpdateType(UpdateType.TimeScaleIndependentUpdate)
            .Ease(EaseType.EaseInOutBack)
            .OnComplete(ShowBoxCallBack));
    }




    public void HideJewelShop()
    {
        // Both handlers are removed before the active check, so even a call while the shop is
        // closed clears them; removing a handler that was never added does nothing.
        GameControl.JewelShopClose -= new GameControl.JewelShopCloseHandler(HideJewelShop);
        GameControl.ChangePlayerJewel -= new GameControl.ChangePlayerJewelHandler(ChangeJewelForReborn);
        // When the shop is already closed, the resume and the tweens are skipped, so game speed
        // and input layers stay as the caller set them.
        if (!JewelShop.activeInHierarchy)
        {
            return;
        }
        GameControl.Instance.ResumeGameSpeed();
        HideJewel();
        // Slides out to (1000,0,0) and deactivates only on completion, so the box stays visible
        // while it leaves.
        Holoville.HOTween.HOTween.To(JewelShop.transform, HideBoxTime,
            new TweenParms().Prop("position", RightHidePos)
            .UpdateType(UpdateType.TimeScaleIndependentUpdate)
            .Ease(EaseType.EaseInOutBack)
            .OnComplete(SetJewelShopFalse));
        Holoville.HOTween.HOTween.To(BlackBoard.GetComponent<tk2dSprite>(), ShowBlackBoardTime,
            new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0f)).UpdateType(UpdateType.TimeScaleIndependentUpdate));
        // Set at once rather than after the tween, so input goes back to the default layers while
        // the box is still sliding away.
        SetEventLayer(EventLayer.Defaut);
            
    }

    void SetJewelShopFalse()
    {
        JewelShop.SetActive(false);
    }

    public void ShowPauseBox()
    {
        GameControl.Instance.SetTimeScale(0f);
        SetEventLayer(EventLayer.DialogLayer);
        ShowJewel();
        this.PauseBox.SetActive(true);
        this.PauseBox.transform.position = Vector3.zero;
        this.PauseBox.transform.localScale = new Vector3(1f, 1f, 1f);
        Holoville.HOTween.HOTween.From(this.PauseBox.transform, ShowBoxTime,
            new TweenParms().Prop("position", RightHidePos)
            .UpdateType(UpdateType.TimeScaleIndependentUpdate)
            .Ease(EaseType.EaseInOutBack)
            .OnComplete(ShowBoxCallBack));
    }

    /// <summary>
    /// Mirrors HideJewelShop without the handler cleanup or the active check, so it runs even if
    /// the box is already hidden.
    /// </summary>
    public void HidePauseBox()
    {
        GameControl.Instance.ResumeGameSpeed();
        HideJewel();
        Holoville.HOTween.HOTween.To(this.PauseBox.transform, HideBoxTime,
            new TweenParms().Prop("position", RightHidePos)
            .UpdateType(UpdateType.TimeScaleIndependentUpdate)
            .Ease(EaseType.EaseInOutBack)
            .OnComplete(SetPauseBoxFalse));
        Holoville.HOTween.HOTween.To(BlackBoard.GetComponent<tk2dSprite>(),ShowBlackBoardTime, 
            new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0f)).UpdateType(UpdateType.TimeScaleIndependentUpdate));
        SetEventLayer(EventLayer.Defaut);
    }

    void SetPauseBoxFalse()
    {
        this.PauseBox.SetActive(false);
    }

    /// <summary>
    /// Unlike the other boxes, this one does not stop time. HideRebornBox resumes game speed and
    /// sets the default layer, and DialogLayer is applied after it so the score box still gets
    /// exclusive input.
    /// </summary>
    public void ShowScoreBox(bool isWin)
    {
        HideRebornBox();
        SetEventLayer(EventLayer.DialogLayer);
        ShowJewel();
        ScoreBox.SetActive(true);
        // Show(isWin) fills the box before its slide-in starts.
        ScoreBox.GetComponent<ScoreDataManage>().Show(isWin);
        ScoreBox.transform.position = Vector3.zero;
        ScoreBox.transform.localScale = new Vector3(1f, 1f, 1f);
        Holoville.HOTween.HOTween.From(this.ScoreBox.transform, ShowBoxTime,
            new TweenParms().Prop("position", RightHidePos)
            .UpdateType(UpdateType.TimeScaleIndependentUpdate)
            .Ease(EaseType.EaseInOutBack)
            .OnComplete(ShowBoxCallBack));
    }

		
	/// <summary>
	/// Receives the new jewel total and does nothing until that total covers the reborn cost. For
	/// example, with a cost of 50, a total of 30 returns at once; a total of 60 closes the shop,
	/// takes 50 jewels and revives the player.
	/// </summary>
	public void ChangeJewelForReborn(int curJewel)
	{
        int rebornNeedJewel = GameControl.Instance.GetRebornCost();
        if (rebornNeedJewel > curJewel)
		{
			return;
		}
        // Unhooks ShowRebornBox from the shop-close event, since the reborn is handled here.
        GameControl.JewelShopClose -= new GameControl.JewelShopCloseHandler(ShowRebornBox);
        // HideJewelShop also removes this handler from ChangePlayerJewel, so later jewel changes
        // do not trigger another reborn.
        HideJewelShop();
        PlayerData.Instance.ReduceJewel(rebornNeedJewel);
        GameControl.Instance.Reborn();
        ExplosionPool.Instances.PlaceExplosionNotRecycle(Vector3.zero, "AllKillExplosion");
	}

    public void ShowRebornBox()
    {
        // Closes the shop if it is open; even when it is closed, this clears its JewelShopClose
        // and ChangeJewelForReborn handlers.
        HideJewelShop();
        // Removes itself, so a single subscription opens the box once.
        GameControl.JewelShopClose -= new GameControl.JewelShopCloseHandler(ShowRebornBox);
        GameControl.Instance.SetTimeScale(0f);
        SetEventLayer(EventLayer.DialogLayer);
        ShowJewel();
        RebornBox.SetActive(true);
        RebornBox.transform.position = Vector3.zero;
        RebornBox.transform.localScale = new Vector3(1f, 1f, 1f);
        Holoville.HOTween.HOTween.From(this.RebornBox.transform, ShowBoxTime,
            new TweenParms().Prop("position", RightHidePos)
            .UpdateType(UpdateType.TimeScaleIndependentUpdate)
            .Ease(EaseType.EaseInOutBack)
            .OnComplete(ShowBoxCallBack));
    }

    /// <summary>
    /// ShowScoreBox also calls this and relies on it to restore game speed and the input layers.
    /// </summary>
    public void HideRebornBox()
    {
        GameControl.Instance.ResumeGameSpeed();
        HideJewel();
        Holoville.HOTween.HOTween.To(this.RebornBox.transform, HideBoxTime,
            new TweenParms().Prop("position", RightHidePos)
            .UpdateType(UpdateType.TimeScaleIndependentUpdate)
            .Ease(EaseType.EaseInOutBack)
            .OnComplete(SetRebornBoxFalse));
        Holoville.HOTween.HOTween.To(BlackBoard.GetComponent<tk2dSprite>(),ShowBlackBoardTime, 
            new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0f)).UpdateType(UpdateType.TimeScaleIndependentUpdate));
        SetEventLayer(EventLayer.Defaut);
    }

    private void SetRebornBoxFalse()
    {
        this.RebornBox.SetActive(false);
    }

    /// <summary>
    /// The counter's parent slides from x 700 to (-10,15,0) and is left active.
    /// </summary>
    private void ShowJewel()
    {
        // Killing pending tweens first stops an unfinished HideJewel from running SetJewelFalse
        // and hiding the counter after it has been shown.
        Holoville.HOTween.HOTween.Kill(JewelShowCount.parent);
        JewelShowCount.parent.position = new Vector3(-10, 15, 0);
        JewelShowCount.parent.gameObject.SetActive(true);
        Holoville.HOTween.HOTween.From(JewelShowCount.parent, ShowBoxTime,
        new TweenParms().Prop("position", new Vector3(700, 15, 0))
        .UpdateType(UpdateType.TimeScaleIndependentUpdate)
        .Ease(EaseType.EaseInOutBack)
        .OnComplete(SetJewelTrue));

    }

    /// <summary>
    /// Slides the counter's parent out to x 700 and deactivates it when the tween ends.
    /// </summary>
    private void HideJewel()
    {
        Holoville.HOTween.HOTween.To(JewelShowCount.parent, HideBoxTime, 
            new TweenParms().Prop("position", new Vector3(700f, 15f, 0f))
            .UpdateType(UpdateType.TimeScaleIndependentUpdate)
        .OnComplete(SetJewelFalse));
    }

    void SetJewelFalse()
    {
        JewelShowCount.parent.gameObject.SetActive(false);
    }


    void SetJewelTrue()
    {
        JewelShowCount.parent.gameObject.SetActive(true);
    }

    /// <summary>
    /// Runs on each wave through EnemyControl.WaveCallFunc and passes the current level and wave
    /// indices to the story dialog.
    /// </summary>
    void ShowStoryDialog()
    {
        int mapIndex = GameControl.Instance.GetCurLevel();
        int partIndex = GameControl.Instance.GetCurWave();
        // StoryDialog is optional; with none assigned, the wave passes without a dialog.
        if (null != StoryDialog)
        {
            StoryDialog.GetComponent<StoryDialog>().ShowStoryDialog(mapIndex, partIndex);
        }
    }

	/// <summary>
	/// Both cameras are masked to 0, so nothing can be clicked while the wait indicator is up.
	/// </summary>
	public void ShowWaitLoading()
	{
		SetEventLayer(EventLayer.Nothing);
		WaitLoadingObj.Show();
	}

	public void HideWaitLoading()
	{
		// Input returns to DialogLayer, not Default.
		SetEventLayer(EventLayer.DialogLayer);
		WaitLoadingObj.Hide();
	}

    /// <summary>
    /// Completion callback of every box slide-in; it fades the BlackBoard to half alpha over
    /// ShowBlackBoardTime.
    /// </summary>
    void ShowBoxCallBack()
    {
        Holoville.HOTween.HOTween.To(BlackBoard.GetComponent<tk2dSprite>(), ShowBlackBoardTime,
            new TweenParms().Prop("color", new Color(1f, 1f, 1f, 0.5f)).UpdateType(UpdateType.TimeScaleIndependentUpdate));
    }

    /// <summary>
    /// Applies an input mode by setting raycast layer masks on the cameras named tk2dCamera and
    /// UICamera, which are looked up by name on every call.
    /// </summary>
    public void SetEventLayer(EventLayer layer){
		tk2dUICamera tk2dcamera = GameObject.Find("tk2dCamera").GetComponent<tk2dUICamera>();
		tk2dUICamera uicamera = GameObject.Find("UICamera").GetComponent<tk2dUICamera>();
		switch(layer)
		{
		case EventLayer.DialogLayer:
		{
				// 1024 is 1 << 10, so both cameras hit only layer 10.
				tk2dcamera.AssignRaycastLayerMask(1024);
				uicamera.AssignRaycastLayerMask(1024);
                break;
		}
		case EventLayer.UILayer:
		{
				// Layer 9 only, on both cameras.
				const int UIHitLayer = 1 << 9;
				tk2dcamera.AssignRaycastLayerMask(UIHitLayer);
				uicamera.AssignRaycastLayerMask(UIHitLayer);
                break;
		}
		case EventLayer.Defaut:
		{
				// In normal play, the tk2dCamera hits layer 12 and the UI camera hits layer 9.
				tk2dcamera.AssignRaycastLayerMask(1 << 12);
				uicamera.AssignRaycastLayerMask(1 << 9);
                break;
		}
		case EventLayer.Nothing:
		{
				// A mask of 0 matches no layer, which blocks all taps.
				tk2dcamera.AssignRaycastLayerMask(0);
				uicamera.AssignRaycastLayerMask(0);
                break;
		}
		default:
                break;
		}
	}
}
