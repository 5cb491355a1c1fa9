using System.Linq;
using UnityEngine;
using Xunit;

// Mended slips that no other job test reaches: the main base's heal skill after a revive, the
// guided build's free spot, the transport enemy (its landing tilt, its kill and its pool), the
// upgrade lesson's flag, the skill box's rows past 9, the revive's shop handler, the gold shop's
// event keys, a mail without an award, the local mode's input, an own tank's shot on an enemy, the
// fallen main base's miners, the claimed achievement's event and a first hard win's level.
public class SlipTests
{
	// A main base with the repair skill (slot 6, 5 HP every 5 s) set up at the start and again by a
	// revive heals one step per 5 s, not one per set-up.
	[Fact]
	public void ARevivedMainBaseHealsAtTheSkillsRate()
	{
		Host.Fight(11, before: ui =>
		{
			int[] skills = PlayerData.Instance.GetSkillState();
			skills[6] = 701;
			PlayerData.Instance.SetSkillState(skills);
		});
		FightField.StartFight();
		GameControl.Instance.Reborn();
		EngineHost.RunFrames(1);

		WeaponDamageCal cal = FightScene.MainBase.DamageCal;
		cal.CalculateHp(300, 211101, FightScene.MainBase.transform);
		float hurt = cal.Hp;
		EngineHost.RunSeconds(5);

		Assert.True(hurt < cal.Maxhp - 20);
		Assert.Equal(hurt + 5, cal.Hp);
		Assert.Empty(Debug.Errors);
	}

	// Level 3's guided build asks for spot 1; a base already stands there, so the tip shows and
	// points at the first free spot (2) and leaves the built-over spot hidden.
	[Fact]
	public void TheGuidedBuildShowsTheFreeSpotItChose()
	{
		FightField.LeaveOutLessons(Host.Fight(3));
		FightField.StartFight();
		Transform spots = FightScene.Builds.Positions.transform;
		spots.GetChild(0).GetComponent<tk2dUIItem>().HostPress();
		EngineHost.RunSeconds(0.6f);
		FightScene.Builds.BaseChooseList.GetChild(0).FindChild("BaseItem").GetComponent<tk2dUIItem>().HostPress();
		EngineHost.RunSeconds(0.2f);
		Assert.False(spots.GetChild(0).gameObject.activeSelf);

		TutorialPrefab tip = (TutorialPrefab)Object.Instantiate(Tip());
		tip.gameObject.AddComponent<BuildTips>().StartTips(1, 3, null);
		EngineHost.RunSeconds(1.6f);

		Assert.False(spots.GetChild(0).gameObject.activeSelf);
		Assert.True(spots.GetChild(1).gameObject.activeSelf);
		Assert.Equal(spots.GetChild(1).position, tip.ClickBox.transform.position);
		Assert.Empty(Debug.Errors);
	}

	// A transport (class key 71) lands at the nearest middle point tilted 20 degrees, drops its
	// formation; shot down it counts as a transport kill, explodes and goes back to its pool.
	[Fact]
	public void ATransportLandsTiltedAndShotDownIsCountedAndPooled()
	{
		Host.Fight(11, door: true);
		EnemyWeapon transport = FightField.Enemy(217101, new Vector3(0, 600, 0));
		transport.Move.MoveToFormatGuidPoint();
		// It lands, then drops its formation (formation 1: one car).
		for (int frame = 0; frame < 1000 && FightField.Enemies().Count < 2; frame++)
			EngineHost.RunFrames(1);

		Assert.Single(FightField.Enemies(), e => e.Id == 211101);
		Assert.True(Quaternion.Angle(transport.transform.rotation, Quaternion.Euler(0, 0, 20)) < 0.5f);

		FightField.Hit(transport, transport.DamageCal.Hp);
		Assert.Equal(1, GameControl.Instance.KillTransportEnemyCount);
		Assert.False(transport.gameObject.activeSelf);
		Assert.Same(FightScene.WeaponPool.transform, transport.transform.parent);
		Assert.NotNull(GameObject.Find("BossExplosion(Clone)001"));
		Assert.Empty(Debug.Errors);
	}

	// The upgrade lesson (on its tutorial prefab in the fight) runs once: it clears its own flag and
	// leaves the speed-up lesson due.
	[Fact]
	public void TheUpgradeLessonClearsItsOwnFlag()
	{
		Host.Start();
		Host.Player();
		TutorialPrefab prefab = Tip();
		prefab.gameObject.AddComponent<UpgradeTips>();
		Object.Instantiate(prefab);
		EngineHost.RunFrames(1);

		Assert.False(PlayerData.Instance.GetNeedUpgradeTutorial());
		Assert.True(PlayerData.Instance.GetNeedSpeedupTutorial());
		Assert.Empty(Debug.Errors);
	}

	// A locked row past 9 (row 10, skill 11 at its step top) read as row 0 left row 0's tip up.
	[Fact]
	public void ALockedRowPastNineHidesTheOtherRowsTip()
	{
		SkillDataManage skills = LobbyMenuTests.SkillBox(new[] { 105, 200, 300, 400, 500, 600, 700, 800, 900, 1000, 1105, 1200 });
		SkillItem first = LobbyMenuTests.Row(skills, 0).GetComponent<SkillItem>();
		SkillItem tenth = LobbyMenuTests.Row(skills, 10).GetComponent<SkillItem>();

		first.transform.FindChild("SkillUpgradeBtn").GetComponent<tk2dUIItem>().HostPress();
		EngineHost.RunSeconds(0.6f);
		tenth.transform.FindChild("SkillUpgradeBtn").GetComponent<tk2dUIItem>().HostPress();
		EngineHost.RunSeconds(0.6f);

		Assert.False(first.UpgradeTip.gameObject.activeSelf);
		Assert.True(tenth.UpgradeTip.gameObject.activeSelf);
		Assert.Empty(Debug.Errors);
	}

	// A revive paid by a shop top-up leaves no revive box on the shop's close: a later nuke short
	// of jewels opens the shop, and closing it opens no revive box.
	[Fact]
	public void ARevivePaidThroughTheShopLeavesItsCloseAlone()
	{
		GameUIControl ui = Host.Fight(11);
		EngineHost.RunSeconds(2.6f);
		PlayerData.Instance.SetJewel(10);
		GameControl.Instance.MainBaseEndExplosion();
		EngineHost.RunSeconds(0.5f);
		FightHudStoryAndLessonTests.Press(ui.RebornBox.GetComponent<RebornControl>().Sure.gameObject);
		EngineHost.RunSeconds(0.5f);
		Assert.True(ui.JewelShop.activeSelf);
		PlayerData.Instance.AddJewelByBuy(20);
		EngineHost.RunSeconds(0.5f);
		Assert.Equal(1, GameControl.Instance.GetRebornTimes());
		Assert.Equal(10, PlayerData.Instance.GetJewel());

		FightHudStoryAndLessonTests.Press(ui.GameUIbox.GetComponent<GameUIDataManage>().AllKill.gameObject);
		EngineHost.RunSeconds(0.5f);
		Assert.True(ui.JewelShop.activeSelf);
		FightHudStoryAndLessonTests.Press(ui.JewelShop.transform.FindChild("Close").gameObject);
		EngineHost.RunSeconds(0.5f);

		Assert.False(ui.JewelShop.activeSelf);
		Assert.False(ui.RebornBox.activeSelf);
		Assert.Empty(Debug.Errors);
	}

	// A gold purchase writes its event to the cloud with the keys the jewel shop uses.
	[Fact]
	public void AGoldPurchaseEventHasReadableKeys()
	{
		ShopNetTests.Lobby(UIControl.BoxType.GoldenShop);
		Transform list = UIScene.UI.GoldenShop.GetComponent<GoldenShopDataManage>().GoldenShopItemContainer;
		list.FindChild("GoldenShopItem2").GetComponent<tk2dUIItem>().HostPress();
		EngineHost.RunSeconds(0.5f);

		var row = Assert.Single(cn.bmob.tools.BmobTables.Load().Rows("Event"), r => r["Type"] == "Buy_Golden");
		Assert.Equal("数量-5500|花费-50", row["Attr"]);
		Assert.Empty(Debug.Errors);
	}

	// The seed's mail without an award ("新版本说明"), tapped, leaves the list and EMailData too,
	// and the mail left moves up.
	[Fact]
	public void AMailWithoutAnAwardLeavesTheMailData()
	{
		Host.Lobby();
		UIScene.UI.ShowBox(UIControl.BoxType.AwardBox);
		EngineHost.RunSeconds(0.5f);
		EMailDataManage mail = UIScene.UI.AwardBox.GetComponent<EMailDataManage>();
		Assert.Equal("新版本说明", mail.NoticeItemList[1].Title.text);

		mail.NoticeItemList[1].transform.FindChild("GetBtn").GetComponent<tk2dUIItem>().HostPress();
		EngineHost.RunSeconds(1f);

		Assert.Equal(1, EMailData.Instance.GetNoticeDataCount());
		EMailItem left = Assert.Single(mail.NoticeItemList);
		Assert.Equal("见面礼", left.Title.text);
		Assert.Contains("Em5hT2xV", cn.bmob.tools.BmobTables.Load().Rows("_User")[0]["EMailGet"]);
		Assert.Empty(Debug.Errors);
	}

	// Level 9 with the tank base built from the choose list: a tank's shot on an enemy takes the
	// tank's damage off its HP, as on an own unit.
	[Fact]
	public void AnOwnTanksShotTakesAnEnemysHp()
	{
		Host.Fight(9, before: ui => PlayerData.Instance.SetSelectedBaseIds(new[] { 101101, 102101, 103101, 104100, 105100 }));
		FightField.StartFight();
		FightScene.Builds.Positions.transform.GetChild(0).GetComponent<tk2dUIItem>().HostPress();
		EngineHost.RunSeconds(0.6f);
		FightScene.Builds.BaseChooseList.GetChild(1).FindChild("BaseItem").GetComponent<tk2dUIItem>().HostPress();
		EngineHost.RunSeconds(12f);
		Weapon tank = FightScene.Builds.BaseList.transform.GetChild(0).GetComponent<WeaponFactory>().WeaponList[0];
		EnemyWeapon enemy = FightField.Enemy(211101, tank.transform.position + new Vector3(0, 120, 0));
		float hp = enemy.DamageCal.Hp;
		for (int frame = 0; frame < 100 && enemy.DamageCal.Hp == hp; frame++)
			EngineHost.RunFrames(1);

		Assert.Equal(112101, tank.Id);
		Assert.Equal(hp - tank.Heads.GetChild(0).GetComponent<WeaponAttack>().Damage, enemy.DamageCal.Hp);
		Assert.Empty(Debug.Errors);
	}

	// The main base's fall takes its miners with it: their search for deposits stops with them.
	[Fact]
	public void AFallenMainBasesMinersStopSearching()
	{
		Host.Fight(10);
		FightField.StartFight();
		FightScene.MainBase.Destory();
		EngineHost.RunSeconds(3f);

		Assert.Empty(Debug.Errors);
	}

	// The lobby's challenge row claimed at its first level (row 21, 1000 gold earned) writes its
	// event with the claimed row, not the row it moves on to.
	[Fact]
	public void AClaimedAchievementsEventNamesTheClaimedRow()
	{
		Host.Lobby();
		PlayerData.Instance.AddGoldenByGame(1000);
		UIScene.UI.ShowBox(UIControl.BoxType.Achievement);
		EngineHost.RunSeconds(0.5f);
		Assert.Equal("", Program.Tap("TitleTwo"));
		Transform rows = UIScene.UI.Achievement.GetComponent<NewAchievementDataManage>().TiaoZhanItemContainer.GetChild(0);
		Transform claim = Assert.Single(rows.Cast<Transform>(), r => r.FindChild("GetAwardBtn").gameObject.activeSelf);
		claim.FindChild("GetAwardBtn").GetComponent<tk2dUIItem>().HostPress();
		EngineHost.RunSeconds(0.5f);

		var row = Assert.Single(cn.bmob.tools.BmobTables.Load().Rows("Event"), r => r["Type"] == "Achievement_Get");
		Assert.Equal("AchievementID-21", row["Attr"]);
		Assert.Empty(Debug.Errors);
	}

	// Hard levels open out of order: a first hard win at level 8 keeps its stars and its win on
	// level 8, not on level 2.
	[Fact]
	public void AFirstHardWinIsKeptOnItsOwnLevel()
	{
		Host.Fight(8, before: ui => PlayerData.Instance.GameModel = PlayerData.PlayGameModel.Difficult);
		FightField.StartFight();
		GameControl.Instance.EndGame(true);
		EngineHost.RunSeconds(2.6f);

		PlayerData.PlayGameModel hard = PlayerData.PlayGameModel.Difficult;
		Assert.True(PlayerData.Instance.GetGameLevelStarByLevel(8, hard) > 0);
		Assert.Equal(0, PlayerData.Instance.GetGameLevelStarByLevel(2, hard));
		Assert.Equal(1, PlayerData.Instance.GetGameLevelPlayWinTimesByLevel(8, hard));
		Assert.Equal(0, PlayerData.Instance.GetGameLevelPlayWinTimesByLevel(2, hard));
		Assert.Empty(Debug.Errors);
	}

	// The "Public/TutorialPrefab" prefab that GameTutorial instantiates.
	static TutorialPrefab Tip()
	{
		return FightScene.TutorialPrefab().GetComponent<TutorialPrefab>();
	}

	// A local build holds no cloud connecting dialog: the passed expiry date's LimitApp takes a real
	// tap, which opens the store page and quits.
	[Fact]
	public void InLocalModeLimitAppsButtonTakesARealTap()
	{
		Host.Start();
		PlayerData.IsUsingLocal = true;
		LoadingScene.Load();
		EngineHost.RunSeconds(1f);

		Assert.Equal("", Program.Tap("SureBtn"));
		Assert.True(Application.HostQuit);
		Assert.Null(Object.FindObjectOfType<NetDialogue>());
	}
}
