/*
 * Builds and animates the victory screen. InitData scores up to three stars, grants gifts, adds
 * gold, reports achievement data, saves stars and level progress, and then starts ShowEffect. Gold
 * and achievements both read starNum, so SetStarList must run first. ShowEffect staggers the
 * progress bars, stars, tip sprite, gold counter and gift items, then shows the bottom buttons
 * through ScoreData.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
public class WinDataManage : MonoBehaviour {
	ScoreDataManage ScoreData;
	public tk2dSprite TipSprite;

	public GameObject GoldenNum;
	 public tk2dSlicedSprite GoldenBg;
	/// <summary>
	/// Value the gold counter text counts up from. HOTween animates this public field toward
	/// goldenNum.
	/// </summary>
	[HideInInspector]public int origGoldenNum;
	/// <summary>
	/// Indexed by starNum, so 0 and 1 stars both show result_pass, 2 shows result_good and 3 shows
	/// result_perfect.
	/// </summary>
	string[] TipWinName = new string[]{ "result_pass",
	                                    "result_pass",
	                                    "result_good",
	                                     "result_perfect"}; 

	public ParticleSystem WinPS;
	public Transform StarsLight;
	public Transform GiftList;
	public Transform ContentList;

	int goldenNum;
	int starNum;
	int giftNum;
	int CurLevel = 1;

	/// <summary>
	/// Slots 0 to 2 hold the three star conditions: main base health, kill rate and base count.
	/// </summary>
	StarItem[] StarItemArr = new StarItem[3];
	StarNode[] NodeDataArr = new StarNode[3];
	/// <summary>
	/// flag marks whether the condition earned a star, and percent drives its progress bar.
	/// description is shown only for the third slot.
	/// </summary>
	struct StarNode{
		public bool flag;
		public float percent;
		public string description;
	}
	public void InitData(ScoreDataManage scoreData)
	{
		ScoreData = scoreData;
		CurLevel = GameControl.Instance.GetCurLevel();
		AudioManger.Instance.Play("Win");
		SetStarList();
		// SetGiftList must run before SetGoldenNum. It grants first-clear gifts only on a zero win
		// count, and SetGoldenNum then adds to that count.
		SetGiftList();
		SetGoldenNum();
		CheckAchievement();
		PlayerData.Instance.SetGameLevelStarByLevel(CurLevel,starNum,PlayerData.Instance.GameModel);
		// Level progress advances only when the won level equals the stored game level, so
		// replaying an earlier level leaves it unchanged.
		if(PlayerData.Instance.GetGameLevel()==CurLevel){
			PlayerData.Instance.SetGameLevel(CurLevel+1);
		}
		StartCoroutine(ShowEffect());
	}
	void CheckAchievement()
	{
		Hashtable datas = new Hashtable();
		// Three stars report First3StarGameLevel and zero stars report Star0CrossGameLevel. One or
		// two stars report neither.
		if(starNum==3){
			datas.Add(NewAchievementType.First3StarGameLevel,starNum);
		}else if(starNum == 0){
			datas.Add(NewAchievementType.Star0CrossGameLevel,1);
		}
	
		datas.Add(NewAchievementType.GetGameLevelStar,starNum);
		datas.Add(NewAchievementType.CrossGameLevel,1);

		if(PlayerData.Instance.GameModel == PlayerData.PlayGameModel.Difficult){
			datas.Add(NewAchievementType.Cross10DiffGameLevel,GameControl.Instance.GetCurLevel());
			datas.Add(NewAchievementType.CrossDiffGameLevelCount,1);
		}else if(PlayerData.Instance.GameModel == PlayerData.PlayGameModel.Normal&&
		         PlayerData.Instance.GetGameLevel()==GameControl.Instance.GetCurLevel()){
			 datas.Add(NewAchievementType.Cross10NormalGameLevel,GameControl.Instance.GetCurLevel());
		}
		// Creat6Base is reported only when exactly six base positions were created.
		if(GameControl.Instance.BasePosCreatCount==6){
			   datas.Add(NewAchievementType.Creat6Base,GameControl.Instance.BasePosCreatCount);
		}
		datas.Add(NewAchievementType.AllKillCount,GameControl.Instance.GetExplosionTimes());
		datas.Add(NewAchievementType.KillEnemyCount,GameControl.Instance.KillEnemyCount);
		datas.Add(NewAchievementType.KillBomberEnemyCount,GameControl.Instance.KillBomberEnemyCount);
		datas.Add(NewAchievementType.KillBossEnemyCount,GameControl.Instance.KillBossEnemyCount);
		datas.Add(NewAchievementType.KillSelfExplosionEnemyCount,GameControl.Instance.KillSelfExplosionEnemyCount);
		datas.Add(NewAchievementType.KillTransportEnemyCount,GameControl.Instance.KillTransportEnemyCount);
		datas.Add(NewAchievementType.RebornCount,GameControl.Instance.GetRebornTimes());
		NewAchievementCheckManage.Instance.Check(datas);


	}
	int AddSkillAttribute(int golden)
	{
		int[] tempData =  PlayerData.Instance.GetSkillState();
		// Entry 9 of the skill state is the skill whose attribute adds a percentage to gold. At
		// level 0 the gold is returned unchanged.
		int level = IDTool.GetCurLevel(tempData[9]);
		if(level==0)
			return golden;
		float goldPercent = SkillData.Instance.GetAttriValue(tempData[9]);
		// Example: 200 gold with an attribute of 15 gives (int)(200*1.15) = 230.
		golden = (int)(golden*(1+goldPercent/100));
		return golden;
	}
	void SetGoldenNum()
	{
		goldenNum = GameControl.Instance.GetGameGoldenNum();
		int awardNum = ScoreAwardData.Instance.GetAwardGolden(starNum, CurLevel);
		// The value returned for this level and mode sets the award factor, and it also advances
		// the stored win count.
		int continueValue = PlayerData.Instance.AddGameLevelPlayWinTimesByLevel(CurLevel,PlayerData.Instance.GameModel);
		// Example: an award of 100 becomes 100, 75, 50 or 25 for values 1 to 4. Any other value,
		// including 0, gives 20.
		if(continueValue == 1){
			awardNum = awardNum;
		}else if(continueValue == 2){
			awardNum = (int)(awardNum*0.75f);
		}else if(continueValue == 3){
			awardNum = (int)(awardNum*0.5f);
		}else if(continueValue ==4){
			awardNum = (int)(awardNum*0.25f);
		}else{
			awardNum = (int)(awardNum*0.2f);//5~
		}
		goldenNum += awardNum;
		// The skill bonus applies to the whole sum of in-game gold plus the award.
		goldenNum = AddSkillAttribute(goldenNum);
		PlayerData.Instance.AddGoldenByGame(goldenNum);
	
	}
	
	void SetStarList()
	{
		starNum = 0;
		int baseCount = ScoreAwardData.Instance.GetBaseCount(CurLevel);
		float killWeight = ScoreAwardData.Instance.GetKillRate(CurLevel);
		float baseBlood = ScoreAwardData.Instance.GetMainBaseBloodRate(CurLevel);

		float killRate = GameControl.Instance.GetKillRate();
		float mainBloodRate = GameControl.Instance.GetMainBaseBloodRate();
		// Expects children named "0", "1" and so on under ContentList, one per slot of
		// StarItemArr.
		for(int i=0;i<ContentList.childCount;i++){
			StarItemArr[i] = ContentList.FindChild(i.ToString()).GetComponent<StarItem>();
		}
		StarItemArr[0].SetContent(TutorialDiaData.Instance.GetWorld(2301).Replace("N",Mathf.RoundToInt(100*baseBlood).ToString()));
		StarItemArr[1].SetContent(TutorialDiaData.Instance.GetWorld(2302).Replace("N",Mathf.RoundToInt(100*killWeight).ToString()));
		// Only levels after 5, or any level in Difficult mode, are actually scored. In Normal
		// mode, levels 1 to 5 always give three full stars.
		if(CurLevel>5||PlayerData.Instance.GameModel==PlayerData.PlayGameModel.Difficult){
			NodeDataArr[0].percent = mainBloodRate;
			if(mainBloodRate>=baseBlood){
				starNum ++;
				NodeDataArr[0].flag = true;
			}else{
				NodeDataArr[0].flag = false;
			}
			NodeDataArr[1].percent = killRate;
			if(killRate>=killWeight){
				starNum ++;
				NodeDataArr[1].flag = true;
			}else{
				NodeDataArr[1].flag = false;
			}
			StarItemArr[2].SetContent(TutorialDiaData.Instance.GetWorld(2304).Replace("N",baseCount.ToString()));
			// The base star needs at least baseCount bases built and none destroyed. Example:
			// baseCount 4 with 2 built gives percent 0.5 and no star.
			if(GameControl.Instance.BaseCreatCount>=baseCount){
				if(GameControl.Instance.BaseDestoryCount==0){
					starNum ++;
					NodeDataArr[2].percent = 1;
					NodeDataArr[2].flag = true;
					NodeDataArr[2].description = GameControl.Instance.BaseCreatCount+"个";
				}else{
					NodeDataArr[2].percent = 0;
					NodeDataArr[2].flag = false;
					NodeDataArr[2].description ="被摧毁";
				}
			}else{
				// Multiplying by 1.0f makes this a float division, so 2 of 4 gives 0.5 rather than
				// 0.
				NodeDataArr[2].percent = 1.0f*GameControl.Instance.BaseCreatCount/baseCount;
				NodeDataArr[2].flag = false;
				NodeDataArr[2].description = GameControl.Instance.BaseCreatCount+"个";
			}
		}else{
			starNum = 3;
			NodeDataArr[0].percent = 1f;
			NodeDataArr[0].flag = true;
			
			NodeDataArr[1].percent = 1f;
			NodeDataArr[1].flag = true;
			StarItemArr[2].SetContent(TutorialDiaData.Instance.GetWorld(2303).Replace("N",baseCount.ToString()));
			NodeDataArr[2].percent = 1;
			NodeDataArr[2].flag = true;
			NodeDataArr[2].description = GameControl.Instance.BaseCreatCount+"个";
		}
	}

	IEnumerator ShowParticleEffect(int index)
	{

		// Each slot's particle plays 1.2 seconds after its progress effect starts, and only if its
		// star was earned.
		yield return new WaitForSeconds(1.2f);
		if(NodeDataArr[index].flag){
			StarItemArr[index].ShowParticleEffect();
		}

	}
	IEnumerator ShowEffect()
	{
		yield return new WaitForSeconds(0.5f);
		ShowWinParticle();
		// Slots 0 and 1 show a percentage and slot 2 shows its description. Each slot starts 0.3
		// seconds after the previous one.
		for(int i=0;i<3;i++){

			StarItemArr[i].SetProgressWithEffect(NodeDataArr[i].percent);
			if(i<2){
				StarItemArr[i].SetPercentWithEffect(NodeDataArr[i].percent);
			}else{
				StarItemArr[i].SetDescription(NodeDataArr[i].description);
			}
			StartCoroutine(ShowParticleEffect(i));
			yield return new WaitForSeconds(0.3f);
		}
		yield return new WaitForSeconds(1.5f);
		// Star lights appear only for earned slots, but the 0.5 second wait runs for every slot so
		// the timing stays fixed.
		for(int i=0;i<3;i++){
			if(NodeDataArr[i].flag){
				ShowStarEffectByIndex(i);
			}
			yield return new WaitForSeconds(0.5f);
		}
		ShowTipEffect();
		yield return new WaitForSeconds(0.5f);
		ShowGoldenNumEffect();
		yield return new WaitForSeconds(0.5f);
		// giftNum comes from SetGiftList, so these are the same items positioned and granted
		// there.
		for(int i=0;i<giftNum;i++)
		{
			ShowGiftEffect(i);
			yield return new WaitForSeconds(0.3f);
		}



		ScoreData.ShowBottomBtn(true);
	}
	void SetGiftList()
	{

		List<int> giftList = null;

		// First-clear gifts from LevelData apply only when this level has no wins yet in the
		// current mode. Otherwise, or if parsing returns null, the gift pool supplies the list.
		if(PlayerData.Instance.GetGameLevelPlayWinTimesByLevel(CurLevel,PlayerData.Instance.GameModel)==0)
		{
			int[] tempData = ConvertTool.StringToAnyTypeArray<int>( LevelData.Instance.GetFirstGiftType(CurLevel),'|');
			if(tempData!=null){
				giftList = new List<int>();
				for(int i=0;i<tempData.Length;i++)
				{
					giftList.Add(tempData[i]);
				}
			}
		}
		if(giftList==null)
			giftList = GiftPoolManage.Instance.GetGiftListByLevel(CurLevel);
		giftNum = giftList.Count;
		float xPos = 0;
		float deltaWidth = 148;
		// Centres up to four items. For example, 3 gifts start at -180 with 180 spacing, giving
		// -180, 0 and 180. Other counts keep xPos 0 and spacing 148.
		switch(giftNum){
		case 4:
			xPos = -222;
			deltaWidth = 148;
			break;
		case 3:
			xPos =-180;
			deltaWidth = 180;
			break;
		case 2:
			xPos =-100;
			deltaWidth = 200;
			break;
		case 1:
			xPos = 0;
			deltaWidth = 0;
			break;
		}
		for(int i=0;i<giftNum;i++){
			Transform child = GiftList.FindChild("GiftItem"+i);
			child.localPosition = new Vector3(xPos + i*deltaWidth,child.localPosition.y,0);
			GiftItemData itemData = child.GetComponent<GiftItemData>();
			// A debris id is granted as one wreckage piece, with its star taken from the base id
			// it maps to. Any other id is granted as a package.
			if(IDTool.IsDebris(giftList[i])){
				itemData.SetGiftSprite(WreckageData.Instance.GetWreckageSprite(giftList[i]));
				itemData.SetStar(IDTool.GetStep(WreckageData.Instance.GetBaseId(giftList[i])));
				PlayerData.Instance.AddWreckageObj(giftList[i],1);
			}else{
				itemData.SetGiftSprite(BaseData.Instance.GetPackageSprite(giftList[i]));
				itemData.SetStar(IDTool.GetStep(giftList[i]));
				
				PlayerData.Instance.AddPackageObj(giftList[i]);
			}

		}
	
	}

	void ShowGiftEffect(int index)
	{
		Transform item = GiftList.FindChild("GiftItem"+index);
		item.gameObject.SetActive(true);
		// HOTween.From starts the item at double scale and x 1000, then moves it back to its
		// laid-out position.
		Vector3 endLocalPos = new Vector3(1000,item.localPosition.y,0);
		HOTween.From(item,  0.5f, new TweenParms().Prop("localScale", new Vector3(2f,2f,1f))
		              .Prop("localPosition", endLocalPos).Ease(EaseType.EaseInOutBack));
	}
	void ShowTipEffect()
	{
		TipSprite.SetSprite(TipWinName[starNum]);
		TipSprite.gameObject.SetActive(true);
		HOTween.From(TipSprite.transform,  0.5f, new TweenParms().Prop("localScale", new Vector3(2f,2f,1f))
		             .Prop("localPosition", TipSprite.transform.localPosition+new Vector3(100,100,0)).Ease(EaseType.EaseInBack));
	}
	void ShowGoldenNumEffect()
	{
		// The background starts at borderLeft times borderRight wide and grows to 220, after which
		// the number appears.
		GoldenBg.dimensions = new Vector2(GoldenBg.borderLeft*GoldenBg.borderRight,GoldenBg.dimensions.y);
		HOTween.To(GoldenBg,0.3f,new TweenParms().Prop("dimensions",new Vector2(220,GoldenBg.dimensions.y)).OnComplete(SetGoldenNumCallBack));
	}
	void SetGoldenNumCallBack()
	{

		GoldenNum.SetActive(true);
		// The counter animates only when the values differ. ChangeGoldenTextAnimation rewrites the
		// text on each tween update.
		if(origGoldenNum!=goldenNum){
			HOTween.To(this, 1f, new TweenParms().Prop("origGoldenNum",goldenNum)
			           .OnUpdate(ChangeGoldenTextAnimation));
		}
	}
	void ChangeGoldenTextAnimation()
	{
		GoldenNum.GetComponent<TextMesh>().text = origGoldenNum.ToString();
		GoldenNum.GetComponent<TextLayer>().ApplyWordEffect();
	}
	public void ShowWinParticle()
	{
		WinPS.Play();
	}
	void ShowStarEffectByIndex(int index)
	{
		Transform tempItem = StarsLight.FindChild(index.ToString());
		tempItem.gameObject.SetActive(true);
		// The light tweens from the star item's LightStar position, converted into StarsLight's
		// local space, back to its own position.
		Vector3 posItem = StarsLight.InverseTransformPoint(StarItemArr[index].LightStar.transform.position);
		HOTween.From(tempItem,  0.5f, new TweenParms().Prop("localScale", new Vector3(2f,2f,1f))
		             .Prop("localPosition", posItem).Ease(EaseType.EaseInBack).OnComplete(ShowStarEffectCallBack,new object[]{index}));
	}
	void ShowStarEffectCallBack(TweenEvent e)
	{
		// The index passed through OnComplete selects the matching light, and the particle system
		// on its first child plays.
		StarsLight.FindChild(e.parms[0].ToString()).GetChild(0).GetComponent<ParticleSystem>().Play();
	}
}
