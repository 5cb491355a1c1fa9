/*
 * Drives a fight's HUD, its end, its story dialog and both tutorials through taps, then checks
 * what the player's record, the time scale and the UI show afterwards. Each test starts a fresh
 * game through Host.Fight or Host.Lobby and advances the engine by seconds or frames between taps,
 * so the animations and timers behind each step have run out before a value is read. Press is the
 * shared tap helper, and every test ends by asserting that the engine logged no errors.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The fight's HUD: nuke, speed-up, pause and revive; the end of a fight; the story dialog;
// the lobby and fight tutorials.
public class FightHudStoryAndLessonTests
{
	internal static void Press(GameObject button)
	{
		// Failing here with the button's name makes a hidden or disabled button an explicit
		// failure, rather than a press that quietly does nothing.
		Assert.True(button.activeInHierarchy && button.collider.enabled, button.name + " is not tappable");
		button.GetComponent<tk2dUIItem>().HostPress();
	}

	[Fact]
	public void SpeedUpPauseNukeAndReviveChargeTheirJewels()
	{
		// Without the door the start banner runs at once; 2.6 s is the same wait
		// FightField.StartFight uses for it.
		GameUIControl ui = Host.Fight(11);
		EngineHost.RunSeconds(2.6f);
		GameUIDataManage hud = ui.GameUIbox.GetComponent<GameUIDataManage>();
		tk2dUICamera uiCamera = GameObject.Find("UICamera").GetComponent<tk2dUICamera>();
		// Ten jewels is set on purpose, below the nuke's first price of 20, so the first nuke
		// press cannot be paid.
		PlayerData.Instance.SetJewel(10);

		Press(hud.SpeedUp.gameObject);
		Assert.Equal(2f, Time.timeScale);
		Assert.Equal("speedup_light", hud.SpeedUp.spriteName);

		Press(hud.Pause.gameObject);
		Assert.Equal(0f, Time.timeScale);
		Assert.True(GameControl.Instance.IsGamePause());
		// The pause box switches the UI camera's raycast mask, so taps reach the pause box's
		// layer; after the story dialog closes the mask reads 512 instead.
		Assert.Equal(1024, (int)uiCamera.raycastLayerMask);
		EngineHost.RunSeconds(0.5f);
		// The half-second waits around each box give its open and close animations time, so the
		// Close button is tappable and activeSelf has settled.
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
		// Topping up after the shop closed must not replay the refused nuke: the explosion counter
		// is still zero.
		Assert.Equal(0, GameControl.Instance.ClickExplosionTimes);

		Transform camera = GameObject.Find("tk2dCamera").transform;
		// The camera's spot is kept before the nuke so the final check can prove the shakes put it
		// back.
		Vector3 cameraSpot = camera.localPosition;
		Press(hud.AllKill.gameObject);
		// Traced: 10 + 100 bought = 110, minus the nuke's 20 = 90.
		Assert.Equal(90, PlayerData.Instance.GetJewel());
		EngineHost.RunSeconds(0.6f);
		// The next nuke's shown price has risen from 20 to 40, and both the nuke and speed-up
		// buttons stop taking taps while it plays.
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
		// The revive's 20 leaves 90 − 20 = 70, and the HUD's jewel counter must show the same
		// number as the record.
		Assert.Equal(70, PlayerData.Instance.GetJewel());
		Assert.Equal("70", ui.JewelShowCount.GetComponent<tk2dTextMesh>().text);
		Assert.Equal(1, GameControl.Instance.GetRebornTimes());
		Assert.False(ui.RebornBox.activeSelf);

		// Back in play, the back key pauses again; the nukes' shakes leave the camera where it was.
		Program.BackKey();
		Assert.True(ui.PauseBox.activeSelf);
		EngineHost.RunSeconds(0.5f);
		Press(ui.PauseBox.transform.FindChild("Close").gameObject);
		// Five seconds lets the nuke's shakes finish before the camera is compared.
		EngineHost.RunSeconds(5);
		Assert.Equal(cameraSpot, camera.localPosition);
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void WonLevelKeepsItsStarsGoldAndFirstGiftAndOpensTheNext()
	{
		// With the door the field stays still, so the record below can be set before EndGame runs.
		GameUIControl ui = Host.Fight(3, door: true);
		// Levels 1 and 2 were won once each, with three stars.
		PlayerData.Instance.SetGameLevelStar(new[] { 3, 3 });
		PlayerData.Instance.SetGameLevelPlayWinTimes(new[] { 1, 1 });
		WinDataManage win = ui.ScoreBox.GetComponent<ScoreDataManage>().winData;

		GameControl.Instance.EndGame(true);
		EngineHost.RunSeconds(2.6f);
		Assert.True(ui.ScoreBox.activeSelf);
		Assert.Equal("game_win", ui.ScoreBox.GetComponent<ScoreDataManage>().ResultSprite.spriteName);
		Assert.Equal(3, PlayerData.Instance.GetGameLevelStarByLevel(3));
		// Winning level 3 raises the furthest level reached to 4.
		Assert.Equal(4, PlayerData.Instance.GetGameLevel());
		// 260 gold is added on top of 1000, the same 260 the win box shows later.
		Assert.Equal(1000 + 260, PlayerData.Instance.GetGolden());
		// A first win stores the gift's package id in the record at once, before the box has
		// animated.
		Assert.Contains(102101, PlayerData.Instance.GetPackageState());

		// The extra 6.5 s lets the win box's tip, gold count and gift list fill in.
		EngineHost.RunSeconds(6.5f);
		Assert.Equal("result_perfect", win.TipSprite.spriteName);
		Assert.Equal("260", win.GoldenNum.GetComponent<TextMesh>().text);
		Transform gift = win.GiftList.FindChild("GiftItem0");
		Assert.True(gift.gameObject.activeSelf);
		Assert.Equal(BaseData.Instance.GetPackageSprite(102101), gift.GetComponent<GiftItemData>().GiftSprite.spriteName);
		// Only one gift slot is shown, because the level gives one gift.
		Assert.False(win.GiftList.FindChild("GiftItem1").gameObject.activeSelf);
		// The bottom buttons sit at y −275 on a win, against −115 on a loss.
		Assert.Equal(new Vector3(0, -275, 0), ui.ScoreBox.GetComponent<ScoreDataManage>().BottomBtn.localPosition);
		Assert.Empty(Debug.Errors);
	}

	// Each load lays its scene out through the example: the lobby's StartGame loads the fight, the
	// result box's next level loads it again for that level, and its pause box's main menu the lobby.
	[Fact]
	public void FromTheLobbyAFightGoesOnToTheNextLevelAndBackToTheLobby()
	{
		// The before callback raises the furthest level to 11 before the lobby is laid out, so
		// LevelItem011 is unlocked and tappable.
		Host.Lobby(ui => PlayerData.Instance.SetGameLevel(11));
		// Program.Tap returns an empty string when the tap took effect, and a message otherwise.
		Assert.Equal("", Program.Tap("LevelItem011"));
		EngineHost.RunSeconds(1);
		Assert.Equal("", Program.Tap("StartGame"));
		EngineHost.RunSeconds(3);
		Assert.Equal(11, GameControl.Instance.GetCurLevel());

		GameControl.Instance.EndGame(true);
		EngineHost.RunSeconds(9);
		Assert.Equal("", Program.Tap("NextLevel"));
		EngineHost.RunSeconds(4);
		Assert.Equal(12, GameControl.Instance.GetCurLevel());
		// The reload for the next level must leave a single fight UI, with none left over from the
		// previous fight.
		Assert.Single(UnityEngine.Object.FindObjectsOfType<GameUIControl>());

		Assert.Equal("", Program.Tap("Pause"));
		EngineHost.RunSeconds(0.5f);
		Assert.Equal("", Program.Tap("MainMenu"));
		EngineHost.RunSeconds(2);
		Assert.Equal("UIScene", Application.loadedLevelName);
		Assert.True(UIScene.UI.GameMap.activeSelf);
		Assert.True(Debug.Errors.Count == 0, string.Join("\n", Debug.Errors));
	}

	[Fact]
	public void RefusedReviveLosesTheLevel()
	{
		// The door keeps the waves from starting, so only the refused revive decides the outcome.
		GameUIControl ui = Host.Fight(2, door: true);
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
		// Losing restores normal time, and the record neither advances the level nor gives it
		// stars.
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(2, PlayerData.Instance.GetGameLevel());
		Assert.Equal(0, PlayerData.Instance.GetGameLevelStarByLevel(2));
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void StoryDialogTellsItsLinesWhenTheFirstWaveComes()
	{
		GameUIControl ui = Host.Fight(2);
		StoryDialog story = ui.StoryDialog.GetComponent<StoryDialog>();
		StoryDialogItem self = story.SelfActor.GetComponent<StoryDialogItem>();
		StoryDialogItem enemy = story.EnemyActor.GetComponent<StoryDialogItem>();

		// The banner, the first wave, the row's 1 s delay and the box sliding in.
		EngineHost.RunSeconds(4.5f);
		Assert.Equal(1, GameControl.Instance.GetCurWave());
		// A shown line stops time until it is tapped through.
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("actor_self", self.ActorSprite.spriteName);
		Assert.Equal("敌人又来了！", self.DialogContent.GetComponent<TextMesh>().text);
		Assert.Equal(new Vector3(40, -390, 0), story.SelfActor.transform.localPosition);

		Press(ui.StoryDialog);
		EngineHost.RunSeconds(0.7f);
		// A tap slides the own speaker off to x −1000 and brings the enemy speaker in at −40 with
		// its line.
		Assert.Equal(new Vector3(-1000, -390, 0), story.SelfActor.transform.localPosition);
		Assert.Equal(new Vector3(-40, -390, 0), story.EnemyActor.transform.localPosition);
		Assert.Equal("这次你们守不住了", enemy.DialogContent.GetComponent<TextMesh>().text);

		Press(ui.StoryDialog);
		// The second tap ends the dialog: time runs again and the raycast mask returns to 512.
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(512, (int)GameObject.Find("UICamera").GetComponent<tk2dUICamera>().raycastLayerMask);
		Assert.Empty(Debug.Errors);
	}

	// The same row with its DelayTime cell left empty is told as soon as the wave comes.
	[Fact]
	public void StoryRowWithAnEmptyDelayIsToldAtOnce()
	{
		string bundled = EngineHost.ResourcesFolder;
		// The copy goes under a per-process temp folder so parallel test processes never share the
		// edited table.
		string data = Path.Combine(Path.GetTempPath(), "game-tests", "data-" + Environment.ProcessId, "Data");
		Directory.CreateDirectory(data);
		foreach (string f in Directory.GetFiles(Path.Combine(bundled, "Data")))
			File.Copy(f, Path.Combine(data, Path.GetFileName(f)), true);
		string table = Path.Combine(data, "StoryDialogData.txt");
		// Blanking this cell empties the row's DelayTime; everything else in the table is left as
		// bundled.
		File.WriteAllText(table, File.ReadAllText(table).Replace("201,1,", "201,,"));
		// The folder set here must contain Data, as the bundled folder does, so its parent is
		// given.
		EngineHost.ResourcesFolder = Path.GetDirectoryName(data);
		try
		{
			GameUIControl ui = Host.Fight(2);
			// 3.4 s is 1.1 s earlier than the 4.5 s the delayed row needs, yet the line is already
			// up.
			EngineHost.RunSeconds(3.4f);
			Assert.Equal(0f, Time.timeScale);
			Assert.Equal(new Vector3(40, -390, 0), ui.StoryDialog.GetComponent<StoryDialog>().SelfActor.transform.localPosition);
			Assert.Empty(Debug.Errors);
		}
		finally
		{
			// Restoring in finally keeps later tests on the bundled data even if an assertion
			// throws.
			EngineHost.ResourcesFolder = bundled;
		}
	}

	// The dialog layer that the pause box opens reaches the story dialog; with no line shown (level 12
	// has no story) the dialog takes no tap.
	[Fact]
	public void StoryDialogTakesNoTapBeforeALineIsShown()
	{
		Host.Fight(12);
		EngineHost.RunSeconds(1f);
		Assert.Equal("", Program.Tap("Pause"));
		// The pause box's layer reaches the dialog, so this refusal comes from the dialog itself
		// and not from the raycast mask.
		Assert.Equal("(the tap does nothing: the button is off) ", Program.Tap("StoryDialog"));
		Assert.Empty(Debug.Errors);
	}

	// A lesson's click box is up 1.5 s before its lesson starts; it takes no tap until then.
	[Fact]
	public void LessonsClickBoxTakesNoTapBeforeItsLessonStarts()
	{
		Host.Fight(5);
		// The loop polls for up to 500 frames until the lesson's click box exists.
		for (int i = 0; i < 500 && GameObject.Find("ClickBox") == null; i++)
			EngineHost.RunFrames(1);
		Assert.Equal("(the tap does nothing: the button is off) ", Program.Tap("ClickBox"));
		// After 2.5 s the box's 1.5 s lead has passed, so it takes the tap.
		EngineHost.RunSeconds(2.5f);
		Assert.Equal("", Program.Tap("ClickBox"));
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void FightTutorialOnTheEighthWaveLeadsToAFreeNuke()
	{
		GameUIControl ui = Host.Fight(1, door: true);
		GameUIDataManage hud = ui.GameUIbox.GetComponent<GameUIDataManage>();
		Assert.False(hud.AllKill.gameObject.activeSelf);

		// Setting the wave and calling WaveLaunch directly starts the eighth-wave lesson without
		// playing seven waves.
		GameControl.Instance.SetWave(8);
		ui.Tutorial.WaveLaunch();
		EngineHost.RunSeconds(0.6f);
		TutorialPrefab tip = UnityEngine.Object.FindObjectOfType<TutorialPrefab>();
		Assert.Equal(0f, Time.timeScale);
		Assert.True(hud.AllKill.gameObject.activeSelf);
		Assert.Equal("0", hud.AllKillCostNum.text);
		// The click box is placed exactly over the nuke button it teaches.
		Assert.Equal(hud.AllKill.transform.position, tip.ClickBox.transform.position);
		Assert.Equal("点击全灭按钮消灭所有敌人", tip.Dialogue.Text.text);

		EngineHost.RunSeconds(0.7f);
		Press(tip.ClickBox);
		EngineHost.RunFrames(1);
		// Unity's overloaded == makes a destroyed object compare equal to null, so this checks
		// that the tip removed itself.
		Assert.True(tip == null);
		// The taught nuke is free: the jewels stay at 100 and the explosion counter does not count
		// it, yet its explosion still spawns.
		Assert.Equal(100, PlayerData.Instance.GetJewel());
		Assert.Equal(0, GameControl.Instance.ClickExplosionTimes);
		Assert.NotNull(GameObject.Find("AllKillExplosion(Clone)001"));
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void LobbyTutorialPointsAtTheUpgradeTipsAndEnds()
	{
		Host.Lobby(ui => PlayerData.Instance.SetGameLevel(5));
		UITutorial lobby = UnityEngine.Object.FindObjectOfType<UITutorial>();
		Transform button = lobby.UpgradeTips.transform.FindChild("UpgradeTipsBtn");

		// One frame lets the lobby tutorial start and spawn its tip for level 5.
		EngineHost.RunFrames(1);
		TutorialPrefab tip = UnityEngine.Object.FindObjectOfType<TutorialPrefab>();
		Assert.Equal("0|0|0|1|0|0|0|0", PlayerData.Instance.GetUITutorial());
		Assert.True(lobby.UpgradeTips.activeSelf);
		Assert.True(tip.BackBox.activeSelf);
		// The tip's click box sits on the upgrade tips' button it points to.
		Assert.Equal(button.position, tip.ClickBox.transform.position);
		Assert.Equal(100005, PlayerData.Instance.GetMainBaseState());
		Assert.Equal(new[] { 101105, 102100, 103105, 104100, 105100 }, PlayerData.Instance.GetSelectedBaseIds());

		EngineHost.RunSeconds(0.7f);
		Press(tip.ClickBox);
		EngineHost.RunFrames(1);
		// Tapping through closes the upgrade tips and removes the tip.
		Assert.False(lobby.UpgradeTips.activeSelf);
		Assert.True(tip == null);
		Assert.Empty(Debug.Errors);
	}
}
