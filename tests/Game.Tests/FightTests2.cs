using System;
using System.IO;
using PathologicalGames;
using UnityEngine;
using Xunit;

// Fight jobs of issue 11: nuke, speed-up, pause and revive; the end of a fight; the story dialog;
// the lobby and fight tutorials.
public class FightTests2
{
	// The fight (FightField) with its HUD as the scene wires it: "GameUI" [GameUIControl] with the
	// HUD box, the pause, jewel-shop, revive, score and story boxes and the tutorial, plus what they
	// look up. Its Start starts the fight; with door, the loading door is there (as the lobby left
	// it) and the start banner waits for it to open.
	internal static GameUIControl Hud(int level, bool door, Action<GameUIControl> before = null)
	{
		FightField.Lay(level);
		PlayerData.Instance.SetGameLevel(level);
		GameObject.Find("tk2dCamera").AddComponent<tk2dUICamera>();
		EngineHost.Place(Host.Add<tk2dUICamera>("UICamera").gameObject);
		EngineHost.Place(Host.Obj("MapScaleCollider"));
		if (door) EngineHost.Place(Host.Add<LoadingDor>("LoadingDor").gameObject);
		GameObject boom = EngineHost.NewPrefab("AllKillExplosion");
		boom.AddComponent<SphereCollider>().isTrigger = true;
		Host.Add<ParticleSystem>("Particle", boom.transform);
		boom.AddComponent<AllKillExplosion>().White = Host.Add<tk2dSprite>("White", boom.transform);
		PoolManager.Pools["ExplosionPool"].AddPrefab(boom.transform);
		GameJewelShopItem item = EngineHost.NewPrefab("JewelShopItem").AddComponent<GameJewelShopItem>();
		item.ShopType = Host.Add<tk2dSprite>("ShopType", item.transform);
		item.Num = Text("Num", item.transform);
		item.CostNum = Text("CostNum", item.transform);
		EngineHost.AddPrefab("FightScene/UI/JewelShopItem", item.gameObject);
		EngineHost.AddPrefab("Public/TutorialPrefab", TutorialPrefab());

		GameUIControl ui = Host.Add<GameUIControl>("GameUI");
		Transform root = ui.transform;
		ui.JewelShowCount = Host.Add<tk2dTextMesh>("Count", Host.Obj("JewelCount", root).transform).transform;
		ui.GoldenShowCount = Host.Add<tk2dTextMesh>("GoldenCount", root);
		ui.BlackBoard = Host.Add<tk2dSprite>("BlackBoard", root).gameObject;
		ui.Tutorial = Host.Add<GameTutorial>("Tutorial", root);

		GameUIDataManage hud = Host.Add<GameUIDataManage>("GameUIBox", root);
		ui.GameUIbox = hud.gameObject;
		hud.MineCount = Host.Add<tk2dTextMesh>("MineCount", hud.transform);
		hud.MineCount.text = "0I0";
		hud.WaveProcess = Host.Add<WaveProcess>("WaveProcess", hud.transform);
		hud.WaveProcessText = Host.Add<tk2dTextMesh>("WaveProcessText", hud.transform);
		hud.EnemyLeftText = Host.Add<tk2dTextMesh>("EnemyLeftText", hud.transform);
		hud.SpeedUp = Button("SpeedUp", hud.transform, hud.gameObject, "SpeedUpOnClick").gameObject.AddComponent<tk2dSprite>();
		hud.AllKill = Button("AllKill", hud.transform, hud.gameObject, "AllKillOnClick").gameObject.AddComponent<tk2dSprite>();
		hud.AllKillCostNum = Host.Add<tk2dTextMesh>("Cost", hud.AllKill.transform);
		hud.Pause = Button("Pause", hud.transform, hud.gameObject, "PauseOnClick").transform;
		hud.MapScale = Host.Obj("MapScale", hud.transform).transform;
		hud.SelfCar = Host.Obj("SelfCar", hud.transform).transform;
		hud.SelfTank = Host.Obj("SelfTank", hud.transform).transform;
		hud.SelfPlane = Host.Obj("SelfPlane", hud.transform).transform;
		foreach (Transform icon in new[] { hud.SelfCar, hud.SelfTank, hud.SelfPlane })
			Host.Obj("Chosen", icon);

		PauseDataManage pause = Host.Add<PauseDataManage>("PauseBox", root);
		ui.PauseBox = pause.gameObject;
		pause.MainMenu = Button("MainMenu", pause.transform, pause.gameObject, "MainMenuOnClick").gameObject;
		pause.MainMenu.AddComponent<tk2dSprite>();
		Host.Add<tk2dSprite>("Word", pause.MainMenu.transform);
		Button("Close", pause.transform, pause.gameObject, "PauseCloseOnClick");

		GameJewelShopDataManage shop = Host.Add<GameJewelShopDataManage>("JewelShop", root);
		ui.JewelShop = shop.gameObject;
		shop.JewelShopItemContainer = Host.Obj("Items", shop.transform).transform;
		Button("Close", shop.transform, shop.gameObject, "CloseJewelShop");

		RebornControl reborn = Host.Add<RebornControl>("RebornBox", root);
		ui.RebornBox = reborn.gameObject;
		reborn.RebornCost = Host.Add<tk2dTextMesh>("Cost", reborn.transform);
		reborn.RebornCountNum = Host.Add<tk2dTextMesh>("Count", reborn.transform);
		reborn.Sure = Button("Sure", reborn.transform, reborn.gameObject, "SureRebornOnClick").collider;
		Button("Cancel", reborn.transform, reborn.gameObject, "CancleRebornOnClick");

		StoryDialog story = Button("StoryDialog", root, null, "DialogOnClick").gameObject.AddComponent<StoryDialog>();
		ui.StoryDialog = story.gameObject;
		story.SelfActor = Actor("SelfActor", story.transform, new Vector3(-1000, -390, 0));
		story.EnemyActor = Actor("EnemyActor", story.transform, new Vector3(1000, -390, 0));

		ui.ScoreBox = Host.Add<ScoreDataManage>("ScoreBox", root).gameObject;
		foreach (GameObject box in new[] { ui.PauseBox, ui.JewelShop, ui.RebornBox, ui.ScoreBox })
			box.SetActive(false);
		if (before != null) before(ui);
		EngineHost.Place(ui.gameObject);
		EngineHost.RunFrames(1);
		return ui;
	}

	// A HUD button: a tk2dUIItem with its collider whose tap sends method to target.
	static tk2dUIItem Button(string name, Transform parent, GameObject target, string method)
	{
		tk2dUIItem b = Host.Add<tk2dUIItem>(name, parent);
		b.gameObject.AddComponent<BoxCollider>();
		b.sendMessageTarget = target ?? b.gameObject;
		b.SendMessageOnClickMethodName = method;
		return b;
	}

	// A text as the project's texts are: TextMesh with its renderer and TextLayer.
	static GameObject Text(string name, Transform parent)
	{
		GameObject go = Host.Obj(name, parent);
		go.AddComponent<MeshRenderer>();
		go.AddComponent<TextMesh>();
		go.AddComponent<TextLayer>();
		return go;
	}

	static GameObject Actor(string name, Transform parent, Vector3 hidden)
	{
		StoryDialogItem item = Host.Add<StoryDialogItem>(name, parent);
		item.transform.localPosition = hidden;
		item.ActorSprite = Host.Add<tk2dSprite>("Actor", item.transform);
		item.DialogContent = Text("Content", item.transform);
		return item.gameObject;
	}

	// The result box's win and lose panels: the three star rows, the star lights, four gift slots,
	// the tip, the gold count, and the lose panel's skill button.
	static void ScoreBox(GameUIControl ui)
	{
		EngineHost.AddPrefab("Public/TextOutline", Text("TextOutline", null));
		ScoreDataManage score = ui.ScoreBox.GetComponent<ScoreDataManage>();
		score.ResultSprite = Host.Add<tk2dSprite>("Result", score.transform);
		score.BottomBtn = Host.Obj("BottomBtn", score.transform).transform;
		score.SpeedUpBox = Host.Add<BoxCollider>("SpeedUpBox", score.transform);
		WinDataManage win = score.winData = Host.Add<WinDataManage>("Win", score.transform);
		win.TipSprite = Host.Add<tk2dSprite>("Tip", win.transform);
		win.GoldenNum = Text("GoldenNum", win.transform);
		win.GoldenBg = Host.Add<tk2dSlicedSprite>("GoldenBg", win.transform);
		win.WinPS = Host.Add<ParticleSystem>("WinPS", win.transform);
		win.StarsLight = Host.Obj("StarsLight", win.transform).transform;
		win.ContentList = Host.Obj("ContentList", win.transform).transform;
		win.GiftList = Host.Obj("GiftList", win.transform).transform;
		for (int i = 0; i < 3; i++)
		{
			GameObject light = Host.Obj(i.ToString(), win.StarsLight);
			Host.Add<ParticleSystem>("PS", light.transform);
			light.SetActive(false);
			StarItem star = Host.Add<StarItem>(i.ToString(), win.ContentList);
			star.ContentText = Text("Content", star.transform);
			star.PercentText = Text("Percent", star.transform);
			star.ContentText.AddComponent<TextOutline>();
			star.PercentText.AddComponent<TextOutline>();
			star.ProgressBar = Host.Add<TaskProgressBar>("Bar", star.transform);
			star.ProgressBar.UpBar = Host.Add<tk2dClippedSprite>("Up", star.ProgressBar.transform);
			star.LightStar = Host.Obj("Light", star.transform);
			star.StarPS = Host.Add<ParticleSystem>("PS", star.transform);
		}
		for (int i = 0; i < 4; i++)
		{
			GiftItemData gift = Host.Add<GiftItemData>("GiftItem" + i, win.GiftList);
			gift.GiftSprite = Host.Add<tk2dSprite>("Sprite", gift.transform);
			gift.StarTran = Host.Obj("Stars", gift.transform).transform;
			for (int j = 0; j < 5; j++)
				Host.Obj("Star" + j, gift.StarTran);
			gift.gameObject.SetActive(false);
		}
		win.TipSprite.gameObject.SetActive(false);
		win.GoldenNum.SetActive(false);
		LoseDataManage lose = score.loseData = Host.Add<LoseDataManage>("Lose", score.transform);
		lose.UpgradeSkill = Button("UpgradeSkill", lose.transform, score.gameObject, "UpgradeSkillOnClick").transform;
		lose.UpgradeSkill.gameObject.AddComponent<tk2dSprite>();
		Host.Add<tk2dSprite>("Word", lose.UpgradeSkill);
	}

	// "Public/TutorialPrefab": the finger, the click box that a tap sends to TutorialClickBox, the
	// dark back box, the focus frame and the dialogue.
	static GameObject TutorialPrefab()
	{
		GameObject go = EngineHost.NewPrefab("TutorialPrefab");
		TutorialPrefab parts = go.AddComponent<TutorialPrefab>();
		parts.Finger = Host.Obj("Finger", go.transform);
		parts.ClickBox = Button("ClickBox", go.transform, null, "OnClick").gameObject;
		parts.ClickBox.AddComponent<TutorialClickBox>();
		parts.BackBox = Host.Obj("BackBox", go.transform);
		parts.FocusBox = Host.Obj("FocusBox", go.transform);
		parts.Dialogue = Host.Add<TutorialDialogue>("Dialogue", go.transform);
		parts.Dialogue.Text = Text("Text", parts.Dialogue.transform).GetComponent<TextMesh>();
		parts.Dialogue.Actor = Host.Add<tk2dSprite>("Actor", parts.Dialogue.transform);
		return go;
	}

	internal static void Press(GameObject button)
	{
		Assert.True(button.activeInHierarchy && button.collider.enabled, button.name + " is not tappable");
		button.GetComponent<tk2dUIItem>().HostPress();
	}

	[Fact]
	public void SpeedUpPauseNukeAndReviveChargeTheirJewels()
	{
		GameUIControl ui = Hud(11, false);
		EngineHost.RunSeconds(2.6f);
		GameUIDataManage hud = ui.GameUIbox.GetComponent<GameUIDataManage>();
		tk2dUICamera uiCamera = GameObject.Find("UICamera").GetComponent<tk2dUICamera>();
		PlayerData.Instance.SetJewel(10);

		Press(hud.SpeedUp.gameObject);
		Assert.Equal(2f, Time.timeScale);
		Assert.Equal("speedup_light", hud.SpeedUp.spriteName);

		Press(hud.Pause.gameObject);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(GameControl.Instance.IsGamePause());
		Assert.Equal(1024, (int)uiCamera.raycastLayerMask);
		EngineHost.RunSeconds(0.5f);
		Press(ui.PauseBox.transform.FindChild("Close").gameObject);
		EngineHost.RunSeconds(0.5f);
		Assert.False(ui.PauseBox.activeSelf);
		Assert.False(GameControl.Instance.IsGamePause());
		Assert.Equal(2f, Time.timeScale);

		// 10 jewels do not pay the 20 of a nuke: the shop opens; closed, a later top-up fires nothing.
		Press(hud.AllKill.gameObject);
		Assert.True(ui.JewelShop.activeSelf);
		Assert.Equal(3, ui.JewelShop.GetComponent<GameJewelShopDataManage>().JewelShopItemContainer.childCount);
		EngineHost.RunSeconds(0.5f);
		Press(ui.JewelShop.transform.FindChild("Close").gameObject);
		EngineHost.RunSeconds(0.5f);
		Assert.False(ui.JewelShop.activeSelf);
		PlayerData.Instance.AddJewelByBuy(100);
		Assert.Equal(110, PlayerData.Instance.GetJewel());
		Assert.Equal(0, GameControl.Instance.ClickExplosionTimes);

		Press(hud.AllKill.gameObject);
		Assert.Equal(90, PlayerData.Instance.GetJewel());
		EngineHost.RunSeconds(0.6f);
		Assert.Equal("40", hud.AllKillCostNum.text);
		Assert.False(hud.AllKill.collider.enabled);
		Assert.False(hud.SpeedUp.collider.enabled);

		// The main base's fire has burnt out: the revive box counts down and a revive costs 20.
		GameControl.Instance.MainBaseEndExplosion();
		RebornControl reborn = ui.RebornBox.GetComponent<RebornControl>();
		Assert.Equal("20", reborn.RebornCost.text);
		Assert.Equal("5", reborn.RebornCountNum.text);
		EngineHost.RunSeconds(0.5f);
		Press(reborn.Sure.gameObject);
		EngineHost.RunSeconds(0.5f);
		Assert.Equal(70, PlayerData.Instance.GetJewel());
		Assert.Equal("70", ui.JewelShowCount.GetComponent<tk2dTextMesh>().text);
		Assert.Equal(1, GameControl.Instance.GetRebornTimes());
		Assert.False(ui.RebornBox.activeSelf);
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void WonLevelKeepsItsStarsGoldAndFirstGiftAndOpensTheNext()
	{
		GameUIControl ui = Hud(3, true, ScoreBox);
		// Levels 1 and 2 were won once each, with three stars.
		PlayerData.Instance.SetGameLevelStar(new[] { 3, 3 });
		PlayerData.Instance.SetGameLevelPlayWinTimes(new[] { 1, 1 });
		WinDataManage win = ui.ScoreBox.GetComponent<ScoreDataManage>().winData;

		GameControl.Instance.EndGame(true);
		EngineHost.RunSeconds(2.6f);
		Assert.True(ui.ScoreBox.activeSelf);
		Assert.Equal("game_win", ui.ScoreBox.GetComponent<ScoreDataManage>().ResultSprite.spriteName);
		Assert.Equal(3, PlayerData.Instance.GetGameLevelStarByLevel(3));
		Assert.Equal(4, PlayerData.Instance.GetGameLevel());
		Assert.Equal(1000 + 260, PlayerData.Instance.GetGolden());
		Assert.Contains(102101, PlayerData.Instance.GetPackageState());

		EngineHost.RunSeconds(6.5f);
		Assert.Equal("result_perfect", win.TipSprite.spriteName);
		Assert.Equal("260", win.GoldenNum.GetComponent<TextMesh>().text);
		Transform gift = win.GiftList.FindChild("GiftItem0");
		Assert.True(gift.gameObject.activeSelf);
		Assert.Equal(BaseData.Instance.GetPackageSprite(102101), gift.GetComponent<GiftItemData>().GiftSprite.spriteName);
		Assert.False(win.GiftList.FindChild("GiftItem1").gameObject.activeSelf);
		Assert.Equal(new Vector3(0, -275, 0), ui.ScoreBox.GetComponent<ScoreDataManage>().BottomBtn.localPosition);
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void RefusedReviveLosesTheLevel()
	{
		GameUIControl ui = Hud(2, true, ScoreBox);
		ScoreDataManage score = ui.ScoreBox.GetComponent<ScoreDataManage>();

		GameControl.Instance.MainBaseEndExplosion();
		EngineHost.RunSeconds(0.5f);
		Press(ui.RebornBox.transform.FindChild("Cancel").gameObject);
		EngineHost.RunSeconds(0.5f);

		Assert.True(GameControl.Instance.IsGameEnd);
		Assert.True(score.loseData.gameObject.activeSelf);
		Assert.False(score.winData.gameObject.activeSelf);
		Assert.Equal("game_fail", score.ResultSprite.spriteName);
		Assert.False(score.loseData.UpgradeSkill.collider.enabled);
		Assert.Equal(new Vector3(0, -115, 0), score.BottomBtn.localPosition);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(2, PlayerData.Instance.GetGameLevel());
		Assert.Equal(0, PlayerData.Instance.GetGameLevelStarByLevel(2));
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void StoryDialogTellsItsLinesWhenTheFirstWaveComes()
	{
		GameUIControl ui = Hud(2, false);
		StoryDialog story = ui.StoryDialog.GetComponent<StoryDialog>();
		StoryDialogItem self = story.SelfActor.GetComponent<StoryDialogItem>();
		StoryDialogItem enemy = story.EnemyActor.GetComponent<StoryDialogItem>();

		// The banner, the first wave, the row's 1 s delay and the box sliding in.
		EngineHost.RunSeconds(4.5f);
		Assert.Equal(1, GameControl.Instance.GetCurWave());
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("actor_self", self.ActorSprite.spriteName);
		Assert.Equal("敌人又来了！", self.DialogContent.GetComponent<TextMesh>().text);
		Assert.Equal(new Vector3(40, -390, 0), story.SelfActor.transform.localPosition);

		Press(ui.StoryDialog);
		EngineHost.RunSeconds(0.7f);
		Assert.Equal(new Vector3(-1000, -390, 0), story.SelfActor.transform.localPosition);
		Assert.Equal(new Vector3(-40, -390, 0), story.EnemyActor.transform.localPosition);
		Assert.Equal("这次你们守不住了", enemy.DialogContent.GetComponent<TextMesh>().text);

		Press(ui.StoryDialog);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(512, (int)GameObject.Find("UICamera").GetComponent<tk2dUICamera>().raycastLayerMask);
		Assert.Empty(Debug.Errors);
	}

	// The same row with its DelayTime cell left empty is told as soon as the wave comes.
	[Fact]
	public void StoryRowWithAnEmptyDelayIsToldAtOnce()
	{
		string bundled = EngineHost.ResourcesFolder;
		string data = Path.Combine(Path.GetTempPath(), "game-tests", "data-" + Environment.ProcessId, "Data");
		Directory.CreateDirectory(data);
		foreach (string f in Directory.GetFiles(Path.Combine(bundled, "Data")))
			File.Copy(f, Path.Combine(data, Path.GetFileName(f)), true);
		string table = Path.Combine(data, "StoryDialogData.txt");
		File.WriteAllText(table, File.ReadAllText(table).Replace("201,1,", "201,,"));
		EngineHost.ResourcesFolder = Path.GetDirectoryName(data);
		try
		{
			GameUIControl ui = Hud(2, false);
			EngineHost.RunSeconds(3.4f);
			Assert.Equal(0f, Time.timeScale);
			Assert.Equal(new Vector3(40, -390, 0), ui.StoryDialog.GetComponent<StoryDialog>().SelfActor.transform.localPosition);
			Assert.Empty(Debug.Errors);
		}
		finally
		{
			EngineHost.ResourcesFolder = bundled;
		}
	}

	[Fact]
	public void FightTutorialOnTheEighthWaveLeadsToAFreeNuke()
	{
		GameUIControl ui = Hud(1, true);
		GameUIDataManage hud = ui.GameUIbox.GetComponent<GameUIDataManage>();
		Assert.False(hud.AllKill.gameObject.activeSelf);

		GameControl.Instance.SetWave(8);
		ui.Tutorial.WaveLaunch();
		EngineHost.RunSeconds(0.6f);
		TutorialPrefab tip = UnityEngine.Object.FindObjectOfType<TutorialPrefab>();
		Assert.Equal(0f, Time.timeScale);
		Assert.True(hud.AllKill.gameObject.activeSelf);
		Assert.Equal("0", hud.AllKillCostNum.text);
		Assert.Equal(hud.AllKill.transform.position, tip.ClickBox.transform.position);
		Assert.Equal("点击全灭按钮消灭所有敌人", tip.Dialogue.Text.text);

		EngineHost.RunSeconds(0.7f);
		Press(tip.ClickBox);
		EngineHost.RunFrames(1);
		Assert.True(tip == null);
		Assert.Equal(100, PlayerData.Instance.GetJewel());
		Assert.Equal(0, GameControl.Instance.ClickExplosionTimes);
		Assert.NotNull(GameObject.Find("AllKillExplosion(Clone)001"));
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void LobbyTutorialPointsAtTheUpgradeTipsAndEnds()
	{
		Host.Start();
		Host.Player();
		PlayerData.Instance.SetGameLevel(5);
		EngineHost.AddPrefab("Public/TutorialPrefab", TutorialPrefab());
		UITutorial lobby = Host.Add<UITutorial>("UITutorial");
		lobby.UpgradeTips = Host.Obj("UpgradeTips", lobby.transform);
		Transform button = Host.Obj("UpgradeTipsBtn", lobby.UpgradeTips.transform).transform;
		button.position = new Vector3(120, -300, 0);
		lobby.UpgradeTips.SetActive(false);
		EngineHost.Place(lobby.gameObject);

		EngineHost.RunFrames(2);
		TutorialPrefab tip = UnityEngine.Object.FindObjectOfType<TutorialPrefab>();
		Assert.Equal("0|0|0|1|0|0|0|0", PlayerData.Instance.GetUITutorial());
		Assert.True(lobby.UpgradeTips.activeSelf);
		Assert.True(tip.BackBox.activeSelf);
		Assert.Equal(button.position, tip.ClickBox.transform.position);
		Assert.Equal(100005, PlayerData.Instance.GetMainBaseState());
		Assert.Equal(new[] { 101105, 102100, 103105, 104100, 105100 }, PlayerData.Instance.GetSelectedBaseIds());

		EngineHost.RunSeconds(0.7f);
		Press(tip.ClickBox);
		EngineHost.RunFrames(1);
		Assert.False(lobby.UpgradeTips.activeSelf);
		Assert.True(tip == null);
		Assert.Empty(Debug.Errors);
	}
}
