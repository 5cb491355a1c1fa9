using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// The UIScene (lobby) as a scene file would lay it out: the "tk2dCamera" [tk2dUICamera, tk2dCamera]
// and the "UIControl" with every box and the managers on them, so that UIControl.Awake runs the
// lobby's own start (InitAllData). Fields a scene sets are filled by Wire with children named after
// them (plain objects carry a TextMesh with TextLayer, as many are texts); what a script looks up
// by child name or index, the buttons' wiring and the prefabs are built here or by the test.
public static class UIScene
{
	public static UIControl UI;
	// The lobby's boxes, one up at a time over the level map.
	public static GameObject[] Boxes;

	// Components put on the child made for a GameObject/Transform field of this name.
	static readonly Dictionary<string, Type[]> Parts = new Dictionary<string, Type[]>
	{
		{ "LevelSelectBox", new[] { typeof(FunctionDataManage) } },
		{ "MoneyBox", new[] { typeof(MoneyBoxDataManage) } },
		{ "JewelShop", new[] { typeof(JewelShopDataManage) } },
		{ "GoldenShop", new[] { typeof(GoldenShopDataManage) } },
		{ "Achievement", new[] { typeof(NewAchievementDataManage) } },
		{ "SettingBox", new[] { typeof(SettingDataManage) } },
		{ "AwardBox", new[] { typeof(EMailDataManage) } },
		{ "SkillBox", new[] { typeof(SkillDataManage) } },
		{ "SignInBox", new[] { typeof(SignInDataManage) } },
		{ "UpgradeBox", new[] { typeof(UpgradeDataManage) } },
		{ "StartGameBox", new[] { typeof(SelectLevelDataManage) } },
		{ "LotteryBox", new[] { typeof(LotteryDataManage) } },
		{ "PackageBox", new[] { typeof(PackageDataManage), typeof(WreckageDataManage), typeof(PackageWreckageDataManage) } },
		{ "GiftBox", new[] { typeof(GiftDataManage) } },
		{ "UpgradeNeedBox", new[] { typeof(UpgradeNeedTips) } },
		{ "GiftEffectBox", new[] { typeof(GiftEffectDataManage) } },
		{ "GameMap", new[] { typeof(LevelDataManage) } },
		{ "LockBox", new[] { typeof(LockDataManage) } },
		{ "LevelSelectBoxBoard", new[] { typeof(tk2dSprite) } },
		{ "UIBoxBoard", new[] { typeof(tk2dSprite) } },
		{ "DialogBoxBoard", new[] { typeof(tk2dSprite) } },
		{ "NewDialogBoxBoard", new[] { typeof(tk2dSprite) } },
		{ "MapScrollArea", new[] { typeof(BoxCollider) } },
		{ "BackBtn", new[] { typeof(ButtonControl) } },
		{ "ClickEffect", new[] { typeof(ParticleSystem) } },
		{ "BodySprite", new[] { typeof(tk2dSpriteAnimator) } },
		{ "BackBoard", new[] { typeof(tk2dSprite) } },
		{ "HardBtn", new[] { typeof(tk2dSprite) } },
		{ "CommonBtn", new[] { typeof(tk2dSprite) } },
	};

	// One object of these serves every field of its type (the lock board the panels share).
	static readonly Type[] SharedTypes = { typeof(LevelLockBoard), typeof(UpgradeInfo) };
	static Dictionary<Type, Component> sharedParts = new Dictionary<Type, Component>();

	// Scene names that differ from the field that holds the object.
	static readonly Dictionary<string, string> Names = new Dictionary<string, string>
	{
		{ "ObjectDetailScript", "ObjectDetailBox" },
	};

	// The lobby's objects and prefabs for the player's profile as PlayerData holds it; the cloud's
	// BmobUnityNet is not the scene's (the LoadingScene's persists). `before` may change the profile,
	// the layout or the prefabs (EngineHost.AddPrefab again) before the scene is placed.
	public static void Lay(Action<UIControl> before = null)
	{
		GameObject cam = EngineHost.NewPrefab("tk2dCamera");
		cam.AddComponent<Camera>();
		cam.AddComponent<tk2dCamera>();
		cam.AddComponent<tk2dUICamera>();
		EngineHost.Place(cam);

		Prefabs();
		sharedParts.Clear();
		UI = Wire(EngineHost.NewPrefab("UIControl").AddComponent<UIControl>());
		Menus();
		LevelMap();
		StartGameBox();
		UpgradeBox(UI.UpgradeBox.GetComponent<UpgradeDataManage>());
		DetailBox(UI.ObjectDetailScript);
		// The lock board the panels share shows over whichever of them is up.
		sharedParts[typeof(LevelLockBoard)].transform.parent = UI.transform;
		PackageDataManage package = UI.PackageBox.GetComponent<PackageDataManage>();
		LoadingScene.Child("GetEneryWord", package.GetEnergySprite.transform).gameObject.AddComponent<tk2dSprite>();
		package.GetEnergySprite.gameObject.AddComponent<BoxCollider>();
		// Get energy opens the select mode; its bar's button confirms, and so does the confirm box's.
		Button(package.GetEnergySprite.gameObject, "GetEnergyOnClick", UI.PackageBox);
		Button(LoadingScene.Child("SureGetEnergyBtn", package.SurePart.transform).gameObject, "SureGetEnergyOnClick", UI.PackageBox);
		Button(LoadingScene.Child("SureBtn", package.SureBox.transform).gameObject, "SureOnClick", package.SureBox.gameObject);
		package.PackageItemContainer.gameObject.AddComponent<Grid>();
		UI.PackageBox.GetComponent<WreckageDataManage>().WreckageContainer.gameObject.AddComponent<Grid>();
		NewAchievementDataManage achieve = UI.Achievement.GetComponent<NewAchievementDataManage>();
		foreach (Transform list in new[] { achieve.XinShouItemContainer, achieve.TiaoZhanItemContainer, achieve.MeiriItemContainer })
			Scroll(list);
		Button(achieve.GetAwardBtn, "GetBottomAwardOnClick", achieve.gameObject);
		// The achievement tabs: each title on its tab button, the first tab's list shown.
		foreach (var (name, title, click) in new[] { ("TitleOne", achieve.TitleOneText, "TitleOneOnClick"), ("TitleTwo", achieve.TitleTwoText, "TitleTwoOnClick") })
		{
			Transform btn = Kids(UI.Achievement.transform, name);
			btn.gameObject.AddComponent<BoxCollider>();
			Button(btn.gameObject, click, UI.Achievement);
			title.transform.parent = btn;
		}
		achieve.TitleOneText.transform.parent.collider.enabled = false;
		achieve.TiaoZhanItemContainer.gameObject.SetActive(false);
		Kids(UI.SignInBox.GetComponent<SignInDataManage>().SignInContain, 7, i => "SignInItem" + i, typeof(Shake), typeof(SignInItem));
		UI.LockBox.GetComponent<LockDataManage>().DescText.AddComponent<EasyFontTextMesh>();
		Button(Kids(UI.SignInBox.transform, "GetAwardBtn").gameObject, "GetSignInAwardOnClick", UI.SignInBox);
		SettingDataManage setting = UI.SettingBox.GetComponent<SettingDataManage>();
		foreach (ToggleButtonControl toggle in new[] { setting.MusicToggle, setting.SoundEffectToggle })
			Button(toggle.gameObject, "ToggleButton");
		Leaving();
		PackagePages(UI.PackageBox.GetComponent<PackageWreckageDataManage>(), package, UI.PackageBox.GetComponent<WreckageDataManage>());
		Lottery(UI.LotteryBox.GetComponent<LotteryDataManage>(), UI.GiftBox.GetComponent<GiftDataManage>());

		// Only the level map is up when the scene opens; boxes, boards and the detail box wait, as do
		// the package's confirm bar and box and the wait spinner.
		Boxes = new[] { UI.JewelShop, UI.GoldenShop, UI.Achievement, UI.SettingBox, UI.AwardBox,
			UI.SkillBox, UI.SignInBox, UI.UpgradeBox, UI.QuitGameBox, UI.PleaseWaitBox, UI.StartGameBox, UI.LotteryBox,
			UI.PackageBox, UI.GiftBox, UI.LockBox, UI.UpgradeNeedBox, UI.ObjectDetailScript.gameObject };
		foreach (GameObject box in Boxes)
			box.SetActive(false);
		foreach (GameObject box in new[] { UI.LevelSelectBoxBoard, UI.UIBoxBoard, UI.DialogBoxBoard, UI.NewDialogBoxBoard,
			UI.GiftEffectBox, sharedParts[typeof(LevelLockBoard)].gameObject, package.SurePart.gameObject, package.SureBox.gameObject,
			UI.WaitLoadingObj.gameObject })
			box.SetActive(false);
		// The dialogs, the detail box and the energy confirm box take taps on the dialog layer.
		foreach (GameObject box in new[] { UI.JewelShop, UI.GoldenShop, UI.SignInBox, UI.QuitGameBox, UI.PleaseWaitBox,
			UI.LockBox, UI.UpgradeNeedBox, UI.StartGameBox, UI.ObjectDetailScript.gameObject, package.SureBox.gameObject })
			LoadingScene.Layer(box, 10);
		// The lessons: UITutorial starts the one of the player's level.
		EngineHost.AddPrefab("Public/TutorialPrefab", FightScene.TutorialPrefab());
		UITutorial lessons = Wire(EngineHost.NewPrefab("UITutorial").AddComponent<UITutorial>());
		Kids(lessons.WeaponStars, 5, i => "Star" + i);
		Kids(lessons.UpgradeTips.transform, "UpgradeTipsBtn").position = new Vector3(120, -300, 0);
		// The lessons' focus on the weapon tip's sure button; their ClickBox takes the tap.
		Kids(lessons.EquitmentTips.transform, "EquitmentTipsSure").gameObject.AddComponent<tk2dUIItem>().transform.localPosition = new Vector3(0, -120, 0);
		lessons.EquitmentTips.SetActive(false);
		lessons.UpgradeTips.SetActive(false);
		if (before != null) before(UI);
		EngineHost.Place(UI.gameObject);
		EngineHost.Place(lessons.gameObject);
		// The lobby's own back key.
		EngineHost.Place(EngineHost.NewPrefab("PublicSceneObject").AddComponent<PublicSceneObject>().gameObject);
	}

	// The prefabs the lobby loads: text copies and the list items with their buttons.
	static void Prefabs()
	{
		EngineHost.AddPrefab("Public/TextShadow", Text(EngineHost.NewPrefab("TextShadow")).gameObject);
		EngineHost.AddPrefab("Public/TextOutline", Text(EngineHost.NewPrefab("TextOutline")).gameObject);
		// The shop rows take taps on the dialog layer, as the open shop lets only it through.
		LoadingScene.Layer(Button(Prefab<JewelShopItem>("UIScene/JewelShop/JewelShopItem").gameObject, "JewelShopItemOnClick").gameObject, 10);
		LoadingScene.Layer(Button(Prefab<GoldenShopItem>("UIScene/GoldenShop/GoldenShopItem").gameObject, "GoldenShopItemOnClick").gameObject, 10);
		NewAchievementItem achieve = Prefab<NewAchievementItem>("UIScene/NewAchievement/NewAchieveItem");
		Button(achieve.GetAwardBtn, "GetAwardOnClick", achieve.gameObject);
		Button(Prefab<WreckageItem>("UIScene/Package/WreckageItem").gameObject, "WreckageItemOnClick");
		SkillItem skill = Prefab<SkillItem>("UIScene/Skill/NewSkillItem");
		Kids(skill.SkillLevelFront, 5, i => "Level" + i);
		skill.Cost.AddComponent<tk2dTextMesh>();
		GameObject upgradeBtn = LoadingScene.Child("SkillUpgradeBtn", skill.transform).gameObject;
		Button(upgradeBtn, "SkillItemUpdateOnClick", skill.gameObject);
		upgradeBtn.AddComponent<tk2dUITweenItem>();
		skill.MaxLevelObj.transform.parent = upgradeBtn.transform;
		PackageItem pack = Prefab<PackageItem>("UIScene/Package/PackageItem");
		pack.SelfCollider = pack.gameObject.AddComponent<BoxCollider>();
		Button(pack.gameObject, "PackageItemOnClick");
		// Chosen for energy through the overlay the select mode shows (the item's own collider is off then).
		Button(pack.SelectState, "PackageItemChooseOnClick", pack.gameObject);
		Kids(pack.Stars, 5, i => "Star" + i);
		EMailItem mail = Prefab<EMailItem>("UIScene/Award/NoticeItem");
		Button(LoadingScene.Child("GetBtn", mail.transform).gameObject, "GetAward", mail.gameObject).gameObject.AddComponent<BoxCollider>();
	}

	// The bottom bar's menu buttons, and the badges on the level box's menu buttons
	// ("AchievementBtn" and so on, the button as child 0).
	static void Menus()
	{
		// The bottom bar's buttons along the screen's foot, the level box's down its right side.
		Transform bar = UI.ButtomBox.transform;
		Menu(bar, "Equitment", "UpgradeClick").transform.position = new Vector3(-200, -280, 0);
		Menu(bar, "Package", "PackageClick").transform.position = new Vector3(0, -280, 0);
		Menu(bar, "Lottery", "LotteryClick").transform.position = new Vector3(200, -280, 0);
		Text(LoadingScene.Child("Num", LoadingScene.Child("LotteryNotePoint", bar.FindChild("Lottery"))).gameObject);
		FunctionDataManage badges = UI.LevelSelectBox.GetComponent<FunctionDataManage>();
		badges.PackageNotePoint.transform.parent = bar.FindChild("Package");
		int row = 0;
		foreach (var (name, click, badge) in new[] { ("AchievementBtn", "AcheivementClick", badges.AchievementNotePoint),
			("AwardBtn", "AwardClick", badges.AwardNotePoint), ("SkillBtn", "SkillClick", badges.SkillNotePoint) })
		{
			Transform spot = LoadingScene.Child(name, UI.LevelSelectBox.transform);
			spot.position = new Vector3(400, 200 - 100 * row++, 0);
			ButtonControl btn = Menu(spot, "Button", click);
			btn.gameObject.AddComponent<PingPongEffect>();
			badge.transform.parent = btn.transform;
		}
	}

	// The upgrade box: weapon buttons "WeaponItem01".."05" in a row, the main base panel with its button
	// "MainBaseUpGradeBtn", the weapon panel with "UpGradeBtn" and the arrows "LeftBtn"/"RightBtn"
	// through the weapons of a kind; heads, stars and shadowed gains. The lessons' buttons stand off
	// the level map's column (x 0).
	static void UpgradeBox(UpgradeDataManage upgrade)
	{
		int x = -360;
		foreach (Transform t in Kids(upgrade.Weapon.ItemContainer, 5, i => "WeaponItem0" + (i + 1), typeof(BoxCollider), typeof(WeaponItem)))
		{
			t.position = new Vector3(x += 150, 150, 0);
			Button(t.gameObject, "WeaponItemClick");
			Kids(t.GetComponent<WeaponItem>().Heads, 3, i => "Head" + i, typeof(tk2dSprite));
		}
		MainBaseInfo main = upgrade.MainBaseInfoBox;
		Kids(main.Heads, 3, i => "Head" + i, typeof(tk2dSprite));
		Kids(main.StarsFont, 5, i => "Star" + i, typeof(tk2dSprite));
		main.MainBase.gameObject.AddComponent<Shake>();
		Button(LoadingScene.Child("MainBaseUpGradeBtn", main.transform).gameObject, "MainBaseUpgradeOnClick", main.gameObject).transform.position = new Vector3(250, -200, 0);
		UpgradeInfo info = upgrade.UpgradeInfoBox;
		foreach (GameObject t in new[] { info.BaseHPEffectText, info.FighterPowerEffectText, info.FighterSpeedEffectText })
			Shadow(t);
		Kids(info.Heads, 3, i => "Head" + i, typeof(tk2dSprite));
		Kids(info.StarsFont, 5, i => "Star" + i);
		Kids(info.ShengjieWeaponStars, 5, i => "Star" + i);
		info.Base.gameObject.AddComponent<Shake>();
		Button(LoadingScene.Child("UpGradeBtn", info.transform).gameObject, "BaseUpgradeOnClick", info.gameObject).transform.position = new Vector3(250, -150, 0);
		Button(info.LeftBtn, "LeftBtnOnClick", info.gameObject);
		Button(info.RightBtn, "RightBtnOnClick", info.gameObject);
	}

	// The level map: 40 level buttons "LevelItem01".. down the map content, 100 apart, and the four
	// cloud groups.
	static void LevelMap()
	{
		LevelDataManage map = UI.GameMap.GetComponent<LevelDataManage>();
		map.LevelItemContainer.parent = map.MapContent;
		Kids(map.Clouds, 4, i => "Cloud" + i);
		for (int i = 0; i < 40; i++)
		{
			LevelItem item = LoadingScene.Child("LevelItem0" + (i + 1), map.LevelItemContainer).gameObject.AddComponent<LevelItem>();
			item.transform.localPosition = new Vector3(0, -100 * i, 0);
			item.boxCollider = item.gameObject.AddComponent<BoxCollider>();
			item.tk2duiItem = item.gameObject.AddComponent<tk2dUIItem>();
			Kids(Wire(item).Star, 3, j => "Star" + j, typeof(tk2dSprite));
		}
	}

	// The level box: three stars, boss slots "0" "1", enemy slots "0".."5", gifts GiftItem0..4
	// with five stars each, the hard-mode tip, the Common/Hard buttons (sprite, label, light) and
	// "StartGame" (a ButtonControl, as the tutorials find and click it).
	static void StartGameBox()
	{
		SelectLevelDataManage box = UI.StartGameBox.GetComponent<SelectLevelDataManage>();
		Kids(box.StarsLight, 3, i => "Star" + i);
		Kids(box.BossTypeTran, 2, i => i.ToString(), typeof(EnemyItem));
		Kids(box.EnemyTypeTran, 6, i => i.ToString(), typeof(EnemyItem));
		foreach (Transform gift in Kids(box.GiftTypeTran, 5, i => "GiftItem" + i, typeof(GiftItemData)))
			Kids(gift.GetComponent<GiftItemData>().StarTran, 5, i => "Star" + i);
		Text(Kids(box.HardModelTip, "Tip").gameObject);
		foreach (GameObject btn in new[] { box.HardBtn, box.CommonBtn })
		{
			LoadingScene.Child("Label", btn.transform).gameObject.AddComponent<tk2dSprite>();
			LoadingScene.Child("Light", btn.transform);
		}
		Button(box.HardBtn, "HardBtnOnClick", UI.StartGameBox);
		Button(box.CommonBtn, "CommonBtnOnClick", UI.StartGameBox);
		Menu(UI.StartGameBox.transform, "StartGame", "StartGame").transform.localPosition = new Vector3(200, -200, 0);
	}

	// The buttons that leave or close a box, the shops' "+" on the money bar, the setting and
	// sign-in buttons: the back button "BackBtn/BackButton" (its ButtonControl on BackBtn, as the
	// back key runs it), each box's own "SureBtn", "CancelBtn"/"CancleBtn", "CloseBtn".
	static void Leaving()
	{
		Button(Kids(UI.BackBtn.transform, "BackButton").gameObject, "Click", UI.BackBtn.gameObject);
		foreach (var (box, name, click) in new[] { (UI.BackBtn.gameObject, "SettingButton", "SettingClick"), (UI.SettingBox, "CloseBtn", "SettingCloseClick"),
			(UI.LockBox, "SureBtn", "LockBoxSureClick"), (UI.StartGameBox, "CloseBtn", "StartGameCloseClick"),
			(UI.QuitGameBox, "SureBtn", "QuitGameSureClick"), (UI.QuitGameBox, "CancelBtn", "QuitGameCancelClick"),
			(UI.PleaseWaitBox, "SureBtn", "PleaseWaitSureClick"), (UI.LevelSelectBox, "SignInBtn", "SignInClick"),
			(UI.MoneyBox, "GoldenPlus", "GoldenPlusClick"), (UI.MoneyBox, "JewelPlus", "JewelPlusClick"),
			(UI.GoldenShop, "CloseBtn", "GoldenCloseClick"), (UI.JewelShop, "CloseBtn", "JewelCloseClick") })
			Menu(box.transform, name, click);
		// Along the top the back and setting buttons on the left, the shops' "+" on the right; sign-in
		// under the level box's menu buttons.
		UI.BackBtn.transform.position = new Vector3(-420, 280, 0);
		Kids(UI.BackBtn.transform, "SettingButton").localPosition = new Vector3(100, 0, 0);
		Kids(UI.MoneyBox.transform, "GoldenPlus").position = new Vector3(150, 280, 0);
		Kids(UI.MoneyBox.transform, "JewelPlus").position = new Vector3(350, 280, 0);
		Kids(UI.LevelSelectBox.transform, "SignInBtn").position = new Vector3(400, -100, 0);
		Button(Kids(UI.UpgradeNeedBox.transform, "SureBtn").gameObject, "SureOnClick", UI.UpgradeNeedBox);
		Button(Kids(UI.UpgradeNeedBox.transform, "CancleBtn").gameObject, "CancleOnClick", UI.UpgradeNeedBox);
	}

	// The package's two pages, each list on its page (the wreckage page waits off to the right), the
	// tabs "ToPackage"/"ToWreckage" with the colliders they switch, the page arrows the pages share,
	// the back button "Back" and the energy confirm box's "CancleBtn".
	static void PackagePages(PackageWreckageDataManage box, PackageDataManage package, WreckageDataManage wreckage)
	{
		foreach (Transform t in new[] { package.ScrollableArea.transform, package.PackageItemContainer, package.PagePoint })
			t.parent = box.Package;
		foreach (Transform t in new[] { wreckage.ScrollableArea.transform, wreckage.WreckageContainer, wreckage.PagePoint })
			t.parent = box.Wreckage;
		box.Wreckage.localPosition = new Vector3(1000, 0, 0);
		box.Wreckage.gameObject.SetActive(false);
		package.Left = wreckage.Left = box.LeftBtn;
		package.Right = wreckage.Right = box.RightBtn;
		box.LeftBtn.SetActive(false);
		foreach (var (button, click) in new[] { (box.ToPackage, "ChangeToPackageOnClick"), (box.ToWreckage, "ChangeToWreckageOnClick"),
			(box.LeftBtn, "LeftBtnOnClick"), (box.RightBtn, "RightBtnOnClick"), (package.Back.gameObject, "BackOnClick") })
			Button(button, click, box.gameObject);
		box.ToPackage.AddComponent<BoxCollider>().enabled = false;
		box.ToWreckage.AddComponent<BoxCollider>();
		Button(LoadingScene.Child("CancleBtn", package.SureBox.transform).gameObject, "CancleOnClick", package.SureBox.gameObject);
	}

	// The lottery's three draws with their "BuyBtn" and its "BackBtn"; the gift box's prize slots
	// (OneGift/GiftItem0, TenGift/GiftItem0..9, five stars each), "AgainBtn" and "BackBtn".
	static void Lottery(LotteryDataManage lottery, GiftDataManage gift)
	{
		foreach (var (draw, click, x) in new (MonoBehaviour, string, float)[] { (lottery.GoldenLottery, "GoldenLotteryOnClick", -300),
			(lottery.JewelLottery, "JewelLotteryOnClick", 0), (lottery.TenJewelLottery, "TenJewelLotteryOnClick", 300) })
		{
			draw.transform.localPosition = new Vector3(x, 0, 0);
			Button(LoadingScene.Child("BuyBtn", draw.transform).gameObject, click, draw.gameObject).transform.localPosition = new Vector3(0, -150, 0);
		}
		Button(LoadingScene.Child("BackBtn", lottery.transform).gameObject, "BackOnClick", lottery.gameObject);
		foreach (var (box, count) in new[] { (gift.OneGift, 1), (gift.TenGift, 10) })
			foreach (Transform t in Kids(box.transform, count, i => "GiftItem" + i, typeof(GiftItemData)))
				Kids(t.GetComponent<GiftItemData>().StarTran, 5, i => "Star" + i);
		Button(LoadingScene.Child("AgainBtn", gift.transform).gameObject, "AgainOnClick", gift.gameObject);
		Button(LoadingScene.Child("BackBtn", gift.transform).gameObject, "BackOnClick", gift.gameObject);
	}

	// The object detail box: its star rows and its buttons.
	static void DetailBox(ObjectDetailBox box)
	{
		foreach (Transform stars in new[] { box.CurStars, box.ShengjieWeaponStars, box.WreckageStars, box.WreckageToBaseStars })
			Kids(stars, 5, i => "Star" + i);
		Button(box.UpgradeBtn, "UpgradeOnClick", box.gameObject);
		Button(box.EquipBtn, "EquipOnClick", box.gameObject).transform.position = new Vector3(150, -250, 0);
		Button(box.GetEnergyBtn, "GetEnergyOnClick", box.gameObject);
		Button(LoadingScene.Child("BackBtn", box.Box).gameObject, "BackOnClick", box.gameObject);
	}

	// A menu button: ButtonControl runs `click` when its tk2dUIItem is tapped.
	public static ButtonControl Menu(Transform parent, string name, string click)
	{
		ButtonControl b = Kids(parent, name).gameObject.AddComponent<ButtonControl>();
		b.ClickFuntionName = click;
		Button(b.gameObject, "Click");
		return b;
	}

	// Taps the active object of that name (its tk2dUIItem), as a finger would.
	public static void Tap(string name)
	{
		GameObject.Find(name).GetComponent<tk2dUIItem>().HostPress();
	}

	// Fills each field a scene would set (public and shown in the inspector) that is still
	// empty with a new child named after it carrying the field's component; children that are
	// the project's own scripts are wired in turn.
	public static T Wire<T>(T c) where T : Component
	{
		for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!f.IsPublic || f.IsDefined(typeof(HideInInspector)) || f.GetValue(c) != null || f.FieldType == typeof(UIControl)) continue;
				object part = Part(c.transform, f.FieldType, Names.TryGetValue(f.Name, out string n) ? n : f.Name);
				if (part != null) f.SetValue(c, part);
			}
		return c;
	}

	static object Part(Transform parent, Type type, string name)
	{
		if (type != typeof(GameObject) && type != typeof(Transform) && !typeof(Component).IsAssignableFrom(type)) return null;
		if (type.IsAbstract) return null;
		if (sharedParts.ContainsKey(type)) return sharedParts[type];
		GameObject go = LoadingScene.Child(name, parent).gameObject;
		// Plain objects may be texts (read through GetComponent<TextMesh>), so every one can be.
		if (type == typeof(TextMesh) || type == typeof(GameObject) || type == typeof(Transform))
			Text(go);
		Component comp = null;
		Type[] parts;
		if (Parts.TryGetValue(name, out parts))
			foreach (Type p in parts) comp = Wire(go.AddComponent(p));
		if (type == typeof(GameObject)) return go;
		if (type == typeof(Transform)) return go.transform;
		if (type == typeof(TextMesh)) return go.GetComponent<TextMesh>();
		if (comp == null || comp.GetType() != type) comp = go.AddComponent(type);
		if (Array.IndexOf(SharedTypes, type) >= 0) sharedParts[type] = comp;
		if (type.Assembly == typeof(UIControl).Assembly) Wire(comp);
		return comp;
	}

	// A TextMesh as the project's texts are: with its renderer and TextLayer.
	public static TextMesh Text(GameObject go)
	{
		if (go.GetComponent<TextMesh>() != null) return go.GetComponent<TextMesh>();
		go.AddComponent<MeshRenderer>();
		go.AddComponent<TextLayer>();
		return go.AddComponent<TextMesh>();
	}

	// A text with its shadow copy as the editor leaves it: TextShadow and the child "TextShadow".
	public static void Shadow(GameObject text)
	{
		Text(text);
		text.AddComponent<TextShadow>();
		Text(LoadingScene.Child("TextShadow", text.transform).gameObject);
	}

	// The child of that name, made if missing.
	public static Transform Kids(Transform parent, string name)
	{
		Transform t = parent.FindChild(name);
		return t != null ? t : LoadingScene.Child(name, parent);
	}

	// Children named by `name(i)` for i below n, each with the components given (wired).
	public static List<Transform> Kids(Transform parent, int n, Func<int, string> name, params Type[] parts)
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < n; i++)
		{
			Transform t = Kids(parent, name(i));
			foreach (Type p in parts) Wire(t.gameObject.AddComponent(p));
			list.Add(t);
		}
		return list;
	}

	// A button as the scene wires it: a tap sends `method` to `target` (default: its own object).
	public static tk2dUIItem Button(GameObject go, string method, GameObject target = null)
	{
		tk2dUIItem item = go.GetComponent<tk2dUIItem>() ?? go.AddComponent<tk2dUIItem>();
		item.sendMessageTarget = target ?? go;
		item.SendMessageOnClickMethodName = method;
		return item;
	}

	// A scrolled list: the area with its content as child 0.
	public static Transform Scroll(Transform list)
	{
		if (list.GetComponent<tk2dUIScrollableArea>() == null) list.gameObject.AddComponent<tk2dUIScrollableArea>();
		return Kids(list, "Content");
	}

	// A prefab carrying T (wired) that Resources.Load(path) returns.
	public static T Prefab<T>(string path) where T : Component
	{
		string[] parts = path.Split('/');
		T c = Wire(EngineHost.NewPrefab(parts[parts.Length - 1]).AddComponent<T>());
		EngineHost.AddPrefab(path, c.gameObject);
		return c;
	}
}
