/*
 * Runs navigation between UI boxes. Awake registers each box GameObject in BoxList in BoxType
 * order, initializes the data singletons and every box's manager, then opens the box saved in
 * PlayerData. ShowBox hides the current box through HidePreBox and brings the new one in through
 * ShowNewBox, whose tween callback fades in a backdrop and sets the Android back-key flag. Dialog
 * boxes overlay the last non-dialog box, tracked as LastBoxType, and CloseDialog returns to it.
 * SetEventLayer limits which raycast layers the tk2d UI camera answers, and network time, when
 * fetched, restarts the clock and the lottery checks.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Holoville.HOTween;
using cn.bmob.io;

public class UIControl : MonoBehaviour 
{
	/// <summary>
	/// Each value is also the index of its GameObject in BoxList, so Awake must add the boxes in
	/// exactly this order; ShowBox, both hide paths and SetPreBoxFalse all index BoxList with
	/// (int)BoxType.
	/// </summary>
	public enum BoxType{
		LevelSelectBox  = 0, 

		JewelShop       = 1, 
		GoldenShop      = 2, 

		Achievement     = 3, 
		SettingBox      = 4, 
		AwardBox        = 5, 
		SkillBox        = 6, 
		SignInBox       = 7, 
		UpgradeBox      = 8, 
		
		QuitGameBox     = 9, 
		PleaseWaitBox   = 10, 
		StartGameBox    = 11, 
		LotteryBox        = 12, 
		PackageBox      = 13, 
		GiftBox         = 14, 

		LockBox         = 15,
		UpgradeNeedBox     = 16, 

	}
	/// <summary>
	/// Picks one of the raycast masks that SetEventLayer assigns to the tk2d UI camera; Defaut
	/// allows every layer and Nothing blocks all of them.
	/// </summary>
	public enum EventLayer{
		DialogLayer     =  0 , 
		OnlyDialogLayer =  1 , 
		UILayer         =  2 , 
		Defaut          =  3 , 
		Nothing         =  4 ,  
	}


	#region ==================设置==================
	public GameObject ButtomBox ;
	public GameObject LevelSelectBox ;

	//对话框
	public GameObject MoneyBox ;
	public GameObject JewelShop ;
	public GameObject GoldenShop ;

	public GameObject Achievement ;
	public GameObject SettingBox ;
	public GameObject AwardBox ;
	public GameObject SkillBox ;
	public GameObject SignInBox ;
	public GameObject UpgradeBox ;

	public GameObject QuitGameBox ;
	public GameObject PleaseWaitBox ;
	public GameObject StartGameBox ;
	public GameObject LotteryBox ;
	public GameObject PackageBox ;
	public GameObject GiftBox ;
	public GameObject LockBox ;
	public GameObject UpgradeNeedBox ;
	
	public GameObject LevelSelectBoxBoard ;
	public GameObject UIBoxBoard ;
	public GameObject DialogBoxBoard ;
	public GameObject NewDialogBoxBoard ;

	public BackBtnControl BackBtn;
	public WaitLoading WaitLoadingObj;
	public ObjectDetailBox ObjectDetailScript;

	public List<GameObject> BoxList=new List<GameObject>();

	//通过数据库读取的地图缩略图
	public GameObject GameMap;
	public BoxCollider MapScrollArea;//关卡滚动区域
	public GameObject LevelContainer;//关卡集合，从数据库中读取的信息，构建的滚动列表


	/// <summary>
	/// The box shown right now, dialog or not; ShowBox returns early when asked for it again, and
	/// closing a dialog resets it to LastBoxType.
	/// </summary>
	private BoxType PreBoxType;
	private BoxType LastBoxType;
	
	private float HideBoxTime=0.3f;
	private float ShowBoxTime=0.4f;
	private float ShowBlackBoardTime=0.4f;
	
	/// <summary>
	/// Offscreen offsets used both as hide targets and as start values for HOTween.From, so boxes
	/// slide in from the right or from above toward Vector3.zero.
	/// </summary>
	private Vector3 RightHidePos=new Vector3(1000,0,0);
	private Vector3 UpHidePos   =new Vector3(0,1000);


	//检查时间
	public ClockManage Clock;
	public DateTime CurTime;

	//打开礼包后
	public GameObject GiftEffectBox;
	#endregion

	// Use this for initialization
	private void Awake () 
	{
		BoxList.Add(LevelSelectBox);
		BoxList.Add(JewelShop);
		BoxList.Add(GoldenShop);

		BoxList.Add(Achievement);
		BoxList.Add(SettingBox);
		BoxList.Add(AwardBox);
		BoxList.Add(SkillBox);
		BoxList.Add(SignInBox);
		BoxList.Add(UpgradeBox);

		BoxList.Add(QuitGameBox);
		BoxList.Add(PleaseWaitBox);
		BoxList.Add(StartGameBox);
		BoxList.Add(LotteryBox);
		BoxList.Add(PackageBox);
		BoxList.Add(GiftBox);
		BoxList.Add(LockBox);
		BoxList.Add(UpgradeNeedBox);


		PreBoxType=BoxType.LevelSelectBox;//PreBoxType为现在正处于的box
		LastBoxType=BoxType.LevelSelectBox;//LastBoxType为上一个非对话框box(所有除对话框外的box都要有自己的backBtn.SetClickEvent(LastBoxType);)

		// The back button starts out pointing at level select; ShowNewBox re-targets it to
		// LastBoxType every time a box opens.
		BackBtn.SetClickEvent(BoxType.LevelSelectBox);

		
		//初始化所有需要初始化的类

		InitAllData();

		// PreBoxType already equals LevelSelectBox here, so a saved UIBoxType of LevelSelectBox
		// makes ShowBox return at once and the box stays as laid out in the scene.
		ShowBox(PlayerData.Instance.UIBoxType);//show box 时，对话框，可以覆盖掉非对话框盒子
		//离开场景时，保存之前的盒子
		PlayerData.Instance.UIBoxType=BoxType.LevelSelectBox;
	}

	/// <summary>
	/// Data singletons are initialized first, then the manager component on each box GameObject;
	/// several managers and the Clock are handed this UIControl.
	/// </summary>
	private void InitAllData()
	{
		SkillData.Instance.JustInit();
		LevelData.Instance.JustInit();

		JewelShopData.Instance.JustInit();
		GoldenShopData.Instance.JustInit();
		EnemyFormationData.Instance.JustInit();
		NewAchievementData.Instance.JustInit();
		LotteryData.Instance.JustInit();

		ScoreAwardData.Instance.JustInit();
		StoryDialogData.Instance.JustInit();

		AttackerData.Instance.JustInit();
		MiningData.Instance.JustInit();
		WreckageData.Instance.JustInit();

		TipData.Instance.JustInit();
		TutorialDiaData.Instance.JustInit();

		BaseData.Instance.JustInit();
		UnLockLevelData.Instance.JustInit();

		
		GameMap.GetComponent<LevelDataManage>().InitLevelData();
		
		JewelShop.GetComponent<JewelShopDataManage>().InitJewelShopData(this);
		GoldenShop.GetComponent<GoldenShopDataManage>().InitGoldenShopData();
		
		MoneyBox.GetComponent<MoneyBoxDataManage>().InitMoneyBoxData();
		
		Achievement.GetComponent<NewAchievementDataManage>().InitAchievementData(this);
		AwardBox.GetComponent<EMailDataManage>().InitData(this);
		
		SettingBox.GetComponent<SettingDataManage>().InitSettingData();
		SkillBox.GetComponent<SkillDataManage>().InitSkillData(this);
		SignInBox.GetComponent<SignInDataManage>().InitSignData(this);
		UpgradeBox.GetComponent<UpgradeDataManage>().InitUpgradeData();
		PackageBox.GetComponent<PackageWreckageDataManage>().InitPackageWreckageData(this);
		GiftBox.GetComponent<GiftDataManage>().InitGiftData(this);
		
		LotteryBox.GetComponent<LotteryDataManage>().InitLotteryData(this);
		GiftEffectBox.GetComponent<GiftEffectDataManage>().InitData(this);
		
		Clock.InitData(this);



		// -------------------获取网络时间------------------
		if(PlayerData.Instance.GetGameLevel()<= UnLockLevelData.Instance.GetLotteryUnLockLevel())
			return;

		// Reached only when the player's level is above the lottery unlock level; at or below it
		// the method returns without asking for time. The reply arrives in GetNetTime, which uses
		// the Clock initialized just above.
		BmobUnityNet.Instance.GetTime(GetNetTime );

	}
	/// <summary>
	/// On resume (pauseStatus false) network time is fetched again under the same level check as
	/// InitAllData; pausing itself does nothing.
	/// </summary>
	private void OnApplicationPause(bool pauseStatus) 
	{
		if(PlayerData.Instance.GetGameLevel()<= UnLockLevelData.Instance.GetLotteryUnLockLevel())
			return;
		
		if(pauseStatus){
			
		}else{

			BmobUnityNet.Instance.GetTime(GetNetTime);
		}
	}

	/// <summary>
	/// Callback for BmobUnityNet.GetTime: it stores the time, stops and restarts the clock,
	/// reinitializes lottery data, and only then checks lottery state.
	/// </summary>
	private void GetNetTime(DateTime curTime)
	{
		this.CurTime=curTime;
		this.Clock.StopClock();
		this.Clock.StartCaculateTime();
		this.LotteryBox.GetComponent<LotteryDataManage>().InitData();
		this.Clock.CheckLotteryState();
	
	}



	#region ======公有方法=======
	/// <summary>
	/// A request for the current box is ignored. Going from PackageBox to UpgradeNeedBox leaves the
	/// package box up and closes the object detail view through BackOnClick instead; every other
	/// move goes through HidePreBox.
	/// </summary>
	public void ShowBox(BoxType boxType)
	{
		if(PreBoxType==boxType)
			return;
		if( PreBoxType==BoxType.PackageBox && boxType==BoxType.UpgradeNeedBox ){
			ObjectDetailScript.BackOnClick();
		}else{
			HidePreBox(boxType);
		}
		ShowNewBox(boxType);
	}

	/// <summary>
	/// Non-dialog types are ignored, so this only closes one of the eight types IsDialogBox
	/// accepts.
	/// </summary>
	public void CloseDialog(BoxType boxType)
	{
		if(!IsDialogBox(boxType))
			return;
		HideCurrenDialog(boxType);
	}

	#region ======包裹外部调用关闭对话框==============
	/// <summary>
	/// Slides the dialog out (right, or up for StartGameBox), fades its backdrop to alpha 0 and
	/// deactivates the box on completion through SetPreBoxFalse; non-dialog cases animate nothing.
	/// Afterwards the current box becomes LastBoxType and all raycast layers are re-enabled.
	/// </summary>
	private void HideCurrenDialog(BoxType boxType)
	{
		// Back-key handling is turned back on at once, before the hide tween finishes.
		PublicSceneObject.IsReceiveAndroidBackKeyEvent=true;
		switch(boxType){
		case BoxType.JewelShop:
		case BoxType.GoldenShop:
		case BoxType.SignInBox:
			HOTween.To(
				BoxList[(int)boxType].transform, 
				HideBoxTime, 
				new TweenParms()
					.Prop("position",RightHidePos)
					.OnComplete(SetPreBoxFalse,boxType)
					.Ease(EaseType.EaseInOutBack)
					.UpdateType(UpdateType.TimeScaleIndependentUpdate)
				);

			// Shop and sign-in dialogs use DialogBoxBoard as their backdrop, while the other
			// dialogs use NewDialogBoxBoard, matching ShowNewBoxCallBack.
			HOTween.To(
				DialogBoxBoard.GetComponent<tk2dSprite>(),
				ShowBlackBoardTime,
				new TweenParms()
				.Prop("color",new Color(1f,1f,1f,0))
				);
			break;
		case BoxType.QuitGameBox:
		case BoxType.PleaseWaitBox:
		case BoxType.LockBox:
		case BoxType.UpgradeNeedBox:
			HOTween.To(
				BoxList[(int)boxType].transform, 
				HideBoxTime, 
				new TweenParms()
					.Prop("position",RightHidePos)
					.OnComplete(SetPreBoxFalse,boxType)
					.Ease(EaseType.EaseInOutBack)
					.UpdateType(UpdateType.TimeScaleIndependentUpdate)
				);
			
			HOTween.To(
				NewDialogBoxBoard.GetComponent<tk2dSprite>(),
				ShowBlackBoardTime,
				new TweenParms()
					.Prop("color",new Color(1f,1f,1f,0))
				);
			break;
		case BoxType.StartGameBox:
			//离开游戏消失方式：消失后会弹出球状
			HOTween.To(
				BoxList[(int)boxType].transform, 
				HideBoxTime, 
				new TweenParms()
					.Prop("position",UpHidePos)
					.OnComplete(SetPreBoxFalse,boxType)
					.Ease(EaseType.EaseInBack)
					.UpdateType(UpdateType.TimeScaleIndependentUpdate)
				);
			
			HOTween.To(
				NewDialogBoxBoard.GetComponent<tk2dSprite>(),
				ShowBlackBoardTime,
				new TweenParms()
					.Prop("color",new Color(1f,1f,1f,0))
				);
			break;
		case BoxType.LevelSelectBox:
		case BoxType.Achievement:
		case BoxType.SettingBox:
		case BoxType.AwardBox:
		case BoxType.SkillBox:
		case BoxType.UpgradeBox:
		case BoxType.LotteryBox:
		case BoxType.PackageBox:
			break;
		}

		// After this, a ShowBox call for that non-dialog box counts as already shown and returns
		// early.
		PreBoxType=LastBoxType;
		SetEventLayer(EventLayer.Defaut);
	}
	#endregion

	#region ======内部调用==========
	/// <summary>
	/// Hides PreBoxType before boxType opens. Examples: SettingBox to JewelShop keeps SettingBox
	/// visible under the dialog; JewelShop to QuitGameBox hides JewelShop; JewelShop to SkillBox
	/// also hides JewelShop.
	/// </summary>
	private void HidePreBox(BoxType boxType)
	{
		//PreBox为对话框，当前为非对话框时，不用关闭PreBox
		if(IsDialogBox(boxType) && !IsDialogBox(PreBoxType)){
			return;
		}
	

		switch(PreBoxType)
		{
		case BoxType.LevelSelectBox:
			// Level select loses its backdrop, map scrolling and level clicks at once, then
			// shrinks to 0.2 scale before it is deactivated; ShowNewBox resets the scale and
			// re-enables these.
			LevelSelectBoxBoard.SetActive(false);

			MapScrollArea.enabled=false;
			GameMap.GetComponent<LevelDataManage>().SetLevelCanClick(false);
			HOTween.To(BoxList[(int)PreBoxType].transform, 
			           	HideBoxTime, 
				        new TweenParms()
			           		.Prop("localScale",new Vector3(0.2f,0.2f,0.2f))
			           		.OnComplete(SetPreBoxFalse,PreBoxType)
			           		.Ease(EaseType.Linear)
			           		.UpdateType(UpdateType.TimeScaleIndependentUpdate)
			        	);
		break;
		case BoxType.JewelShop:
		case BoxType.GoldenShop:
		case BoxType.SignInBox:
		case BoxType.QuitGameBox:
		case BoxType.PleaseWaitBox:
		case BoxType.LockBox:
		case BoxType.UpgradeNeedBox:
			HOTween.To(BoxList[(int)PreBoxType].transform, 
			           	HideBoxTime, 
				        new TweenParms()
			           		.Prop("position",RightHidePos)
			           		.OnComplete(SetPreBoxFalse,PreBoxType)
			           		.Ease(EaseType.Linear)
			           		.UpdateType(UpdateType.TimeScaleIndependentUpdate)
			        	);
			break;
		case BoxType.StartGameBox:
			//离开游戏消失方式：消失后会弹出球状
			HOTween.To(BoxList[(int)PreBoxType].transform, 
			           	HideBoxTime, 
				        new TweenParms()
			           		.Prop("position",UpHidePos)
			           		.OnComplete(SetPreBoxFalse,PreBoxType)
			           		.Ease(EaseType.Linear)
			           		.UpdateType(UpdateType.TimeScaleIndependentUpdate)
			        	);
			break;
		case BoxType.Achievement:
		case BoxType.SettingBox:
		case BoxType.AwardBox:
		case BoxType.SkillBox:
		case BoxType.UpgradeBox:
		case BoxType.PackageBox:
		case BoxType.GiftBox:
			// Full-screen boxes share UIBoxBoard, which is switched off immediately rather than
			// faded out.
			UIBoxBoard.SetActive(false);
			
			HOTween.To(BoxList[(int)PreBoxType].transform, 
			           	HideBoxTime, 
				        new TweenParms()
			           		.Prop("position",RightHidePos)
			           		.OnComplete(SetPreBoxFalse,PreBoxType)
			           		.Ease(EaseType.Linear)
			           		.UpdateType(UpdateType.TimeScaleIndependentUpdate)
			        	);
			break;
		case BoxType.LotteryBox:
			//打开礼包，就不改变当前背景
			if(boxType==BoxType.GiftBox){
				// Going from lottery to gift deactivates the lottery box instantly with no tween
				// and leaves UIBoxBoard on.
				BoxList[(int)PreBoxType].SetActive(false);
			}else{
				UIBoxBoard.SetActive(false);

				HOTween.To(BoxList[(int)PreBoxType].transform, 
			           	HideBoxTime, 
				        new TweenParms()
			           		.Prop("position",RightHidePos)
			           		.OnComplete(SetPreBoxFalse,PreBoxType)
			           		.Ease(EaseType.Linear)
			           		.UpdateType(UpdateType.TimeScaleIndependentUpdate)
			        	);
			}
			break;
		}
	}
	/// <summary>
	/// parms[0] is the BoxType handed to OnComplete; its int value is the BoxList index.
	/// </summary>
	private void SetPreBoxFalse(TweenEvent e)
	{
		BoxList[(int)e.parms[0]].SetActive(false);
	}


	private void ShowNewBox(BoxType boxType)
	{
		// PreBoxType is updated before any tween starts, so a ShowBox call made during the
		// animation compares against the new box.
		PreBoxType=boxType;
		if(!IsDialogBox(boxType)){//记录非对话框box
			LastBoxType=boxType;
		}


		int boxIndex=(int)boxType;
		BoxList[boxIndex].SetActive(true);//这里是父物体在激活
		BoxList[boxIndex].transform.position=Vector3.zero;//在另外的地方消失之后回到个激活的原点
		// Scale is reset too, because hiding level select leaves it at 0.2; HOTween.From then
		// animates from the given start value back to these reset values.
		BoxList[boxIndex].transform.localScale=new Vector3(1,1,1);

		switch(boxType)
		{
		case BoxType.LevelSelectBox:
			SetEventLayer(EventLayer.Defaut);
			MapScrollArea.enabled=true;
			GameMap.GetComponent<LevelDataManage>().SetLevelCanClick(true);
			// Level select grows from zero scale while the bottom bar drops in from 200 units
			// below over 0.7 s.
			HOTween.From(BoxList[boxIndex].transform,
			           	ShowBoxTime,
			           	new TweenParms()
				        	.Prop("localScale",new Vector3(0f,0f,0f))
			           		.OnComplete(ShowNewBoxCallBack, boxIndex)
			           		.Ease(EaseType.EaseInOutBack)
			           		.UpdateType(UpdateType.TimeScaleIndependentUpdate)
			         	);


			HOTween.From(
				ButtomBox.transform, 
				0.7f, 
				new TweenParms()
					.Prop("position",new Vector3(0,-200,0))
					.Ease(EaseType.EaseInOutElastic)
					.UpdateType(UpdateType.TimeScaleIndependentUpdate)
				);
			break;
		case BoxType.JewelShop:
		case BoxType.GoldenShop:
		case BoxType.SignInBox:
		case BoxType.QuitGameBox:
		case BoxType.PleaseWaitBox:
		case BoxType.LockBox:
		case BoxType.UpgradeNeedBox:
			SetEventLayer(EventLayer.DialogLayer);
			HOTween.From(BoxList[boxIndex].transform, 
				     	ShowBoxTime, 
				     	new TweenParms()
			           		.Prop("position",RightHidePos)
			          	 	.OnComplete(ShowNewBoxCallBack, boxIndex)
			           		.Ease(EaseType.EaseInOutBack)
			           		.UpdateType(UpdateType.TimeScaleIndependentUpdate)
			         	 );
			break;
		case BoxType.StartGameBox:
			//离开游戏消失方式：消失后会弹出球状
			SetEventLayer(EventLayer.DialogLayer);

			// StartGameBox falls in from above over 0.7 s (0.4 + 0.3) with a bounce.
			HOTween.From(BoxList[boxIndex].transform, 
				     	ShowBoxTime+0.3f, 
				     	new TweenParms()
			           		.Prop("position",UpHidePos)
			          	 	.OnComplete(ShowNewBoxCallBack, boxIndex)
			           		.Ease(EaseType.EaseOutBounce)
			           		.UpdateType(UpdateType.TimeScaleIndependentUpdate)
			         	 );
			break;
		case BoxType.Achievement:
		case BoxType.SettingBox:
		case BoxType.AwardBox:
		case BoxType.SkillBox:
		case BoxType.UpgradeBox:
		case BoxType.LotteryBox:
		case BoxType.PackageBox:
			SetEventLayer(EventLayer.Defaut);

			HOTween.From(BoxList[boxIndex].transform,
			           	ShowBoxTime,
			        	new TweenParms()
							.Prop("position",RightHidePos)
							.OnComplete(ShowNewBoxCallBack, boxIndex)
							.Ease(EaseType.EaseInOutBack)
							.UpdateType(UpdateType.TimeScaleIndependentUpdate)
						);

			HOTween.From(
				ButtomBox.transform, 
				0.7f, 
				new TweenParms()
					.Prop("position",new Vector3(0,-200,0))
					.Ease(EaseType.EaseInOutElastic)
					.UpdateType(UpdateType.TimeScaleIndependentUpdate)
				);
			break;
		// GiftBox gets no tween and no completion callback, so its back-key flag is set here
		// rather than in ShowNewBoxCallBack.
		case BoxType.GiftBox:
			SetEventLayer(EventLayer.Defaut);

			PublicSceneObject.IsReceiveAndroidBackKeyEvent=true;
			break;
		}

		// For a dialog this keeps the back button aimed at the non-dialog box underneath it.
		BackBtn.SetClickEvent(LastBoxType);
	}
	/// <summary>
	/// Runs when a show tween ends. Dialogs turn back-key handling off and fade their board up to
	/// alpha 0.6; level select and full-screen boxes turn it on and fade their board in from alpha
	/// 0 to its current color.
	/// </summary>
	private void ShowNewBoxCallBack(TweenEvent e)
	{
		int boxIndex=(int)e.parms[0];
		switch(((BoxType)boxIndex))
		{
		case BoxType.LevelSelectBox:
			PublicSceneObject.IsReceiveAndroidBackKeyEvent=true;

			LevelSelectBoxBoard.SetActive(true);
			HOTween.From(
				LevelSelectBoxBoard.GetComponent<tk2dSprite>(),
				ShowBlackBoardTime,
				new TweenParms()
					.Prop("color",new Color(1f,1f,1f,0))
					.UpdateType(UpdateType.TimeScaleIndependentUpdate)
				);
			break;
		case BoxType.JewelShop:
		case BoxType.GoldenShop:
		case BoxType.SignInBox:
			PublicSceneObject.IsReceiveAndroidBackKeyEvent=false;
			DialogBoxBoard.SetActive(true);
			HOTween.To(
				DialogBoxBoard.GetComponent<tk2dSprite>(),
				ShowBlackBoardTime,
				new TweenParms()
					.Prop("color",new Color(1f,1f,1f,0.6f))
					.UpdateType(UpdateType.TimeScaleIndependentUpdate)
				);
			break;
		case BoxType.QuitGameBox:
		case BoxType.PleaseWaitBox:
		case BoxType.StartGameBox:
		case BoxType.LockBox:
		case BoxType.UpgradeNeedBox:
			PublicSceneObject.IsReceiveAndroidBackKeyEvent=false;
			NewDialogBoxBoard.SetActive(true);
			HOTween.To(
				NewDialogBoxBoard.GetComponent<tk2dSprite>(),
				ShowBlackBoardTime,
				new TweenParms()
					.Prop("color",new Color(1f,1f,1f,0.6f))
					.UpdateType(UpdateType.TimeScaleIndependentUpdate)
				);
			break;
		case BoxType.Achievement:
		case BoxType.SettingBox:
		case BoxType.AwardBox:
		case BoxType.SkillBox:
		case BoxType.UpgradeBox:
		case BoxType.LotteryBox:
		case BoxType.PackageBox:
			PublicSceneObject.IsReceiveAndroidBackKeyEvent=true;
			UIBoxBoard.SetActive(true);
			HOTween.From(
				UIBoxBoard.GetComponent<tk2dSprite>(),
				ShowBlackBoardTime,
				new TweenParms()
					.Prop("color",new Color(1f,1f,1f,0))
					.UpdateType(UpdateType.TimeScaleIndependentUpdate)
				);

			break;
		}
	}

	/// <summary>
	/// Eight types count as dialogs; GiftBox and all the others are full boxes that can become
	/// LastBoxType.
	/// </summary>
	private bool IsDialogBox(BoxType boxType)
	{
		switch(boxType){
		case BoxType.JewelShop:
		case BoxType.GoldenShop:
		case BoxType.SignInBox:
		case BoxType.QuitGameBox:
		case BoxType.PleaseWaitBox:
		case BoxType.StartGameBox:
		case BoxType.LockBox:
		case BoxType.UpgradeNeedBox:
			return true;
		}
		return false;
	}
	#endregion
	#endregion

	#region =============其他Box调用的public方法===============
	public ObjectDetailBox ShowObjectDetailBox(ObjectDetailType type ,int objId)
	{
		// Only bit 10 (mask 1024) receives raycasts while the detail view is shown; the caller
		// gets the detail script back.
		SetEventLayer(EventLayer.OnlyDialogLayer);
		ObjectDetailScript.Show(type,objId);
		return ObjectDetailScript;
	}
	
	public void ToUpgrade(int  baseId)
	{
		ShowBox(BoxType.UpgradeBox);
		UpgradeBox.GetComponent<UpgradeDataManage>().ShowUpgradeBox(baseId);
	}
	public void ShowWaitLoading()
	{
		// Mask 0 blocks every raycast while the loading indicator is shown.
		SetEventLayer(EventLayer.Nothing);
		WaitLoadingObj.Show();
	}
	public void HideWaitLoading()
	{
		// Hiding restores the DialogLayer mask (bits 10 and 11), not the Defaut all-layers mask.
		SetEventLayer(EventLayer.DialogLayer);
		WaitLoadingObj.Hide();
	}
	#endregion


	#region ======================================设置事件层属性=============================
	//第0个事件层
	public void SetEventLayer(EventLayer layer)
	{
		// The camera is looked up by name on every call, so a GameObject named tk2dCamera carrying
		// a tk2dUICamera must exist in the scene.
		tk2dUICamera _wrapper=GameObject.Find("tk2dCamera").GetComponent<tk2dUICamera>();

		switch(layer){
		case EventLayer.DialogLayer:
			// (1<<11)|(1<<10) = 2048 + 1024 = 3072, so only layers 10 and 11 are hit.
			_wrapper.AssignRaycastLayerMask((1<<11)|(1<<10));//换掉默认层
			break;
		case EventLayer.OnlyDialogLayer:
			_wrapper.AssignRaycastLayerMask(1<<10);//换掉默认层
			break;
		case EventLayer.UILayer:
			// 2048 | 512 = 2560; the increment sets bit 0, giving 2561, so layers 0, 9 and 11 are
			// hit.
			int layerValue=(1<<11)|(1<<9);
			layerValue++;
			_wrapper.AssignRaycastLayerMask(layerValue);//换掉默认层
			break;
		case EventLayer.Defaut:
			// ~0 sets every bit, so all layers receive raycasts.
			_wrapper.AssignRaycastLayerMask(~0);	
			break;
		case EventLayer.Nothing:
			_wrapper.AssignRaycastLayerMask(0);	
			break;
		}
	}
	#endregion


	#region ==============事件=============================================
	/// <summary>
	/// Handler for PlayerData.NotEnoughCost: cost type 0 opens the golden shop, 1 opens the jewel
	/// shop, and any other value is ignored.
	/// </summary>
	private void NotEnoughCostNum(int costType)
	{
		if(costType==0){
			ShowBox(BoxType.GoldenShop);
		}else if(costType==1){
			ShowBox(BoxType.JewelShop);
		}
	}
	/// <summary>
	/// These three methods forward badge counts to the FunctionDataManage on the level select box.
	/// </summary>
	public void ChangeAchieveNoteNum(int num)
	{
		LevelSelectBox.GetComponent<FunctionDataManage>().SetAchievementNoteNum(num);
	}
	public void ChangeAwardNoteNum(int num)
	{
		LevelSelectBox.GetComponent<FunctionDataManage>().SetAwardNoteNum(num);
	}
	public void ChangePackageNoteNum(int num)
	{
		LevelSelectBox.GetComponent<FunctionDataManage>().SetPackageNoteNum(num);
	}


	/// <summary>
	/// Called through LoadingDor.BeforeCloseDor: it blocks all input, then removes the achievement
	/// item callback.
	/// </summary>
	private void BeforeCloseDor()
	{
		SetEventLayer(EventLayer.Nothing);
		Achievement.GetComponent<NewAchievementDataManage>().RemoveAchieveItemCallBack();
	}
	private void OnEnable()
	{
		// Static events are subscribed here and removed in OnDisable, so a disabled or destroyed
		// UIControl stops receiving them.
		LoadingDor.BeforeCloseDor+=BeforeCloseDor;

		PlayerData.NotEnoughCost+=NotEnoughCostNum;
	}

	private void OnDisable()
	{
		LoadingDor.BeforeCloseDor-=BeforeCloseDor;

		PlayerData.NotEnoughCost-=NotEnoughCostNum;
	}
	#endregion
}
