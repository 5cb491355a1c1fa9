/*
 * Exercises lobby components, either in small hand-built scenes or in the full Host.Lobby scene,
 * and checks their visible state and the PlayerData profile. Each test sets up Host, wires or
 * places objects, then advances simulated time with RunSeconds or RunFrames so that tweens and
 * Start methods run. Each test ends by asserting that Debug.Errors is empty. Badge builds the
 * button parts that FunctionDataManage needs.
 */
using UnityEngine;
using Xunit;

// The lobby's own classes at work: achievement groups, the paged lists, the button pulse and the text layer.
public class LobbyClassesTests
{
	[Fact]
	public void GoldEarnedFillsAChallengeWhoseClaimPaysAndMovesTheRowToTheNextLevel()
	{
		Host.Start();
		Host.Player();
		PlayerData.Instance.AddGoldenByGame(1000);
		NewAchievementItem item = UIScene.Wire(Host.Add<NewAchievementItem>("TiaoZhan0"));
		EngineHost.Place(item.gameObject);
		// Row 21 starts the gold chain: 1000 earned against a target of 1000 reads "1000I1000",
		// and the claim button shows.
		item.Init(21);
		Assert.Equal("1000I1000", item.StateText.text);
		Assert.True(item.GetAwardBtn.activeSelf);

		item.GetAwardOnClick();
		Assert.Equal(new[] { 21 }, PlayerData.Instance.GetTiaoZhanAlreadyGet());
		// 2500 is the 1000 earned plus the 500 award, on top of 1000 starting gold.
		Assert.Equal(2500, PlayerData.Instance.GetGolden());
		Assert.Equal(1, PlayerData.Instance.GetAllFinishState((int)NewAchievementCheckType.TiaoZhan));
		// The award's own 500 gold counts toward the chain's next level.
		Assert.Equal("1500I10000", item.StateText.text);
		// 1500 is short of the next target of 10000, so the button hides.
		Assert.False(item.GetAwardBtn.activeSelf);
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void TheWreckagePageIsLaidOutInPagesThatTheArrowTurns()
	{
		Host.Lobby();
		PackageWreckageDataManage box = UIScene.UI.PackageBox.GetComponent<PackageWreckageDataManage>();
		WreckageDataManage list = UIScene.UI.PackageBox.GetComponent<WreckageDataManage>();
		Grid grid = list.WreckageContainer.GetComponent<Grid>();
		Assert.Equal("", Program.Tap("Package"));
		EngineHost.RunSeconds(0.5f);
		Assert.Equal("", Program.Tap("ToWreckage"));
		EngineHost.RunSeconds(0.6f);
		Assert.False(box.Package.gameObject.activeSelf);
		Assert.True(box.Wreckage.gameObject.activeInHierarchy);
		Assert.Equal(Vector3.zero, box.Wreckage.localPosition);

		// 20 slots at 6 a page: 4 pages, three of them scrolled to.
		Assert.Equal(4, grid.PageCount);
		// There are four pages of 3 columns by 2 rows, and the scroll length spans the three
		// page-turns of 3 columns at 150 each: 3 × 3 × 150 = 1350.
		Assert.Equal(150f * 3 * 3, list.ScrollableArea.ContentLength);
		// Columns step 150 from x -225 and pages step 450, and rows sit at y 160 and 10. Slot 4 is
		// on page 0, bottom row, column 1. Slot 6 opens page 1 at x 225. Slot 19 is on page 3,
		// column 1: -225 + 1350 + 150 = 1275.
		Assert.Equal(new Vector3(-75, 10, 0), list.WreckageContainer.GetChild(4).localPosition);
		Assert.Equal(new Vector3(225, 160, 0), list.WreckageContainer.GetChild(6).localPosition);
		Assert.Equal(new Vector3(1275, 160, 0), list.WreckageContainer.GetChild(19).localPosition);

		Assert.Equal("", Program.Tap("PackageBox/RightBtn"));
		EngineHost.RunSeconds(0.3f);
		// One tap turns one of the three page-turns, so the value is 1/3; the page marker moves
		// and the left arrow shows.
		Assert.Equal(1f / 3, list.ScrollableArea.Value, 3);
		Assert.Equal(new Vector3(20, 0, 0), list.PagePoint.localPosition);
		Assert.True(box.LeftBtn.activeSelf);
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void ChoosingItemsForEnergySwapsTheBottomBarsAndLeavingSwapsThemBack()
	{
		Host.Start();
		Host.Player();
		UIScene.Prefab<PackageItem>("UIScene/Package/PackageItem");
		PackageWreckageDataManage box = Host.Add<PackageWreckageDataManage>("PackageBox");
		box.UIControlScript = Host.Add<UIControl>("UIControl");
		box.UIControlScript.LevelSelectBox = UIScene.Wire(Host.Add<FunctionDataManage>("LevelSelectBox")).gameObject;
		PackageDataManage package = UIScene.Wire(box.gameObject.AddComponent<PackageDataManage>());
		package.PackageItemContainer.gameObject.AddComponent<Grid>();
		Host.Add<tk2dSprite>("GetEneryWord", package.GetEnergySprite.transform);
		package.GetEnergySprite.gameObject.AddComponent<BoxCollider>();
		// Pressing the energy button sends GetEnergyOnClick to the package object, through the
		// collider added above.
		tk2dUIItem getEnergy = package.GetEnergySprite.gameObject.AddComponent<tk2dUIItem>();
		getEnergy.sendMessageTarget = package.gameObject;
		getEnergy.SendMessageOnClickMethodName = "GetEnergyOnClick";
		package.SurePart.gameObject.SetActive(false);
		package.InitPackageData(box);
		EngineHost.Place(box.gameObject);
		EngineHost.RunSeconds(1f);

		getEnergy.HostPress();
		EngineHost.RunSeconds(0.1f);
		// After 0.1 s the confirm part is still sliding down. A second later it rests at the
		// origin, and the energy part and back button are hidden.
		Assert.True(package.SurePart.transform.localPosition.y > 50);
		EngineHost.RunSeconds(1f);
		Assert.Equal(Vector3.zero, package.SurePart.transform.localPosition);
		Assert.False(package.GetEnergyPart.gameObject.activeSelf);
		Assert.False(package.Back.gameObject.activeSelf);

		package.ResetState();
		EngineHost.RunSeconds(1f);
		Assert.False(package.SurePart.gameObject.activeSelf);
		Assert.Equal(Vector3.zero, package.GetEnergyPart.transform.localPosition);
		Assert.True(package.Back.gameObject.activeSelf);
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void TheAchievementButtonPulsesWhileAClaimWaitsUntilItIsTapped()
	{
		Host.Start();
		Host.Player();
		FunctionDataManage badges = Host.Add<FunctionDataManage>("LevelSelectBox");
		badges.AchievementNotePoint = Badge("AchievementBtn", badges.transform, out badges.AchievementNoteNum);
		badges.AwardNotePoint = Badge("AwardBtn", badges.transform, out badges.AwardNoteNum);
		badges.SkillNotePoint = Badge("SkillBtn", badges.transform, out badges.SkillNoteNum);
		EngineHost.Place(badges.gameObject);
		Transform button = badges.AchievementNotePoint.transform.parent;

		// A count of 2 starts the pulse. The scale stays above 1.05 at 0.1 s and again 2 s later,
		// so the pulse keeps going until the button is tapped.
		badges.SetAchievementNoteNum(2);
		EngineHost.RunSeconds(0.1f);
		Assert.True(button.localScale.x > 1.05f);
		EngineHost.RunSeconds(2f);
		Assert.True(button.localScale.x > 1.05f);

		// The tap stops the pulse at an exact scale of one, and the badge keeps its count.
		button.GetComponent<tk2dUIItem>().HostPress();
		EngineHost.RunSeconds(2.5f);
		Assert.Equal(Vector3.one, button.localScale);
		Assert.Equal("2", badges.AchievementNoteNum.text);
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void AGiftNameIsWrappedDrawnOverTheSpritesAndItsShadowFollows()
	{
		Host.Start();
		// The shadow prefab is registered as Public/TextShadow before the gift is placed. Its copy
		// later shows up as the name's child TextShadow.
		GameObject shadow = EngineHost.NewPrefab("TextShadow");
		UIScene.Text(shadow);
		EngineHost.AddPrefab("Public/TextShadow", shadow);
		GiftItemData gift = UIScene.Wire(Host.Add<GiftItemData>("GiftItem"));
		TextLayer layer = gift.GiftName.GetComponent<TextLayer>();
		// A width of 4 wraps the six-character name after its fourth character, and the shadow
		// copy sorts one below the name's order of 5.
		layer.lineWidth = 4;
		layer.orderInLayer = 5;
		gift.GiftName.AddComponent<TextShadow>();
		EngineHost.Place(gift.gameObject);

		gift.SetGiftName("超级战车碎片");
		EngineHost.RunFrames(1);
		Assert.Equal("超级战车\n碎片", gift.GiftName.GetComponent<TextMesh>().text);
		Assert.Equal(5, gift.GiftName.GetComponent<MeshRenderer>().sortingOrder);
		Transform copy = gift.GiftName.transform.FindChild("TextShadow");
		Assert.Equal("超级战车\n碎片", copy.GetComponent<TextMesh>().text);
		Assert.Equal(4, copy.GetComponent<MeshRenderer>().sortingOrder);
		Assert.Empty(Debug.Errors);
	}

	// A lobby button with a pulse and its count badge as child.
	static GameObject Badge(string name, Transform parent, out TextMesh num)
	{
		GameObject button = Host.Obj(name, parent);
		button.AddComponent<tk2dUIItem>();
		button.AddComponent<PingPongEffect>();
		GameObject point = Host.Obj("NotePoint", button.transform);
		num = UIScene.Text(Host.Obj("Num", point.transform));
		return point;
	}
}
