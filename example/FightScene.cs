using System;
using PathologicalGames;
using UnityEngine;

// The engine's part for the FightScene: the objects its scripts look up or are wired to, the
// prefabs its pools spawn and the ones it loads, and builders of the parts (buildings, unit and
// enemy bodies) that tests use too. The loading door and the cloud's BmobUnity are not the scene's:
// they stay from the scene that made them (DontDestroyOnLoad), so a reload leaves them single.
public static class FightScene
{
	public static MapMoveManager Map;
	public static EnemyPostion Positions;
	public static SpawnPool WeaponPool;
	public static SpawnPool BulletPool;
	public static CreatBaseManage Builds;
	public static MainBase MainBase;
	public static StartGameBar Bar;
	public static Transform EnemyPanel;
	public static GameUIControl UI;

	// Registers the prefabs this scene loads and places its objects, for the level and main base
	// that PlayerData holds; `before` may change the HUD (or anything laid out) before the HUD is
	// placed. On the next frame GameUIControl's Start starts the fight (at once, or when the loading
	// door opens). Called by EngineHost.SceneLayout on every load of the scene.
	public static void Lay(Action<GameUIControl> before = null)
	{
		EngineHost.AddPrefab("Audio/AudioController", EngineHost.NewPrefab("AudioController").AddComponent<AudioController>().gameObject);
		EngineHost.AddPrefab("FightScene/UI/JewelShopItem", JewelShopItem());
		EngineHost.AddPrefab("Public/TutorialPrefab", TutorialPrefab());
		EngineHost.AddPrefab("FightScene/Selected_Material", new Material());
		EngineHost.AddPrefab("FightScene/Enemy_Selected_Material", new Material());
		EngineHost.Place(Add<PublicSceneObject>("PublicSceneObject").gameObject);

		tk2dCamera view = LayCamera();
		Map = Add<MapMoveManager>("GameMap");
		Map.Tk2dCamera = view;
		// The marks a tap on the map leaves: one for cars, one for tanks, one for the rest.
		Map.ClickEffect = Obj("ClickEffect", Map.transform).transform;
		for (int i = 0; i < 3; i++)
			Add<ParticleSystem>("ClickEffect" + i, Map.ClickEffect).gameObject.SetActive(false);
		EngineHost.Place(Map.gameObject);
		EngineHost.Place(Obj("GameControl").AddComponent<GameControl>().gameObject);
		LayPositions();
		// The field's border: an enemy whose path leaves it is recycled.
		GameObject border = Obj("Border");
		Shape(border, 700).isTrigger = true;
		border.AddComponent<EnemyBorderRecycle>();
		EngineHost.Place(border);
		PlanePatrolRoad road = Add<PlanePatrolRoad>("PlanePatrolRoad");
		road.TransPoint = Points("Patrol", road.transform, 4, 100);
		EngineHost.Place(road.gameObject);
		LayPools();
		EnemyPanel = Obj("EnemyPanel").transform;
		EngineHost.Place(EnemyPanel.gameObject);
		EngineHost.Place(Obj("BulletPool"));
		LayBuilds();
		EnemyControl waves = LayStart();

		tk2dUICamera uiCamera = Add<tk2dUICamera>("UICamera");
		uiCamera.raycastLayerMask = 512;
		EngineHost.Place(uiCamera.gameObject);
		// The overview's cover on the map: a press there pans the camera to it and zooms back in.
		MapScaleClick scale = Add<MapScaleClick>("MapScaleCollider");
		scale.MapMoveManagerScript = Map;
		scale.gameObject.AddComponent<BoxCollider>();
		Button(scale.gameObject, scale.gameObject, "", "OnDown");
		LoadingScene.Layer(scale.gameObject, 12);
		Map.MapScaleObj = scale.gameObject;
		EngineHost.Place(scale.gameObject);
		UI = LayHud();
		scale.GameUIDataManageScript = UI.GameUIbox.GetComponent<GameUIDataManage>();
		waves.StoryDialog = UI.StoryDialog;
		if (before != null) before(UI);
		EngineHost.Place(UI.gameObject);
	}

	// The fight camera "tk2dCamera": the lines of the drawn paths, the hurt flash, the taps on the map.
	static tk2dCamera LayCamera()
	{
		GameObject cam = Obj("tk2dCamera");
		cam.transform.position = new Vector3(0, 0, -10);
		cam.AddComponent<Camera>();
		tk2dCamera view = cam.AddComponent<tk2dCamera>();
		LinesGL lines = cam.AddComponent<LinesGL>();
		lines.CirclePointPrefable = EngineHost.NewPrefab("CirclePoint").AddComponent<tk2dSprite>().transform;
		lines.CirclePointPanel = Obj("CirclePointPanel", cam.transform).transform;
		lines.CircleColor = new Color[] { Color.white, Color.white, Color.white, Color.white };
		cam.AddComponent<HurtEffect>().HurtEffectObj = Obj("Hurt", cam.transform);
		cam.AddComponent<tk2dUICamera>().raycastLayerMask = 4096;
		EngineHost.Place(cam);
		return view;
	}

	// "EnemyPosition": formation points along the top of the map, unit start points along the
	// bottom; the enemies' start and middle rings and the deposit spots round the main base.
	static void LayPositions()
	{
		Positions = Add<EnemyPostion>("EnemyPosition");
		Positions.InitFormationPos = Points("Formation", Positions.transform, 8, 300);
		Positions.BaseWeaponStartPos = Points("Start", Positions.transform, 8, -300);
		Positions.StartPosition = Ring("Start", 900, 8);
		Positions.MiddlePosition = Ring("Middle", 500, 8);
		Positions.MineSupPosition = Ring("MineSup", 300, 17);
		EngineHost.Place(Positions.gameObject);
	}

	// The pools and the prefabs they spawn: the units, enemies, deposits and their helpers
	// (WeaponPool), the shots (BulletPool), the effects (ExplosionPool) and the enemies' edge marks.
	static void LayPools()
	{
		WeaponPool = Pool("WeaponPool");
		WeaponPool.AddPrefab(Unit("CarWeapon", false));
		WeaponPool.AddPrefab(Unit("FireWeapon", false));
		WeaponPool.AddPrefab(Unit("PlaneWeapon", true));
		WeaponPool.AddPrefab(Miner());
		WeaponPool.AddPrefab(EngineHost.NewPrefab("Formation").AddComponent<WeaponFormation>().transform);
		WeaponPool.AddPrefab(EngineHost.NewPrefab("GuidPoint").transform);
		WeaponPool.AddPrefab(EngineHost.NewPrefab("EnptyObject").transform);
		WeaponPool.AddPrefab(EngineHost.NewPrefab("SelfShadow").AddComponent<tk2dSprite>().transform);
		WeaponPool.AddPrefab(Enemy("EnemyCarWeapon"));
		WeaponPool.AddPrefab(EnemyPlane("EnemyPlaneWeapon"));
		WeaponPool.AddPrefab(EnemyBody<WeaponTransportMove>("EnemyTransport").transform);
		WeaponPool.AddPrefab(ComBoss());
		WeaponPool.AddPrefab(EngineHost.NewPrefab("EnemyFormation").AddComponent<EnemyFormation>().transform);
		WeaponPool.AddPrefab(EngineHost.NewPrefab("EnemyShadow").AddComponent<tk2dSprite>().transform);
		WeaponPool.AddPrefab(Deposit());
		WeaponPool.AddPrefab(Supply());

		BulletPool = Pool("BulletPool");
		BulletPool.AddPrefab(Bullet<MachineGun>("MachineGun"));
		BulletPool.AddPrefab(Bullet<MissileBullet>("DaoDanPrefable"));
		// The beam reaches across the field.
		Transform laser = Bullet<Laser>(BaseData.Instance.GetBulletName(106151));
		laser.GetComponent<SphereCollider>().radius = 1000;
		Obj("Body", laser);
		BulletPool.AddPrefab(laser);
		BulletPool.AddPrefab(Shot<OrdinaryBullet>("EnemyCarBullet"));
		BulletPool.AddPrefab(Shot<OrdinaryBullet>("SelfCarBullet"));
		BulletPool.AddPrefab(Shot<PlaneBossBullet>("PlaneBossBullet"));
		// The tanks' shot jumps to its target and bursts there.
		Transform sniper = Bullet<SniperGun>("SniperGun");
		Add<ParticleSystem>("BulletBody", sniper);
		Add<ParticleSystem>("Explosion", sniper).gameObject.SetActive(false);
		BulletPool.AddPrefab(sniper);
		Transform shell = Shot<Cannon>("Cannon");
		Obj("Body", shell);
		BulletPool.AddPrefab(shell);

		SpawnPool effects = Pool("ExplosionPool");
		foreach (string name in new[] { "BaseExplosion", "SelfCarExplosion", "SelfTankExplosion", "SelfPlaneExplosion", "MineCarExplosion", "EnemyCarExplosion", "EnemyMidExplosion", "BossExplosion", "BaseFire", "MainBaseAddBlood", "NormalBaseAddBlood", "CannonQianYan", "EnemyCarQiangYan", "SelfCarQiangYan" })
			effects.AddPrefab(EngineHost.NewPrefab(name).AddComponent<ExplosionRcycle>().transform);
		foreach (string name in new[] { "Weak", "Filling" })
			effects.AddPrefab(EngineHost.NewPrefab(name).AddComponent<FadeEffect>().transform);
		foreach (string name in new[] { "CannonTarget", "GreenSmallMineParticle", "GreenMiddleMineParticle", "GreenBigMineParticle" })
			effects.AddPrefab(EngineHost.NewPrefab(name).transform);
		GameObject blast = EngineHost.NewPrefab("CannonExplosion");
		Shape(blast, 60).isTrigger = true;
		blast.AddComponent<ExplosionRcycle>();
		blast.AddComponent<CannonExplosionDamage>();
		effects.AddPrefab(blast.transform);
		GameObject boom = EngineHost.NewPrefab("AllKillExplosion");
		boom.AddComponent<SphereCollider>().isTrigger = true;
		Add<ParticleSystem>("Particle", boom.transform);
		boom.AddComponent<AllKillExplosion>().White = Add<tk2dSprite>("White", boom.transform);
		effects.AddPrefab(boom.transform);

		Pool("EnemyMarkPool").AddPrefab(Mark());
	}

	// The build spots of the level, the choose list and the base menu, the base slots and the main
	// base, all under CreatBaseManage; the map taps through it.
	static void LayBuilds()
	{
		GameObject root = Obj("CreatBaseManage");
		Builds = root.AddComponent<CreatBaseManage>();
		Builds.GameMap = Map;

		CreatBasePositionManage spots = Add<CreatBasePositionManage>("Positions", root.transform);
		spots.creatBaseManage = Builds;
		Builds.Positions = spots;
		for (int i = 0; i < 6; i++)
		{
			GameObject spot = Obj("Position0" + (i + 1), spots.transform);
			spot.transform.localPosition = new Vector3(-250 + 100 * i, -350, 0);
			spot.AddComponent<BoxCollider>();
			CreatBasePosition p = spot.AddComponent<CreatBasePosition>();
			p.TipsCreate = Obj("TipsCreate", spot.transform);
			Button(spot, spot, "OnClick", "OnDown");
		}

		GameObject list = Obj("BaseChooseList", root.transform);
		Builds.BaseChooseList = list.transform;
		list.AddComponent<CreatMenuAnimator>().MenuBack = Add<tk2dSprite>("MenuBack", root.transform);
		list.AddComponent<CreatBaseItemManage>();
		for (int i = 0; i < 5; i++)
		{
			GameObject item = Obj("BaseItem0" + (i + 1), list.transform);
			CreatBaseItem c = item.AddComponent<CreatBaseItem>();
			c.CostMine = Add<tk2dTextMesh>("CostMine", item.transform);
			c.BaseItem = Add<tk2dSprite>("BaseItem", item.transform);
			c.BaseItem.gameObject.AddComponent<BoxCollider>();
			c.Lock = Add<tk2dSprite>("Lock", item.transform);
			Button(c.BaseItem.gameObject, item, "OnClick", "OnDown");
			item.SetActive(false);
		}

		GameObject menuObj = Obj("BaseMenu", root.transform);
		CreatMenuAnimator menuMotion = menuObj.AddComponent<CreatMenuAnimator>();
		menuMotion.MenuBack = Add<tk2dSprite>("BaseMenuBack", root.transform);
		Builds.BaseMenu = menuMotion;
		CreatBaseMenu menu = menuObj.AddComponent<CreatBaseMenu>();
		menu.creatBaseManage = Builds;
		menu.Upgrade = Add<tk2dSprite>("Upgrade", menuObj.transform);
		menu.Upgrade.gameObject.AddComponent<BoxCollider>();
		Button(menu.Upgrade.gameObject, menuObj, "UpgradeOnClick", "UpgradeOnDown");
		menu.UpgradeSprite = Add<tk2dSprite>("UpgradeSprite", menu.Upgrade.transform);
		menu.MineBack = Obj("MineBack", menu.Upgrade.transform);
		menu.UpgradeCostNum = Add<tk2dTextMesh>("UpgradeCostNum", menu.MineBack.transform);
		menu.Recycle = Obj("Recycle", menuObj.transform);
		menu.Recycle.AddComponent<BoxCollider>();
		Button(menu.Recycle, menuObj, "RecycleOnClick", "RecycleOnDown");
		menu.RecycleGetNum = Add<tk2dTextMesh>("RecycleGetNum", menu.Recycle.transform);
		menu.LockRecycle = Obj("LockRecycle", menu.Recycle.transform);
		menu.Upgrade.gameObject.SetActive(false);
		menu.Recycle.SetActive(false);

		CreatBaseListManage bases = Add<CreatBaseListManage>("BaseList", root.transform);
		bases.creatBaseManage = Builds;
		Builds.BaseList = bases;
		for (int i = 0; i < 6; i++)
		{
			Base b = Building<Base>("Base" + i);
			b.transform.parent = bases.transform;
			Button(b.gameObject, b.gameObject, "OnClick", "");
			b.gameObject.SetActive(false);
		}

		MainBase = Building<MainBase>("MainBase");
		MainBase.transform.parent = root.transform;
		MainBase.WeaponFactoryScript = MainBase.gameObject.AddComponent<WeaponFactory>();
		MainBase.MineWeaponFactoryScript = MainBase.gameObject.AddComponent<MineWeaponFactory>();
		GameObject head = MainBase.Guns.GetChild(0).gameObject;
		head.AddComponent<WeaponMachieAttack>();
		head.AddComponent<BaseScope>();
		head.AddComponent<SphereCollider>();
		bases.MainBase = MainBase;
		Builds.MainBase = MainBase;

		Map.creatBaseManage = Builds;
		Button(Map.gameObject, Map.gameObject, "OnClick", "OnDown");
		// The map and what is built on it take taps on the game camera's layer.
		LoadingScene.Layer(Map.gameObject, 12);
		LoadingScene.Layer(root, 12);
		EngineHost.Place(root);
	}

	// The start banner and the wave control.
	static EnemyControl LayStart()
	{
		GameObject barObj = Obj("StartGameBar");
		Bar = barObj.AddComponent<StartGameBar>();
		Bar.Board = Obj("Board", barObj.transform);
		Bar.TextLabel = Add<tk2dTextMesh>("Level", Bar.Board.transform);
		Bar.Back = Obj("Back", barObj.transform);
		Bar.DI = Obj("DI", Bar.Board.transform).transform;
		Bar.Guan = Obj("Guan", Bar.Board.transform).transform;
		Bar.LevelEffect = Obj("LevelEffect", barObj.transform).transform;
		Add<ParticleSystem>("GK", Bar.LevelEffect);
		Obj("kaishi1", Bar.LevelEffect).SetActive(false);
		Obj("kaishi2", Bar.LevelEffect).SetActive(false);
		Bar.Start = Obj("Start", Bar.Board.transform);
		Bar.End = Obj("End", Bar.Board.transform);
		EngineHost.Place(barObj);

		EnemyControl waves = Add<EnemyControl>("EnemyControl");
		waves.EnemyPanel = EnemyPanel;
		waves.FightNextSection = Obj("FightNextSection", waves.transform);
		EngineHost.Place(waves.gameObject);
		return waves;
	}

	// The HUD as the scene wires it: "GameUI" [GameUIControl] with the HUD box, the pause,
	// jewel-shop, revive, score and story boxes and the tutorial.
	static GameUIControl LayHud()
	{
		GameUIControl ui = Add<GameUIControl>("GameUI");
		Transform root = ui.transform;
		ui.JewelShowCount = Add<tk2dTextMesh>("Count", Obj("JewelCount", root).transform).transform;
		ui.GoldenShowCount = Add<tk2dTextMesh>("GoldenCount", root);
		ui.BlackBoard = Add<tk2dSprite>("BlackBoard", root).gameObject;
		ui.Tutorial = Add<GameTutorial>("Tutorial", root);

		GameUIDataManage hud = Add<GameUIDataManage>("GameUIBox", root);
		ui.GameUIbox = hud.gameObject;
		hud.MineCount = Add<tk2dTextMesh>("MineCount", hud.transform);
		hud.MineCount.text = "0I0";
		hud.WaveProcess = Add<WaveProcess>("WaveProcess", hud.transform);
		hud.WaveProcessText = Add<tk2dTextMesh>("WaveProcessText", hud.transform);
		hud.EnemyLeftText = Add<tk2dTextMesh>("EnemyLeftText", hud.transform);
		hud.SpeedUp = HudButton("SpeedUp", hud.transform, hud.gameObject, "SpeedUpOnClick").gameObject.AddComponent<tk2dSprite>();
		hud.AllKill = HudButton("AllKill", hud.transform, hud.gameObject, "AllKillOnClick").gameObject.AddComponent<tk2dSprite>();
		hud.AllKillCostNum = Add<tk2dTextMesh>("Cost", hud.AllKill.transform);
		hud.Pause = HudButton("Pause", hud.transform, hud.gameObject, "PauseOnClick").transform;
		hud.MapScale = HudButton("MapScale", hud.transform, hud.gameObject, "MapScaleOnClick").transform;
		hud.SelfCar = Obj("SelfCar", hud.transform).transform;
		hud.SelfTank = Obj("SelfTank", hud.transform).transform;
		hud.SelfPlane = Obj("SelfPlane", hud.transform).transform;
		// The buttons along the screen's edges: the unit buttons bottom left, speed-up, nuke and pause right.
		hud.SpeedUp.transform.position = new Vector3(420, -300, 0);
		hud.AllKill.transform.position = new Vector3(420, -200, 0);
		hud.Pause.position = new Vector3(420, 280, 0);
		int slot = 0;
		foreach (Transform icon in new[] { hud.SelfCar, hud.SelfTank, hud.SelfPlane })
		{
			icon.position = new Vector3(-420 + 100 * slot++, -300, 0);
			Obj("Chosen", icon);
			HudButton(icon.name + "Btn", icon, hud.gameObject, "Select" + icon.name);
		}

		PauseDataManage pause = Add<PauseDataManage>("PauseBox", root);
		ui.PauseBox = pause.gameObject;
		pause.MainMenu = HudButton("MainMenu", pause.transform, pause.gameObject, "MainMenuOnClick").gameObject;
		pause.MainMenu.AddComponent<tk2dSprite>();
		Add<tk2dSprite>("Word", pause.MainMenu.transform);
		HudButton("Close", pause.transform, pause.gameObject, "PauseCloseOnClick");
		HudButton("ReplayGame", pause.transform, pause.gameObject, "ReplayGameOnClick");

		GameJewelShopDataManage shop = Add<GameJewelShopDataManage>("JewelShop", root);
		ui.JewelShop = shop.gameObject;
		shop.JewelShopItemContainer = Obj("Items", shop.transform).transform;
		HudButton("Close", shop.transform, shop.gameObject, "CloseJewelShop");
		// The spinner that holds the input while a row's payment is asked for.
		ui.WaitLoadingObj = Add<WaitLoading>("WaitLoading", root);
		ui.WaitLoadingObj.Front = Obj("Front", ui.WaitLoadingObj.transform).transform;

		RebornControl reborn = Add<RebornControl>("RebornBox", root);
		ui.RebornBox = reborn.gameObject;
		reborn.RebornCost = Add<tk2dTextMesh>("Cost", reborn.transform);
		reborn.RebornCountNum = Add<tk2dTextMesh>("Count", reborn.transform);
		reborn.Sure = HudButton("Sure", reborn.transform, reborn.gameObject, "SureRebornOnClick").collider;
		HudButton("Cancel", reborn.transform, reborn.gameObject, "CancleRebornOnClick");

		// The story dialog takes taps once a line has slid in (StoryDialog turns its collider on).
		tk2dUIItem dialog = HudButton("StoryDialog", root, null, "DialogOnClick");
		dialog.collider.enabled = false;
		StoryDialog story = dialog.gameObject.AddComponent<StoryDialog>();
		ui.StoryDialog = story.gameObject;
		story.SelfActor = Actor("SelfActor", story.transform, new Vector3(-1000, -390, 0));
		story.EnemyActor = Actor("EnemyActor", story.transform, new Vector3(1000, -390, 0));

		ui.ScoreBox = Add<ScoreDataManage>("ScoreBox", root).gameObject;
		ScoreBox(ui);
		// The HUD takes taps on the UI layer, its dialogs on the dialog layer.
		LoadingScene.Layer(ui.gameObject, 9);
		foreach (GameObject box in new[] { ui.PauseBox, ui.JewelShop, ui.RebornBox, ui.ScoreBox, ui.StoryDialog })
			LoadingScene.Layer(box, 10);
		foreach (GameObject box in new[] { ui.PauseBox, ui.JewelShop, ui.RebornBox, ui.ScoreBox, ui.WaitLoadingObj.gameObject })
			box.SetActive(false);
		return ui;
	}

	// A HUD button: a tk2dUIItem with its collider whose tap sends method to target.
	static tk2dUIItem HudButton(string name, Transform parent, GameObject target, string method)
	{
		tk2dUIItem b = Add<tk2dUIItem>(name, parent);
		b.gameObject.AddComponent<BoxCollider>();
		b.sendMessageTarget = target ?? b.gameObject;
		b.SendMessageOnClickMethodName = method;
		return b;
	}

	// A side of the story dialog, waiting off screen at hidden: the portrait and the line.
	static GameObject Actor(string name, Transform parent, Vector3 hidden)
	{
		StoryDialogItem item = Add<StoryDialogItem>(name, parent);
		item.transform.localPosition = hidden;
		item.ActorSprite = Add<tk2dSprite>("Actor", item.transform);
		item.DialogContent = LoadingScene.Text("Content", item.transform).gameObject;
		return item.gameObject;
	}

	// The result box's win and lose panels: the three star rows, the star lights, four gift slots,
	// the tip, the gold count, and the lose panel's skill button.
	static void ScoreBox(GameUIControl ui)
	{
		EngineHost.AddPrefab("Public/TextOutline", LoadingScene.Text("TextOutline", null).gameObject);
		ScoreDataManage score = ui.ScoreBox.GetComponent<ScoreDataManage>();
		score.ResultSprite = Add<tk2dSprite>("Result", score.transform);
		score.BottomBtn = Obj("BottomBtn", score.transform).transform;
		foreach (string button in new[] { "NextLevel", "ReplayGame", "MainMenu", "UpgradeWeapon" })
			HudButton(button, score.BottomBtn, score.gameObject, button + "OnClick");
		score.SpeedUpBox = HudButton("SpeedUpBox", score.transform, score.gameObject, "SpeedUp").GetComponent<BoxCollider>();
		WinDataManage win = score.winData = Add<WinDataManage>("Win", score.transform);
		win.TipSprite = Add<tk2dSprite>("Tip", win.transform);
		win.GoldenNum = LoadingScene.Text("GoldenNum", win.transform).gameObject;
		win.GoldenBg = Add<tk2dSlicedSprite>("GoldenBg", win.transform);
		win.WinPS = Add<ParticleSystem>("WinPS", win.transform);
		win.StarsLight = Obj("StarsLight", win.transform).transform;
		win.ContentList = Obj("ContentList", win.transform).transform;
		win.GiftList = Obj("GiftList", win.transform).transform;
		for (int i = 0; i < 3; i++)
		{
			GameObject light = Obj(i.ToString(), win.StarsLight);
			Add<ParticleSystem>("PS", light.transform);
			light.SetActive(false);
			StarItem star = Add<StarItem>(i.ToString(), win.ContentList);
			star.ContentText = LoadingScene.Text("Content", star.transform).gameObject;
			star.PercentText = LoadingScene.Text("Percent", star.transform).gameObject;
			star.ContentText.AddComponent<TextOutline>();
			star.PercentText.AddComponent<TextOutline>();
			star.ProgressBar = Add<TaskProgressBar>("Bar", star.transform);
			star.ProgressBar.UpBar = Add<tk2dClippedSprite>("Up", star.ProgressBar.transform);
			star.LightStar = Obj("Light", star.transform);
			star.StarPS = Add<ParticleSystem>("PS", star.transform);
		}
		for (int i = 0; i < 4; i++)
		{
			GiftItemData gift = Add<GiftItemData>("GiftItem" + i, win.GiftList);
			gift.GiftSprite = Add<tk2dSprite>("Sprite", gift.transform);
			gift.StarTran = Obj("Stars", gift.transform).transform;
			for (int j = 0; j < 5; j++)
				Obj("Star" + j, gift.StarTran);
			gift.gameObject.SetActive(false);
		}
		win.TipSprite.gameObject.SetActive(false);
		win.GoldenNum.SetActive(false);
		LoseDataManage lose = score.loseData = Add<LoseDataManage>("Lose", score.transform);
		lose.UpgradeSkill = HudButton("UpgradeSkill", lose.transform, score.gameObject, "UpgradeSkillOnClick").transform;
		lose.UpgradeSkill.gameObject.AddComponent<tk2dSprite>();
		Add<tk2dSprite>("Word", lose.UpgradeSkill);
	}

	// "FightScene/UI/JewelShopItem": a row of the fight's jewel shop.
	static GameObject JewelShopItem()
	{
		GameJewelShopItem item = EngineHost.NewPrefab("JewelShopItem").AddComponent<GameJewelShopItem>();
		item.ShopType = Add<tk2dSprite>("ShopType", item.transform);
		item.Num = LoadingScene.Text("Num", item.transform).gameObject;
		item.CostNum = LoadingScene.Text("CostNum", item.transform).gameObject;
		item.gameObject.AddComponent<BoxCollider>();
		Button(item.gameObject, item.gameObject, "JewelShopItemOnClick", "");
		LoadingScene.Layer(item.gameObject, 10);
		return item.gameObject;
	}

	// "Public/TutorialPrefab": the finger, the click box that a tap sends to TutorialClickBox, the
	// dark back box, the focus frame and the dialogue.
	public static GameObject TutorialPrefab()
	{
		GameObject go = EngineHost.NewPrefab("TutorialPrefab");
		TutorialPrefab parts = go.AddComponent<TutorialPrefab>();
		parts.Finger = Obj("Finger", go.transform);
		Obj("Hand", Add<Animator>("Animation", parts.Finger.transform).transform);
		parts.ClickBox = HudButton("ClickBox", go.transform, null, "OnClick").gameObject;
		parts.ClickBox.AddComponent<TutorialClickBox>();
		// It takes taps once its lesson has started (Tutorial turns its collider on).
		parts.ClickBox.collider.enabled = false;
		parts.BackBox = Obj("BackBox", go.transform);
		parts.FocusBox = Obj("FocusBox", go.transform);
		parts.Dialogue = Add<TutorialDialogue>("Dialogue", go.transform);
		parts.Dialogue.Text = LoadingScene.Text("Text", parts.Dialogue.transform);
		parts.Dialogue.Actor = Add<tk2dSprite>("Actor", parts.Dialogue.transform);
		LoadingScene.Layer(go, 8);
		return go;
	}

	// A building of the "Base" kind at a build spot, wired as the prefab is, not yet built.
	public static T Building<T>(string name) where T : IBase
	{
		GameObject go = Obj(name);
		go.tag = "Base";
		go.AddComponent<BoxCollider>();
		go.AddComponent<tk2dUIItem>();
		go.AddComponent<BasePlatform>();
		T b = go.AddComponent<T>();
		b.ShadowSprit = Add<tk2dSprite>("Shadow", go.transform);
		b.BodySprite = Add<tk2dSprite>("Body", go.transform);
		b.BloodTras = Obj("Blood", go.transform).transform;
		b.Guns = Obj("Guns", go.transform).transform;
		for (int i = 0; i < 5; i++)
			Obj("Fire", Add<tk2dSprite>("Gun" + i, b.Guns).transform);
		b.Stars = Obj("Stars", go.transform).transform;
		for (int i = 0; i < 5; i++)
			Obj("Star" + i, b.Stars);
		b.UpgradeTips = Obj("UpgradeTips", go.transform);

		BaseBuildingWeaponDamageCal cal = go.AddComponent<BaseBuildingWeaponDamageCal>();
		cal.MyBase = b;
		cal.BaseSpriteObj = b.BodySprite.gameObject;
		cal.Guns = b.Guns;
		cal.Bloodtk2dClippedSprite = Add<tk2dClippedSprite>("Bar", b.BloodTras);
		cal.Fire = Obj("BaseFire", go.transform);
		b.DamageCal = cal;

		Base unitBase = b as Base;
		if (unitBase != null)
		{
			unitBase.ParticleObj = Obj("Particle", go.transform);
			unitBase.ParticleEffect = unitBase.ParticleObj.AddComponent<ParticleSystem>();
		}
		return b;
	}

	// The parts every own unit has: its collider, weapon, move, shape, blood bar and damage table.
	public static W Body<W, M>(GameObject go) where W : Weapon where M : WeaponMove
	{
		go.tag = "SelfWeapon";
		Shape(go, 30);
		W w = go.AddComponent<W>();
		w.Move = go.AddComponent<M>();
		w.Move.MyWeapon = w;
		w.Shape = go.AddComponent<WeaponShape>();
		w.Shape.WeaponSprite = go.AddComponent<tk2dSprite>();
		w.Shape.AnimController = go.AddComponent<tk2dSpriteAnimator>();
		w.Shape.SelectedEffectSprite = Add<tk2dSprite>("Selected", go.transform).gameObject;
		w.Shape.SelectedEffectSprite.AddComponent<MeshRenderer>();
		w.WeaponBlood = Obj("Blood", go.transform);
		SelfWeaponDamageCal cal = go.AddComponent<SelfWeaponDamageCal>();
		cal.MyWeapon = w;
		cal.WeaponBlood = w.WeaponBlood;
		cal.Bloodtk2dClippedSprite = Add<tk2dClippedSprite>("Bar", w.WeaponBlood.transform);
		w.DamageCal = cal;
		return w;
	}

	// A body's collider of that radius.
	public static SphereCollider Shape(GameObject go, float radius)
	{
		SphereCollider c = go.AddComponent<SphereCollider>();
		c.radius = radius;
		return c;
	}

	// An own unit prefab: cars and tanks carry one gun head, planes one missile head with the scope,
	// launcher and reloader.
	static Transform Unit(string name, bool plane)
	{
		GameObject go = EngineHost.NewPrefab(name);
		Weapon w = plane ? Body<Weapon, PlaneMove>(go) : Body<Weapon, WeaponMove>(go);
		w.Heads = w.Shape.Heads = Obj("Heads", go.transform).transform;
		if (plane)
			MissileHead<SelfWeaponScope>(w);
		else
			Gun<SelfWeaponScope>(w, "Head0");
		return go.transform;
	}

	// A plane's missile head "Head0": muzzle, reach, launcher, scope, and the reloader that parks a
	// missile on the muzzle.
	static void MissileHead<TScope>(Weapon w) where TScope : WeaponScope
	{
		GameObject head = Obj("Head0", w.Heads);
		Obj("FirePos", head.transform);
		head.AddComponent<SphereCollider>().isTrigger = true;
		WeaponMissieAttack attack = head.AddComponent<WeaponMissieAttack>();
		TScope scope = head.AddComponent<TScope>();
		scope.WeaponScript = w;
		scope.Attack = attack;
		CheckMissile reload = head.AddComponent<CheckMissile>();
		reload.weapon = w;
		reload.MissiAttack = attack;
	}

	// "MineWeapon": an own miner, with its load of ore and its dust.
	static Transform Miner()
	{
		GameObject go = EngineHost.NewPrefab("MineWeapon");
		MineWeapon w = Body<MineWeapon, MineWeaponMove>(go);
		go.collider.isTrigger = true;
		w.LittleMine = Add<tk2dSprite>("LittleMine", go.transform).transform;
		w.ParticleEffect = Add<ParticleSystem>("Particle", go.transform);
		return go.transform;
	}

	// An enemy unit prefab: body, shield, health bar, gun heads (none yet) and the edge mark.
	public static EnemyWeapon EnemyBody<M>(string name) where M : WeaponMove
	{
		return EnemyBody(EngineHost.NewPrefab(name), go => go.AddComponent<M>());
	}

	// The same on go, moved by what move adds; a part of a bigger enemy (null) moves with it.
	static EnemyWeapon EnemyBody(GameObject go, Func<GameObject, WeaponMove> move)
	{
		go.tag = "EnemyWeapon";
		Shape(go, 30).isTrigger = true;
		EnemyWeapon w = go.AddComponent<EnemyWeapon>();
		if (move != null)
		{
			w.Move = move(go);
			w.Move.MyWeapon = w;
		}
		w.Shape = go.AddComponent<WeaponShape>();
		w.Shape.WeaponSprite = go.AddComponent<tk2dSprite>();
		w.Shape.AnimController = go.AddComponent<tk2dSpriteAnimator>();
		w.Shield = Obj("Shield", go.transform);
		EnemyWeaponDamageCal cal = go.AddComponent<EnemyWeaponDamageCal>();
		cal.WeaponBlood = Obj("Blood", go.transform);
		cal.Bloodtk2dClippedSprite = Add<tk2dClippedSprite>("Bar", cal.WeaponBlood.transform);
		w.DamageCal = cal;
		w.WeaponBlood = cal.WeaponBlood;
		w.Heads = Obj("GunHeads", go.transform).transform;
		w.Shape.Heads = w.Heads;
		go.AddComponent<EnemyMarkMove>();
		return w;
	}

	// A gun head: sprite, muzzle, reach, scope and turret.
	public static void Gun<TScope>(Weapon w, string name) where TScope : WeaponScope
	{
		GameObject head = Obj(name, w.Heads);
		head.AddComponent<tk2dSprite>();
		Obj("FirePos", head.transform);
		head.AddComponent<SphereCollider>().isTrigger = true;
		TScope scope = head.AddComponent<TScope>();
		scope.WeaponScript = w;
		scope.Attack = head.AddComponent<WeaponNormalAttack>();
	}

	// An enemy car: the body with one gun.
	static Transform Enemy(string name)
	{
		EnemyWeapon w = EnemyBody<EnemyWeaponMove>(name);
		Gun<EnemyWeaponScope>(w, "Head0");
		return w.transform;
	}

	// An enemy plane (213101): the body with a missile head and the two propellers its shape sets.
	static Transform EnemyPlane(string name)
	{
		EnemyWeapon w = EnemyBody<EnemyPlaneMove>(name);
		MissileHead<EnemyWeaponScope>(w);
		Propellers(w);
		return w.transform;
	}

	// The two propellers a plane's shape sets.
	static void Propellers(Weapon w)
	{
		w.Shape.Propeller = new[] { Obj("Propeller0", w.transform).transform, Obj("Propeller1", w.transform).transform };
	}

	// "EnemyComBoss" (218101) [EnemyConBoss, EnemyComMove]: three escort planes (213101) under
	// "Children" turning round the centre, which merge into the boss ship "EnemyPlaneBoss" with its
	// three guns (its child 3 is its shadow); the merge bar and its particles.
	static Transform ComBoss()
	{
		GameObject go = EngineHost.NewPrefab("EnemyComBoss");
		EnemyConBoss boss = go.AddComponent<EnemyConBoss>();
		boss.Move = go.AddComponent<EnemyComMove>();
		boss.Move.MyWeapon = boss;
		go.AddComponent<EnemyMarkMove>();
		boss.CenterPoint = Obj("CenterPoint", go.transform).transform;
		boss.TimeArticle = Add<tk2dClippedSprite>("TimeArticle", Obj("TimeBar", go.transform).transform);
		boss.ParticleEffect = Add<ParticleSystem>("Particle", go.transform);

		EnemyWeapon ship = EnemyBody(Obj("EnemyPlaneBoss", go.transform), null);
		for (int i = 0; i < 3; i++)
			Gun<EnemyWeaponScope>(ship, "Head" + i);
		Add<tk2dSprite>("Shadow", ship.transform);
		boss.EnemyPlaneBoss = ship.transform;
		boss.BossWeapon = ship;
		ship.Move = boss.Move;
		boss.BossSprite = new[] { ship.Shape.WeaponSprite };

		boss.Children = Obj("Children", go.transform).transform;
		boss.ChildrenWeapon = new EnemyWeapon[3];
		boss.ChildrenSprite = new tk2dSprite[3];
		for (int i = 0; i < 3; i++)
		{
			EnemyWeapon escort = boss.ChildrenWeapon[i] = EnemyBody(Obj("Child" + i, boss.Children), null);
			MissileHead<EnemyWeaponScope>(escort);
			Propellers(escort);
			boss.ChildrenSprite[i] = escort.Shape.WeaponSprite;
		}
		foreach (EnemyWeapon part in new[] { ship, boss.ChildrenWeapon[0], boss.ChildrenWeapon[1], boss.ChildrenWeapon[2] })
		{
			EnemyWeaponDamageCal cal = (EnemyWeaponDamageCal)part.DamageCal;
			cal.EnemyBossChildren = boss.Children;
			cal.EnemyBoss = ship.transform;
		}
		return go.transform;
	}

	// "EnemyMark": an enemy's mark on the edge of the screen.
	static Transform Mark()
	{
		GameObject go = EngineHost.NewPrefab("EnemyMark");
		EnemyMark mark = go.AddComponent<EnemyMark>();
		mark.EnemySprite = Add<tk2dSprite>("Enemy", go.transform);
		mark.ShapeTran = Obj("Shape", go.transform).transform;
		mark.CircleSprite = Add<tk2dSprite>("Circle", mark.ShapeTran);
		mark.TriangleSprite = Add<tk2dSprite>("Triangle", mark.ShapeTran);
		return go.transform;
	}

	// "Mine": an ore deposit the miners empty.
	static Transform Deposit()
	{
		GameObject go = EngineHost.NewPrefab("Mine");
		go.tag = "Mine";
		Shape(go, 25).isTrigger = true;
		Mine mine = go.AddComponent<Mine>();
		mine.ShapeSprite = go.AddComponent<tk2dSprite>();
		mine.SelectedEffectSprite = Add<tk2dSprite>("Selected", go.transform).gameObject;
		mine.SelectedEffectSprite.AddComponent<MeshRenderer>();
		mine.WeaponBlood = Obj("Blood", go.transform);
		SupplyDamageCal cal = go.AddComponent<SupplyDamageCal>();
		cal.MineScript = mine;
		cal.WeaponBlood = mine.WeaponBlood;
		cal.Bloodtk2dClippedSprite = Add<tk2dClippedSprite>("Bar", mine.WeaponBlood.transform);
		mine.DamageCal = cal;
		Button(go, go, "OnClick", "OnDown");
		LoadingScene.Layer(go, 12);
		return go.transform;
	}

	// "Supply": a crate the miners tow home, where it heals the base.
	static Transform Supply()
	{
		GameObject go = EngineHost.NewPrefab("Supply");
		go.tag = "Supply";
		Shape(go, 25).isTrigger = true;
		Supply sup = go.AddComponent<Supply>();
		sup.MyMove = go.AddComponent<Move>();
		sup.MySprite = go.AddComponent<tk2dSprite>();
		sup.SelectedEffectSprite = Add<tk2dSprite>("Selected", go.transform).gameObject;
		sup.SelectedEffectSprite.AddComponent<MeshRenderer>();
		sup.ShadowTrans = Add<tk2dSprite>("Shadow", go.transform).transform;
		sup.WeaponBlood = Obj("Blood", go.transform);
		SupplyDamageCal cal = go.AddComponent<SupplyDamageCal>();
		cal.SupplyScript = sup;
		cal.WeaponBlood = sup.WeaponBlood;
		cal.Bloodtk2dClippedSprite = Add<tk2dClippedSprite>("Bar", sup.WeaponBlood.transform);
		sup.DamageCal = cal;
		Button(go, go, "OnClick", "OnDown");
		LoadingScene.Layer(go, 12);
		return go.transform;
	}

	// A shot: its reach and its script.
	static Transform Bullet<T>(string name) where T : Component
	{
		GameObject go = EngineHost.NewPrefab(name);
		Shape(go, 5).isTrigger = true;
		go.AddComponent<T>();
		return go.transform;
	}

	// A shot with its sprite.
	static Transform Shot<T>(string name) where T : Component
	{
		Transform shot = Bullet<T>(name);
		Add<tk2dSprite>("Sprite", shot);
		return shot;
	}

	// A tk2dUIItem on item sending its tap and press to target.
	static void Button(GameObject item, GameObject target, string click, string down)
	{
		tk2dUIItem button = item.GetComponent<tk2dUIItem>() ?? item.AddComponent<tk2dUIItem>();
		button.sendMessageTarget = target;
		button.SendMessageOnClickMethodName = click;
		button.SendMessageOnDownMethodName = down;
	}

	// A pool, placed (it joins PoolManager.Pools by its name).
	static SpawnPool Pool(string name)
	{
		SpawnPool pool = Add<SpawnPool>(name);
		EngineHost.Place(pool.gameObject);
		return pool;
	}

	// count points in a row at height y, 100 apart from x -350.
	static Transform[] Points(string name, Transform parent, int count, float y)
	{
		Transform[] points = new Transform[count];
		for (int i = 0; i < count; i++)
		{
			points[i] = Obj(name + i, parent).transform;
			points[i].position = new Vector3(-350 + 100 * i, y, 0);
		}
		return points;
	}

	// count points on a circle round the main base, the first at the top, going clockwise.
	static Transform[] Ring(string name, float radius, int count)
	{
		GameObject ring = Obj(name + "Ring");
		Transform[] points = new Transform[count];
		for (int i = 0; i < count; i++)
		{
			points[i] = Obj(name + i, ring.transform).transform;
			float a = Mathf.PI / 2 - 2 * Mathf.PI * i / count;
			points[i].position = new Vector3(radius * Mathf.Cos(a), radius * Mathf.Sin(a), 0);
		}
		EngineHost.Place(ring);
		return points;
	}

	// An object under parent (a root if none), in the scene once its root is placed.
	static GameObject Obj(string name, Transform parent = null)
	{
		return LoadingScene.Child(name, parent).gameObject;
	}

	// The same, with a component T.
	static T Add<T>(string name, Transform parent = null) where T : Component
	{
		return Obj(name, parent).AddComponent<T>();
	}
}
