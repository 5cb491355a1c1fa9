/*
 * Builds and drives an achievement panel with two tabs: the first tab holds either XinShou or
 * MeiRi items, chosen from player state, and the second holds TiaoZhan items. InitAchievementData
 * instantiates one item prefab per achievement, sorts each list by progress and lays the items out
 * in a column, then fills a bottom strip with the tab's all-finish award through
 * InitBottomPartData. Tab clicks slide containers in and out with HOTween, and AnimEnd, run when
 * the outgoing tween ends, re-enables the other tab and refreshes the bottom strip. Items report
 * claimable ids into the shared static CanGetAwardIds set, whose count is passed to UIControl on
 * every sort.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class NewAchievementDataManage : MonoBehaviour 
{
	public Transform XinShouItemContainer;
	public Transform TiaoZhanItemContainer;
	public Transform MeiriItemContainer;

	public tk2dSprite TitleOneText;
	public tk2dSprite TitleTwoText;
	public Transform TitleLight;

	public WaveProcess WaveProcessBar;
	public tk2dTextMesh StateInfo;
	public tk2dTextMesh AwardNumText;
	public tk2dTextMesh WeaponNumText;
	public TextMesh ActorText;
	public tk2dSprite WeaponType;
	public tk2dSprite SpentType;
	public Transform Stars;
	public GameObject AlreadyGetText;
	public GameObject GetAwardBtn;

	int achieveId;
	int alreadyGet;
	int checkTypeIndex;
	int stateNum;
	int targetNum;
	int AwardType;
	int AwardNum;
	NewAchievementCheckType CheckType;

	List<NewAchievementItem> XinShouAchieveItemList = new List<NewAchievementItem>();
	List<NewAchievementItem> TiaoZhanAchieveItemList = new List<NewAchievementItem>();
	List<NewAchievementItem> MeiRiAchieveItemList = new List<NewAchievementItem>();

	bool IsXinShou = true;
	/// <summary>
	/// True while the first tab is selected; AnimEnd and GetBottomAwardOnClick branch on it.
	/// </summary>
	bool IsFirstBox = true;

	public static NewAchievementDataManage Instance;

	Object AchieveItemObj;
	Transform ItemTemp;
	NewAchievementItem AchieveItemTemp;

	/// <summary>
	/// Items stack downward from FirstPos in ItemHeight steps: index i sits at y = 245 - 175 * i,
	/// so the third item (i = 2) is at -105.
	/// </summary>
	float ItemHeight = 175f;
	Vector3 FirstPos = new Vector3(0,245);

	/// <summary>
	/// Per-container item counts, used in object names and for scroll content length; they are only
	/// ever incremented.
	/// </summary>
	int XinShouCount;
	int TiaoZhanCount;
	int MeiriCount;

	UIControl UIControlScript;

	/// <summary>
	/// Ids whose target is reached but whose award is not taken; NewAchievementItem.SetInfo adds
	/// them, a claim removes one, and InitAchievementData clears them all.
	/// </summary>
	public static HashSet<int> CanGetAwardIds = new HashSet<int>();

	/// <summary>
	/// Must run before tab clicks or sorting, since it stores the UIControl that
	/// SortAchievementData reports to and sets the static Instance.
	/// </summary>
	public void InitAchievementData(UIControl uiControl)
	{
		UIControlScript = uiControl;

		Instance = this;
		// Cleared first because each item created below re-adds its id during Init when claimable,
		// so the set matches the freshly built items.
		CanGetAwardIds.Clear();
		IsXinShou = PlayerData.Instance.GetIsXinShouState();

		AchieveItemObj = Resources.Load("UIScene/NewAchievement/NewAchieveItem");

		int DataRow = NewAchievementData.Instance.GetDataRow();
		if(IsXinShou)
		{
			TitleOneText.SetSprite("xinshou");
			int CGroup = 0, group;
			int CType = 0, type;
			// Data rows are 1-based. Only the first row of each consecutive run with the same
			// group and check type gets an item; e.g. rows 1-3 in group 1, type 1 give one item
			// from row 1. Since CGroup and CType start at 0, a leading row with group 0 and type 0
			// is skipped too.
			for (int i = 1; i <= DataRow; i++)
			{
				group = NewAchievementData.Instance.GetAchievementGroup(i);
				type = NewAchievementData.Instance.GetAchievementCheckType(i);
				if(CGroup == group && CType == type)
				{
					continue;
				}

				CGroup = group;
				CType = type;

				if(type == 2)
				{
					InitTiaoZhanData(i);
				}
				else if(type == 1)
				{
					InitXinShouData(i);
				}
			}

			SortAchievementData(NewAchievementCheckType.TiaoZhan);
			SortAchievementData(NewAchievementCheckType.XinShou);

			InitBottomPartData(NewAchievementCheckType.XinShou);

			XinShouItemContainer.gameObject.SetActive(true);
			MeiriItemContainer.gameObject.SetActive(false);
		}
		else
		{
			TitleOneText.SetSprite("meiri");
			int CGroup = 0, group;
			int CType = 0, type;

			// Built only while still empty, so the rebuild after the XinShou bottom award reuses
			// the existing TiaoZhan items rather than adding them again.
			if(TiaoZhanAchieveItemList.Count == 0)
			{
				for (int i = 1; i <= DataRow; i++)
				{
					group = NewAchievementData.Instance.GetAchievementGroup(i);
					type = NewAchievementData.Instance.GetAchievementCheckType(i);
					if(CGroup == group && CType == type)
					{
						continue;
					}
					
					CGroup = group;
					CType = type;
					
					if(type == 2)
					{
						InitTiaoZhanData(i);
					}
				}			
			}
			SortAchievementData(NewAchievementCheckType.TiaoZhan);

			// MeiRi items come from ids stored on the player, not from the data table scan.
			int[] MeiriAchieveIds = PlayerData.Instance.GetMeiRiAchieveIds();
            for (int i = 0; i < MeiriAchieveIds.Length; i++)
			{
				InitMeiriData(MeiriAchieveIds[i]);
			}
			SortAchievementData(NewAchievementCheckType.MeiRi);

			InitBottomPartData(NewAchievementCheckType.MeiRi);

			XinShouItemContainer.gameObject.SetActive(false);
			MeiriItemContainer.gameObject.SetActive(true);
		}

		// Scroll length covers the items beyond the first three: 5 items give (5 - 3) * 175 = 350;
		// three or fewer give zero or a negative length.
		XinShouItemContainer.GetComponent<tk2dUIScrollableArea>().ContentLength = (XinShouCount - 3) * ItemHeight;
		TiaoZhanItemContainer.GetComponent<tk2dUIScrollableArea>().ContentLength = (TiaoZhanCount - 3) * ItemHeight;
		MeiriItemContainer.GetComponent<tk2dUIScrollableArea>().ContentLength = (MeiriCount - 3) * ItemHeight;

	}

	void InitXinShouData(int id)
	{
		// Each item is parented under the container's first child and stays at FirstPos until the
		// matching Sort*Data call lays the list out.
		ItemTemp = ((GameObject)Instantiate(AchieveItemObj)).transform;
		ItemTemp.parent = XinShouItemContainer.GetChild(0);
		ItemTemp.name = "XinShou"+ XinShouCount;
		ItemTemp.localPosition = FirstPos;

		AchieveItemTemp = ItemTemp.GetComponent<NewAchievementItem>();

		AchieveItemTemp.Init(id);
		// Subscribes the item to PlayerData.ChangeAchievementItem; RemoveAchieveItemCallBack
		// undoes this for every listed item.
		AchieveItemTemp.AddAchieveItemCallBack();
		XinShouAchieveItemList.Add(AchieveItemTemp);

		XinShouCount++;
	}

	/// <summary>
	/// Positions follow list order, so this runs after SortAchieveItem has reordered the list.
	/// </summary>
	void SortXinShouData()
	{
		for (int i = 0; i < XinShouAchieveItemList.Count; i++)
		{
			XinShouAchieveItemList[i].transform.localPosition = FirstPos - new Vector3(0,ItemHeight * i);
		}
	}

	void InitTiaoZhanData(int id)
	{
		ItemTemp = ((GameObject)Instantiate(AchieveItemObj)).transform;
		ItemTemp.parent = TiaoZhanItemContainer.GetChild(0);
		ItemTemp.name = "TiaoZhan"+ TiaoZhanCount;
		ItemTemp.localPosition = FirstPos;
		
		AchieveItemTemp = ItemTemp.GetComponent<NewAchievementItem>();
		
		AchieveItemTemp.Init(id);
		AchieveItemTemp.AddAchieveItemCallBack();
		TiaoZhanAchieveItemList.Add(AchieveItemTemp);
		
		TiaoZhanCount++;
	}

	void SortTiaoZhanData()
	{
		for (int i = 0; i < TiaoZhanAchieveItemList.Count; i++)
		{
			TiaoZhanAchieveItemList[i].transform.localPosition = FirstPos - new Vector3(0,ItemHeight * i);
		}
	}

	void InitMeiriData(int id)
	{
		ItemTemp = ((GameObject)Instantiate(AchieveItemObj)).transform;
		ItemTemp.parent = MeiriItemContainer.GetChild(0);
		ItemTemp.name = "Meiri"+ MeiriCount;
		ItemTemp.localPosition = FirstPos;
		
		AchieveItemTemp = ItemTemp.GetComponent<NewAchievementItem>();
		
		AchieveItemTemp.Init(id);
		AchieveItemTemp.AddAchieveItemCallBack();
		MeiRiAchieveItemList.Add(AchieveItemTemp);
		
		MeiriCount++;
	}
	
	void SortMeiRiData()
	{
		for (int i = 0; i < MeiRiAchieveItemList.Count; i++)
		{
			MeiRiAchieveItemList[i].transform.localPosition = FirstPos - new Vector3(0,ItemHeight * i);
		}
	}

	/// <summary>
	/// Fills the bottom strip for one tab from a fixed achievement id (99, 100 or 101); progress
	/// and the claimed flag are read from PlayerData by that id's check type index. XinShou and
	/// TiaoZhan awards come from the data table, the MeiRi award from PlayerData.
	/// </summary>
	void InitBottomPartData(NewAchievementCheckType type)
	{
		CheckType = type;

        switch (CheckType)
        {
            case NewAchievementCheckType.XinShou:
                achieveId = 99;
			AwardType = NewAchievementData.Instance.GetAchievementAwardType(achieveId);
			AwardNum = int.Parse(NewAchievementData.Instance.GetAwardNum(achieveId));
                break;
            case NewAchievementCheckType.TiaoZhan:
                achieveId = 100;
			AwardType = NewAchievementData.Instance.GetAchievementAwardType(achieveId);
			AwardNum = int.Parse(NewAchievementData.Instance.GetAwardNum(achieveId));
                break;
            case NewAchievementCheckType.MeiRi:
                achieveId = 101;
			AwardType = PlayerData.Instance.GetMeiRiAllFinishAwardType();
			AwardNum = PlayerData.Instance.GetMeiRiAllFinishAwardNum();
                break;
        }

		checkTypeIndex = NewAchievementData.Instance.GetAchievementCheckTypeIndex(achieveId);
		targetNum = NewAchievementData.Instance.GetAchievementTargetNum(achieveId);
		stateNum = PlayerData.Instance.GetAllFinishState(checkTypeIndex);
		alreadyGet = PlayerData.Instance.GetAllFinishAlreadyGet(checkTypeIndex);
		// Any non-zero claimed flag hides the award icons and the button and shows the bar full.
		if(alreadyGet != 0)
		{
			SpentType.gameObject.SetActive(false);
			WeaponType.gameObject.SetActive(false);
			AlreadyGetText.SetActive(true);
			GetAwardBtn.SetActive(false);
			
			StateInfo.text = targetNum + "I" + targetNum;
			WaveProcessBar.Percent = 1f;
			ActorText.text = "  猴赛雷，真不敢相信你居然做到了！";
		}
		else
		{
			AlreadyGetText.SetActive(false);

			// Type 0 shows gold and 1 jewels; any other value is treated as a package id, whose
			// sprite comes from BaseData and whose step from IDTool.GetStep lights that many
			// stars.
			if(AwardType == 0)
			{
				SpentType.gameObject.SetActive(true);
				WeaponType.gameObject.SetActive(false);
				SpentType.SetSprite("golden");
				AwardNumText.text = "X" + AwardNum;
			}
			else if(AwardType == 1)
			{
				SpentType.gameObject.SetActive(true);
				WeaponType.gameObject.SetActive(false);
				SpentType.SetSprite("jewel");
				AwardNumText.text = "X" + AwardNum;
			}
			else
			{
				SpentType.gameObject.SetActive(false);
				WeaponType.gameObject.SetActive(true);
				WeaponType.SetSprite(BaseData.Instance.GetPackageSprite(AwardType));
				int step = IDTool.GetStep(AwardType);
				for (int i = 0; i < Stars.childCount; i++)
				{
					if(i < step)
						Stars.GetChild(i).gameObject.SetActive(true);
					else
						Stars.GetChild(i).gameObject.SetActive(false);
				}
				WeaponNumText.text = "X" + AwardNum;
			}
			
			// The button appears once progress reaches the target; e.g. 4 of 10 shows 4I10 and a
			// 0.4 bar.
			if(stateNum < targetNum)
			{
				GetAwardBtn.SetActive(false);
				
				StateInfo.text = stateNum + "I" + targetNum;
				WaveProcessBar.Percent = stateNum * 1f / targetNum;
				ActorText.text = "  达成上面成就就能得到这个奖励噢。";
			}
			else
			{
				GetAwardBtn.SetActive(true);
				
				StateInfo.text = targetNum + "I" + targetNum;
				WaveProcessBar.Percent = 1f;
				ActorText.text = "  猴赛雷，真不敢相信你居然做到了！";
			}
		}
		ActorText.GetComponent<TextLayer>().ApplyWordEffect();
	}

	/// <summary>
	/// Sorts descending by PercentSort, so nearly finished items come first and claimed items,
	/// which carry -1, sink to the end. List.Sort is not stable, so equal items may swap places
	/// between sorts.
	/// </summary>
	void SortAchieveItem(List<NewAchievementItem> list)
	{
		list.Sort(delegate(NewAchievementItem x, NewAchievementItem y) { 
			if (x.PercentSort > y.PercentSort) 
			{ 
				return -1;
			} 
			else if (x.PercentSort == y.PercentSort)
			{ 
				return 0;
			} 
			else 
			{ 
				return 1; 
			} 
		});
	}

	/// <summary>
	/// Re-sorts one list, re-lays its items and passes the current claimable count to UIControl, so
	/// UIControlScript must already be set.
	/// </summary>
	public void SortAchievementData(NewAchievementCheckType checkType)
	{
		switch (checkType)
		{
		case NewAchievementCheckType.XinShou:
			SortAchieveItem(XinShouAchieveItemList);
			SortXinShouData();
			break;
		case NewAchievementCheckType.TiaoZhan:
			SortAchieveItem(TiaoZhanAchieveItemList);
			SortTiaoZhanData();
			break;
		case NewAchievementCheckType.MeiRi:
			SortAchieveItem(MeiRiAchieveItemList);
			SortMeiRiData();
			break;
		}

		UIControlScript.ChangeAchieveNoteNum(CanGetAwardIds.Count);//添加小红点
	}

	void TitleOneOnClick()
	{
		AudioManger.Instance.ButtonClick();

		IsFirstBox = true;
		// Both tab colliders stay disabled during the slide; AnimEnd re-enables only the tab not
		// shown, so neither tab responds mid-animation and the active one can't be clicked again.
		TitleOneText.transform.parent.collider.enabled = false;
		TitleTwoText.transform.parent.collider.enabled = false;
		TitleLight.localPosition = new Vector3(-145,5);
		
		// Resetting to zero makes the outgoing tween always run from the centre to x = 1000; only
		// this outgoing tween carries AnimEnd, with the container GameObject as its parameter.
		TiaoZhanItemContainer.localPosition = Vector3.zero;
		HOTween.To(TiaoZhanItemContainer, 0.5f, new TweenParms().Prop ("localPosition", new Vector3(1000,0)).Ease(EaseType.EaseInOutBack).OnComplete(AnimEnd, TiaoZhanItemContainer.gameObject));

		if(IsXinShou)
		{
			XinShouItemContainer.gameObject.SetActive(true);
			XinShouItemContainer.localPosition = Vector3.zero;
			HOTween.From(XinShouItemContainer, 0.5f, new TweenParms().Prop ("localPosition", new Vector3(1000,0)).Ease(EaseType.EaseInOutBack));
		}
		else
		{
			MeiriItemContainer.gameObject.SetActive(true);
			MeiriItemContainer.localPosition = Vector3.zero;
			HOTween.From(MeiriItemContainer, 0.5f, new TweenParms().Prop ("localPosition", new Vector3(1000,0)).Ease(EaseType.EaseInOutBack));
		}
	}

	void TitleTwoOnClick()
	{
		AudioManger.Instance.ButtonClick();

		IsFirstBox = false;
		TitleOneText.transform.parent.collider.enabled = false;
		TitleTwoText.transform.parent.collider.enabled = false;
		TitleLight.localPosition = new Vector3(145,5);
		
		TiaoZhanItemContainer.gameObject.SetActive(true);
		TiaoZhanItemContainer.localPosition = Vector3.zero;
		HOTween.From(TiaoZhanItemContainer, 0.5f, new TweenParms().Prop ("localPosition", new Vector3(1000,0)).Ease(EaseType.EaseInOutBack));

		if(IsXinShou)
		{
			XinShouItemContainer.localPosition = Vector3.zero;
			HOTween.To(XinShouItemContainer, 0.5f, new TweenParms().Prop ("localPosition", new Vector3(1000,0)).Ease(EaseType.EaseInOutBack).OnComplete(AnimEnd, XinShouItemContainer.gameObject));
		}
		else
		{
			MeiriItemContainer.localPosition = Vector3.zero;
			HOTween.To(MeiriItemContainer, 0.5f, new TweenParms().Prop ("localPosition", new Vector3(1000,0)).Ease(EaseType.EaseInOutBack).OnComplete(AnimEnd, MeiriItemContainer.gameObject));
		}
	}

	void AnimEnd(TweenEvent e)
	{
		// parms[0] is the container passed to OnComplete; it is hidden and its scroll value reset
		// so it reopens at the top.
		GameObject gameObject = (GameObject)(e.parms[0]);
		gameObject.SetActive(false);
		gameObject.GetComponent<tk2dUIScrollableArea>().Value = 0;

		// The bottom strip switches to the newly shown tab only when the slide has finished.
		if(IsFirstBox)
		{
			TitleOneText.transform.parent.collider.enabled = false;
			TitleTwoText.transform.parent.collider.enabled = true;
			if(IsXinShou)
			{
				InitBottomPartData(NewAchievementCheckType.XinShou);
			}
			else
			{
				InitBottomPartData(NewAchievementCheckType.MeiRi);
			}
		}
		else
		{
			TitleOneText.transform.parent.collider.enabled = true;
			TitleTwoText.transform.parent.collider.enabled = false;
			InitBottomPartData(NewAchievementCheckType.TiaoZhan);
		}
	}

	/// <summary>
	/// Grants the bottom award of the current CheckType: gold, jewels, or AwardNum copies of a
	/// package followed by a package view refresh; then marks it claimed in PlayerData.
	/// </summary>
	void GetBottomAwardOnClick()
	{
		if(AwardType == 0)
		{
			PlayerData.Instance.AddGoldenByGame(AwardNum);
		}
		else if(AwardType == 1)
		{
			PlayerData.Instance.AddJewelByGame(AwardNum);
		}
		else
		{
			for (int i = 0; i < AwardNum; i++)
			{
				PlayerData.Instance.AddPackageObj(AwardType);
			}
			UIControlScript.PackageBox.GetComponent<PackageDataManage>().ReFreshPackage();
		}

		PlayerData.Instance.SetAllFinishAlreadyGet(checkTypeIndex, achieveId);

		// Claiming on the first tab in XinShou mode sets the player's achievement state with MeiRi
		// and rebuilds the panel, which re-reads GetIsXinShouState; other claims only redraw the
		// bottom strip.
		if(IsFirstBox && IsXinShou)
		{
			PlayerData.Instance.SetNewAchieveState("MeiRi");
			InitAchievementData(UIControlScript);
		}
		else
		{
			InitBottomPartData(CheckType);
		}
	}

	void OnEnable()
	{
		// The handler is added on enable and removed on disable, so bottom-strip refreshes happen
		// only while the panel is active.
		PlayerData.ChangeAchievement += ChangeAchievement;

		// Lists are re-sorted on each enable since progress may have changed while hidden; empty
		// lists, as before InitAchievementData, are skipped.
		if(XinShouAchieveItemList.Count != 0)
			SortAchievementData(NewAchievementCheckType.XinShou);
		if(MeiRiAchieveItemList.Count != 0)
			SortAchievementData(NewAchievementCheckType.MeiRi);
		if(TiaoZhanAchieveItemList.Count != 0)
			SortAchievementData(NewAchievementCheckType.TiaoZhan);
	}

	void OnDisable()
	{
		PlayerData.ChangeAchievement -= ChangeAchievement;
	}
	
	void ChangeAchievement(int checkTypeIndexTemp)
	{
		// The index is cast to the enum and compared with the shown tab, so only an update for the
		// visible bottom award redraws it.
		if((NewAchievementCheckType)checkTypeIndexTemp == CheckType)
			InitBottomPartData(CheckType);
	}


	/// <summary>
	/// Items subscribe once at creation, not on enable, so they stay on the static
	/// PlayerData.ChangeAchievementItem event until this runs.
	/// </summary>
	public void RemoveAchieveItemCallBack()
	{
		for (int i = 0; i < XinShouAchieveItemList.Count; i++)
		{
			XinShouAchieveItemList[i].RemoveAchieveItemCallBack();
		}
		for (int i = 0; i < MeiRiAchieveItemList.Count; i++)
		{
			MeiRiAchieveItemList[i].RemoveAchieveItemCallBack();
		}
		for (int i = 0; i < TiaoZhanAchieveItemList.Count; i++)
		{
			TiaoZhanAchieveItemList[i].RemoveAchieveItemCallBack();
		}
	}
}
