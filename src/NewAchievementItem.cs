/*
 * One row of the achievement list: Init asks NewAchievementCheckManage for the current count, the
 * claimed flag and the id to show, and SetInfo redraws name, stars, award icon, progress bar and
 * button from the data table. A reached, unclaimed target adds the id to
 * NewAchievementDataManage.CanGetAwardIds. GetAwardOnClick records the claim, grants the award and
 * calls Init again; PlayerData.ChangeAchievementItem and re-enabling also trigger a redraw.
 */
using UnityEngine;
using System.Collections.Generic;


public class NewAchievementItem : MonoBehaviour 
{
	public EasyFontTextMesh AchieveName;
	public EasyFontTextMesh AchieveDesc;
	public Transform Stars;
	public tk2dSprite AwardType;
	public tk2dTextMesh AwardNum;
	public tk2dTextMesh StateText;
	public TaskProgressBar ProgressBar;

	public GameObject AlreadyGetText;
	public GameObject GetAwardBtn;

	public ParticleSystem GetParticle;

	int AchieveId;
	int CheckTypeIndex;
	int Level;
	int CurNum;
	int TargetNum;
	int AchieveAwardType;
	int AchieveAwardNum;
	float Percent;

	[HideInInspector]
	public float PercentSort;
	bool AlreadyGet;
	
	NewAchievementCheckType	CheckType;
		
	public void Init(int id)
	{
		AchieveId = id;
		
		CheckType = (NewAchievementCheckType)NewAchievementData.Instance.GetAchievementCheckType(AchieveId);
        int NewId = AchieveId;
        bool alreadyGet = false;
        // The check manager may return a different id in NewId, and SetInfo reloads every field
        // from that id.
        CurNum = NewAchievementCheckManage.Instance.GetAchieveState(CheckType, AchieveId, out alreadyGet, out NewId);
        AlreadyGet = alreadyGet;

        SetInfo(NewId);
	}

    void SetInfo(int id)
    {
        AchieveId = id;

        CheckType = (NewAchievementCheckType)NewAchievementData.Instance.GetAchievementCheckType(AchieveId);
        CheckTypeIndex = NewAchievementData.Instance.GetAchievementCheckTypeIndex(AchieveId);
        Level = NewAchievementData.Instance.GetAchievementLevel(AchieveId);
        TargetNum = NewAchievementData.Instance.GetAchievementTargetNum(AchieveId);
        AchieveAwardType = NewAchievementData.Instance.GetAchievementAwardType(AchieveId);
        AchieveAwardNum = int.Parse(NewAchievementData.Instance.GetAwardNum(AchieveId));

        AchieveName.Text = NewAchievementData.Instance.GetAchievementName(AchieveId);
        AchieveDesc.Text = NewAchievementData.Instance.GetAchievementDescription(AchieveId);

        // A claimed row shows Level stars; an unclaimed MeiRi row shows none and any other
        // unclaimed row Level - 1, e.g. Level 3 shows two stars until claimed.
        int level = Level;
        if (AlreadyGet)
        {
            AlreadyGetText.SetActive(true);
            GetAwardBtn.SetActive(false);
            AwardType.gameObject.SetActive(false);
        }
        else
        {
            if (CheckType == NewAchievementCheckType.MeiRi)
            {
                level = 0;
            }
            else
            {
                level = Level - 1;
            }
            AlreadyGetText.SetActive(false);
            AwardType.gameObject.SetActive(true);
            if (CurNum >= TargetNum)
            {
                GetAwardBtn.SetActive(true);
                NewAchievementDataManage.CanGetAwardIds.Add(AchieveId);
            }
            else
            {
                GetAwardBtn.SetActive(false);
            }
        }

        for (int i = 0; i < Stars.childCount; i++)
        {
            if (i < level)
                Stars.GetChild(i).gameObject.SetActive(true);
            else
                Stars.GetChild(i).gameObject.SetActive(false);
        }
        // Types 0 to 3 pick an icon, type 3 at a smaller scale; other values keep the previous
        // sprite.
        if (AchieveAwardType == 0)
        {
            AwardType.SetSprite("golden");
            AwardType.scale = new Vector3(0.8f, 0.8f, 1);
        }
        else if (AchieveAwardType == 1)
        {
            AwardType.SetSprite("jewel");
            AwardType.scale = new Vector3(0.8f, 0.8f, 1);
        }
        else if (AchieveAwardType == 2)
        {
            AwardType.SetSprite("energy");
            AwardType.scale = new Vector3(0.8f, 0.8f, 1);
        }
        else if (AchieveAwardType == 3)
        {
            AwardType.SetSprite("JewelLotteryIcon");
            AwardType.scale = new Vector3(0.25f, 0.25f, 1);
        }
        AwardNum.text = "X" + AchieveAwardNum.ToString();

        StateText.text = CurNum + "I" + TargetNum;

        Percent = CurNum * 1f / TargetNum;
        // The bar is animated only when the row is visible in the hierarchy; otherwise the value
        // is set at once.
        if (gameObject.activeInHierarchy)
        {
            ProgressBar.SetPercentWithEffect(Percent);
        }
        else
        {
            ProgressBar.SetPercent(Percent);
        }

        if (AlreadyGet)
        {
            PercentSort = -1f;
        }
        else
        {
            PercentSort = Percent;
        }
    }
		
	public void GetAwardOnClick()
	{
		AudioManger.Instance.ButtonClick();

		// The id leaves the claimable set before Init runs at the end, which re-adds it only if
		// the refreshed row is still claimable.
		NewAchievementDataManage.CanGetAwardIds.Remove(AchieveId);

		CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Achievement_Get, new string[]{"AchievementID", AchieveId.ToString()});

		//播放获取特效
		PlayParticle();

		// Records the claim per check type and advances the matching all-finish counter; a level 3
		// MeiRi row also advances Meiri3StarCount.
		switch (CheckType)
		{
		case NewAchievementCheckType.XinShou:
			PlayerData.Instance.AddXinShouAlreadyGet(AchieveId);
			NewAchievementCheckManage.Instance.Check(NewAchievementType.FinishAllXinShouAchieve, 1);
			break;
		case NewAchievementCheckType.TiaoZhan:
			PlayerData.Instance.AddTiaoZhanAlreadyGet(AchieveId);
			NewAchievementCheckManage.Instance.Check(NewAchievementType.FinishAllTiaoZhanAchieve, 1);
			break;
		case NewAchievementCheckType.MeiRi:
			PlayerData.Instance.AddMeiRiAlreadyGet(AchieveId);
			if(Level == 3)
			{
				NewAchievementCheckManage.Instance.Check(NewAchievementType.Meiri3StarCount, 1);
			}
			NewAchievementCheckManage.Instance.Check(NewAchievementType.FinishAllMeiRiAchieve, 1);
			break;
		}

		if(AchieveAwardType == 0)
         {
             PlayerData.Instance.AddGoldenByGame(AchieveAwardNum);
         }
         else if(AchieveAwardType == 1)
         {
             PlayerData.Instance.AddJewelByGame(AchieveAwardNum);
         }
		else if(AchieveAwardType == 2)
		{
			PlayerData.Instance.AddEnergy(AchieveAwardNum);
		}
		else if(AchieveAwardType == 3)
		{
			PlayerData.Instance.AddFreeJLotteryCount(AchieveAwardNum);
			// Free lottery awards also make the UIControl clock re-check lottery state.
			UIControl uicontrol = GameObject.FindObjectOfType<UIControl>();
			uicontrol.Clock.CheckLotteryState();
		}

		Init(AchieveId);
	}

	void PlayParticle()
	{
		GetParticle.gameObject.SetActive(true);
		GetParticle.Play();
		// PlayEnd is invoked by name after 1.3 seconds to hide the particle object again.
		Invoke("PlayEnd", 1.3f);
	}

	void PlayEnd()
	{
		GetParticle.gameObject.SetActive(false);
	}

	/// <summary>
	/// Other check types are ignored; XinShou and TiaoZhan rows also need a matching index, while
	/// MeiRi rows refresh on any MeiRi change. AchieveId 0 means Init has not run yet.
	/// </summary>
	void ChangeAchieveItem(NewAchievementCheckType checkType, int index)
	{
		if(checkType != CheckType)
		{
			return;
		}

		switch (checkType)
		{
		case NewAchievementCheckType.XinShou:
			if(CheckTypeIndex != index)
			{
				return;
			}
			break;
		case NewAchievementCheckType.TiaoZhan:
			if(CheckTypeIndex != index)
			{
				return;
			}
			break;
		}
		if(AchieveId != 0)
		{
			Init(AchieveId);
		}
	}

	void OnEnable()
	{
		// Redraws on every re-enable once an id is set, so progress reached while hidden is shown.
		if(AchieveId != 0)
		{
			Init(AchieveId);
		}
	}
	
	public void AddAchieveItemCallBack()
	{
		PlayerData.ChangeAchievementItem += ChangeAchieveItem;
	}
	
	public void RemoveAchieveItemCallBack()
	{
		PlayerData.ChangeAchievementItem -= ChangeAchieveItem;
	}
}
