/*
 * Lobby tests that each start a fresh game through Host.Lobby. Its `before` callback edits the
 * player's record before the lobby is laid out. The test then drives the lobby with taps
 * (UIScene.Tap or HostPress) and runs frames or seconds so boxes can open and close. It asserts on
 * PlayerData and the widgets the lobby shows. The shared helpers find children by name, count
 * shown children and check the error log, and CannonOwner builds the record used by both weapon
 * tests.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The lobby's level select, upgrades, package and wreckage, each run from the player's tap through the lobby UIScene lays out.
public class LobbyTests
{
	/// <summary>
	/// Looks up a child of c's transform by name, since the box rows are addressed by names such as
	/// "0", "1" or "GiftItem1".
	/// </summary>
	static Transform Child(Component c, string name) { return c.transform.FindChild(name); }

	/// <summary>
	/// On failure the message lists every logged error, one per line, rather than only their count.
	/// </summary>
	static void NoErrors() { Assert.True(Debug.Errors.Count == 0, string.Join("\n", Debug.Errors)); }

	// How many children of t are shown (stars lit).
	static int Lit(Transform t)
	{
		// Counts by activeSelf, so a child that is shown under a hidden parent still counts; an
		// empty transform gives 0.
		int n = 0;
		foreach (Transform c in t) if (c.gameObject.activeSelf) n++;
		return n;
	}

	[Fact]
	public void TheMapShowsStarsAndUnlocksAndALevelBoxOpensInNormalThenHardMode()
	{
		Host.Lobby(ui =>
		{
			// Entry i of the star array belongs to level i + 1, so levels 1 to 3 hold 3, 2 and 1
			// stars and level 11 becomes the furthest level reached.
			PlayerData.Instance.SetGameLevelStar(new[] { 3, 2, 1, 3, 3, 3, 3, 3, 3, 3 });
			PlayerData.Instance.SetGameLevel(11);
		});
		LevelItem[] items = UIScene.UI.GameMap.GetComponentsInChildren<LevelItem>();
		// items[1] is level 2, with 2 stars in the record, so two sprites read "start" and the
		// third reads "start_notfinish".
		Assert.Equal(new[] { "start", "start", "start_notfinish" }, System.Array.ConvertAll(items[1].Star.GetComponentsInChildren<tk2dSprite>(), s => s.spriteName));
		// Level 11 was just reached: unlocked with no stars, the map scrolled to it, clouds 0-1 gone.
		Assert.Equal("level_green_btn", items[10].Icon.spriteName);
		Assert.True(items[10].boxCollider.enabled);
		Assert.Equal(1000f, UIScene.UI.GameMap.GetComponent<LevelDataManage>().MapContent.position.y);
		Assert.False(UIScene.UI.GameMap.GetComponent<LevelDataManage>().Clouds.GetChild(1).gameObject.activeSelf);
		Assert.Equal("level_lock_btn", items[11].Icon.spriteName);
		Assert.False(items[11].boxCollider.enabled);

		SelectLevelDataManage box = UIScene.UI.StartGameBox.GetComponent<SelectLevelDataManage>();
		// Level 2 has only 2 stars, so the hard button leaves the game in normal mode and shows
		// the lock and its tip; the current level still becomes 2.
		items[1].tk2duiItem.HostPress();
		box.HardBtn.GetComponent<tk2dUIItem>().HostPress();
		EngineHost.RunSeconds(1);
		Assert.Equal(2, PlayerData.Instance.GetCurrentLevel());
		Assert.True(UIScene.UI.StartGameBox.activeSelf);
		Assert.True(box.ModelLock.activeSelf);
		Assert.Equal("普通模式三星通关后开启", box.HardModelTip.GetChild(0).GetComponent<TextMesh>().text);
		Assert.Equal(PlayerData.PlayGameModel.Normal, PlayerData.Instance.GameModel);

		// Level 10: three stars, its boss, its enemy and its two wreckage gifts; then hard mode.
		items[9].tk2duiItem.HostPress();
		// Running a second lets the box's contents be filled before they are read.
		EngineHost.RunSeconds(1);
		Assert.Equal("10", box.LevelText.text);
		Assert.Equal(3, Lit(box.StarsLight));
		Assert.Equal("enemy_boss", Child(box.BossTypeTran, "0").GetComponent<EnemyItem>().BodySprite.spriteName);
		Assert.False(Child(box.BossTypeTran, "1").gameObject.activeSelf);
		Assert.Equal("enemy_car", Child(box.EnemyTypeTran, "0").GetComponent<EnemyItem>().BodySprite.spriteName);
		Assert.False(Child(box.EnemyTypeTran, "1").gameObject.activeSelf);
		Assert.Equal("wreckage_tank", Child(box.GiftTypeTran, "GiftItem1").GetComponent<GiftItemData>().GiftSprite.spriteName);
		Assert.Equal(2, Lit(Child(box.GiftTypeTran, "GiftItem1").GetComponent<GiftItemData>().StarTran));
		Assert.False(Child(box.GiftTypeTran, "GiftItem2").gameObject.activeSelf);
		Assert.False(box.ModelLock.activeSelf);
		// At three stars the lock is hidden, so hard mode takes effect: the star row is read again
		// for hard mode, where level 10 has none, and the selected mark moves from CommonBtn's
		// second child to HardBtn's.
		box.HardBtn.GetComponent<tk2dUIItem>().HostPress();
		Assert.Equal(PlayerData.PlayGameModel.Difficult, PlayerData.Instance.GameModel);
		Assert.Equal(0, Lit(box.StarsLight));
		Assert.True(box.HardBtn.transform.GetChild(1).gameObject.activeSelf);
		Assert.False(box.CommonBtn.transform.GetChild(1).gameObject.activeSelf);
		// The enemy row has a slot for each of three small and three medium enemies beside two bosses.
		Assert.Equal(6, PositionTool.GetPositionList(3, 3, 2).Count);
		NoErrors();
	}

	[Fact]
	public void TheMainBaseUpgradesForGoldWaitsAtTheAdvanceGateAndAdvancesForJewels()
	{
		// Main base 100004 is level 4 of step 1; one gold upgrade gives 100005, shows "LV 5" and
		// leaves 500 gold.
		Host.Lobby(ui => PlayerData.Instance.SetMainBaseState(100004));
		UIScene.Tap("Equitment");
		EngineHost.RunSeconds(1);
		MainBaseInfo main = UIScene.UI.UpgradeBox.GetComponent<UpgradeDataManage>().MainBaseInfoBox;
		UIScene.Tap("MainBaseUpGradeBtn");
		Assert.Equal(500, PlayerData.Instance.GetGolden());
		Assert.Equal(100005, PlayerData.Instance.GetMainBaseState());
		Assert.Equal("LV 5", main.LevelText.Text);
		Assert.Equal("advanced", main.UpgradeText.spriteName);

		// The top of step 1 waits for level 10; then the advance costs 20 jewels.
		UIScene.Tap("MainBaseUpGradeBtn");
		// While the game level is below 10, the press changes nothing and shows the level lock
		// instead.
		Assert.Equal(100005, PlayerData.Instance.GetMainBaseState());
		Assert.True(main.LevelLock.gameObject.activeSelf);
		Assert.Equal("通关第9关后解锁", main.LevelLock.LevelNum.Text);
		PlayerData.Instance.SetGameLevel(10);
		PlayerData.Instance.SetJewel(10);
		UIScene.Tap("MainBaseUpGradeBtn");
		// At 10 jewels the advance is refused with the jewel tip. At 30 it goes through and leaves
		// 10, so the advance costs 20.
		Assert.Equal(UpgradeNeedTips.NeedType.Jewel, UpgradeNeedTips.Instance.Need);
		Assert.Equal("钻石不足", UpgradeNeedTips.Instance.Text.Text);
		Assert.True(UIScene.UI.UpgradeNeedBox.activeSelf);
		PlayerData.Instance.SetJewel(30);
		UIScene.Tap("MainBaseUpGradeBtn");
		EngineHost.RunSeconds(1);
		Assert.Equal(100006, PlayerData.Instance.GetMainBaseState());
		Assert.Equal(10, PlayerData.Instance.GetJewel());
		// After the advance to 100006, 2 of the StarsFont children are shown.
		Assert.Equal(2, Lit(main.StarsFont));
		NoErrors();
	}

	// The player, past level 9, owns a cannon at the top of step 1: equipped with a spare step-1
	// cannon in the package, or stored while the cannon slot is still empty.
	static void CannonOwner(bool equipped)
	{
		// Index 4 is the cannon slot. When equipped, it holds 105105 with 105101 spare in the
		// package; when stored, the slot holds 105100 and the package holds 105105. Level 10
		// passes the advance gate, 10 jewels fall short of it, and 10 energy is exactly what it
		// uses.
		PlayerData.Instance.SetSelectedBaseIds(new[] { 101101, 102100, 103101, 104100, equipped ? 105105 : 105100 });
		PlayerData.Instance.SetSameTypeBaseId(4, new[] { equipped ? 105105 : 105100 });
		PlayerData.Instance.SetPackageState(new List<int> { equipped ? 105101 : 105105 });
		PlayerData.Instance.SetGameLevel(10);
		PlayerData.Instance.SetJewel(10);
		PlayerData.Instance.SetEnergy(10);
	}

	[Fact]
	public void AWeaponUpgradesForGoldAndItsAdvancePreviewsTheNextLevelThenCostsJewelsEnergyAndASpare()
	{
		Host.Lobby(ui => CannonOwner(true));
		UIScene.Tap("Equitment");
		EngineHost.RunSeconds(1);
		UpgradeInfo info = UIScene.UI.UpgradeBox.GetComponent<UpgradeDataManage>().UpgradeInfoBox;
		// The first upgrade tap acts on slot 0: 101101 becomes 101102 for gold, which leaves 800.
		UIScene.Tap("UpGradeBtn");
		Assert.Equal(800, PlayerData.Instance.GetGolden());
		Assert.Equal(101102, PlayerData.Instance.GetSelectedBaseIds()[0]);
		Assert.Equal("LV 2", GameObject.Find("WeaponItem01").GetComponent<WeaponItem>().LevelText.GetComponent<TextMesh>().text);

		// The cannon: power 39 now, 53 at level 6 (HP 1000, attack 100, every 5 s).
		UIScene.Tap("WeaponItem05");
		Assert.Equal("39", info.FighterPowerText.GetComponent<TextMesh>().text);
		Assert.Equal("+14", info.FighterPowerEffectText.GetComponent<TextMesh>().text);
		UIScene.Tap("UpGradeBtn");
		Assert.Equal(UpgradeNeedTips.NeedType.Jewel, UpgradeNeedTips.Instance.Need);
		PlayerData.Instance.SetJewel(30);
		// The advance takes 20 jewels, all 10 energy and the spare 105101. The package then reads
		// null rather than an empty list, and slot 4 becomes 105106.
		UIScene.Tap("UpGradeBtn");
		EngineHost.RunSeconds(1);
		Assert.Equal(105106, PlayerData.Instance.GetSelectedBaseIds()[4]);
		Assert.Equal(10, PlayerData.Instance.GetJewel());
		Assert.Equal(0, PlayerData.Instance.GetEnergy());
		Assert.Null(PlayerData.Instance.GetPackageState());
		Assert.Equal("53", info.FighterPowerText.GetComponent<TextMesh>().text);
		NoErrors();
	}

	[Fact]
	public void AStoredWeaponsDetailPreviewsItsAdvanceAsksForJewelsAndEquipsInPlaceOfTheEmptySlot()
	{
		Host.Lobby(ui => CannonOwner(false));
		UIScene.Tap("Package");
		EngineHost.RunSeconds(1);
		ObjectDetailBox detail = UIScene.UI.ObjectDetailScript;
		UIScene.Tap("PackageItem2");
		Assert.Equal("火炮", detail.Name.text);
		Assert.Equal("LV.5/5", detail.LV.text);
		Assert.Equal("jinjie", detail.UpgradeText.spriteName);
		Assert.Equal("39", detail.AttackText.GetComponent<TextMesh>().text);
		Assert.Equal("+14", detail.AttackEffectText.Text);
		UIScene.Tap("UpgradeBtn");
		Assert.Equal(UpgradeNeedTips.NeedType.Jewel, UpgradeNeedTips.Instance.Need);
		// The refused advance leaves the stored cannon in the package untouched.
		Assert.Equal(105105, PlayerData.Instance.GetPackageState()[0]);

		EngineHost.RunSeconds(1);
		UIScene.Tap("PackageItem2");
		// Equipping puts 105105 into slot 4 in place of 105100, and the package then reads null,
		// so the replaced cannon is not stored there.
		UIScene.Tap("EquipBtn");
		Assert.Equal(105105, PlayerData.Instance.GetSelectedBaseIds()[4]);
		Assert.Null(PlayerData.Instance.GetPackageState());
		Assert.True(detail.AlreadyEquip.activeSelf);
		// Once the detail is closed through its BackBtn, the package row for item 2 shows its
		// equipped mark.
		detail.Box.FindChild("BackBtn").GetComponent<tk2dUIItem>().HostPress();
		EngineHost.RunSeconds(1);
		Assert.False(detail.gameObject.activeSelf);
		Assert.True(GameObject.Find("PackageItem2").GetComponent<PackageItem>().EquipState.activeSelf);
		NoErrors();
	}

	[Fact]
	public void WreckageMadeWholeBecomesABaseInThePackageAndAnEnergyCardTurnsIntoEnergy()
	{
		Host.Lobby(ui =>
		{
			// The package starts with energy card 130101, and wreckage kind 1 holds 4 of its 5
			// fragments.
			PlayerData.Instance.SetPackageState(new List<int> { 130101 });
			PlayerData.Instance.SetWreckageState(new[] { 1 });
			PlayerData.Instance.SetWreckageNumState(new[] { 4 });
		});
		WreckageItem wreckage = UIScene.UI.PackageBox.GetComponentsInChildren<WreckageItem>(true)[0];
		Assert.Equal("4/5", wreckage.NumInfo.Text);
		// The fifth car fragment (a prize) makes a level-1 car.
		PlayerData.Instance.AddWreckageObj(1, 1);
		UIScene.Tap("Package");
		EngineHost.RunSeconds(1);
		Assert.False(wreckage.Icon.gameObject.activeSelf);
		PackageItem car = GameObject.Find("PackageItem2").GetComponent<PackageItem>();
		PackageItem card = GameObject.Find("PackageItem3").GetComponent<PackageItem>();
		Assert.Equal("LV 1/5", car.LvText.Text);
		Assert.False(car.EquipState.activeSelf);
		// The card offers 50 energy, and the energy red point is lit while it is unclaimed.
		Assert.Equal("X50", card.ObjEnergyNum.text);
		PackageDataManage package = UIScene.UI.PackageBox.GetComponent<PackageDataManage>();
		Assert.True(package.RedPointEnergy.gameObject.activeSelf);

		UIScene.Tap("PackageItem3");
		// Claiming adds the card's 50 energy and removes it, leaving only the car (101101) in the
		// package, an empty slot, no red point and "50" on the counter.
		UIScene.Tap("GetEnergyBtn");
		EngineHost.RunSeconds(2);
		Assert.Equal(50, PlayerData.Instance.GetEnergy());
		Assert.Equal(new[] { 101101 }, PlayerData.Instance.GetPackageState());
		Assert.True(card.IsEmpty);
		Assert.False(package.RedPointEnergy.gameObject.activeSelf);
		Assert.Equal("50", package.EnergyNum.text);
		NoErrors();
	}
}
