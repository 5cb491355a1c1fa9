using cn.bmob.tools;
using UnityEngine;
using Xunit;

// The start in the LoadingScene (laid out by example/LoadingScene.cs): the device's sign-up or
// log-in through the cloud, the version and expiry gates, and the back key.
public class StartTests
{
	// Loads the LoadingScene and runs it for five seconds, pressing the notice board's button when it shows.
	static void Launch()
	{
		LoadingScene.Load();
		for (int s = 0; s < 5; s++)
		{
			EngineHost.RunSeconds(1f);
			if (LoadingScene.Notice != null && LoadingScene.Notice.gameObject.activeSelf)
				LoadingScene.NoticeButton.HostPress();
		}
	}

	[Fact]
	public void ANewDeviceSignsUpAndASecondLaunchLogsTheSameAccountInEndingWithStartGameShown()
	{
		Host.Start();
		string device = Application.persistentDataPath;
		Launch();
		Assert.True(LoadingScene.Page.StartGame.gameObject.activeSelf);
		Assert.Equal("test-device", BmobUnityNet.Instance.MyGameUser.username);
		string account = BmobUnityNet.Instance.MyGameUser.objectId;
		PlayerData.Instance.SetGolden(1500);
		PlayerData.Instance.SaveNetData();

		// A second launch of the game on the same device.
		Host.Start();
		Application.persistentDataPath = device;
		Launch();
		Assert.True(LoadingScene.Page.StartGame.gameObject.activeSelf);
		Assert.Equal(account, BmobUnityNet.Instance.MyGameUser.objectId);
		Assert.Equal(1500, PlayerData.Instance.GetGolden());
		Assert.Single(BmobTables.Load().Rows("_User"));
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void AServerVersionOfAnotherMajorMinorShowsLimitAppInsteadOfStartGame()
	{
		Host.Start();
		BmobTables tables = BmobTables.Load();
		tables.Row("APPData", "hXjH888c")["APPCurrentVer"] = "1.1.0";
		tables.Save();
		Launch();
		Assert.NotNull(Object.FindObjectOfType<LimitApp>());
		Assert.False(LoadingScene.Page.StartGame.gameObject.activeSelf);
		Assert.Equal(1 << 10, (int)LoadingScene.Page.UICamera.raycastLayerMask);
	}

	[Fact]
	public void InLocalModeThePassedExpiryDateShowsLimitAppAndIsKept()
	{
		Host.Start();
		PlayerData.IsUsingLocal = true;
		Launch();
		Assert.NotNull(Object.FindObjectOfType<LimitApp>());
		Assert.False(LoadingScene.Page.StartGame.gameObject.activeSelf);
		Assert.Null(GameObject.Find("InitPlayerData"));
		Assert.True(PlayerData.Instance.GetAppHasLimit());
	}

	// README's second and third runs: an upgrade made just before the run's end is saved when the
	// example closes the game, and the next start loads it.
	[Fact]
	public void AnUpgradeJustBeforeTheRunsEndIsLoadedAtTheNextStart()
	{
		Host.Lobby();
		string device = Application.persistentDataPath;
		EngineHost.RunSeconds(1f);
		Assert.Equal("", Program.Tap("Equitment"));
		EngineHost.RunSeconds(1f);
		Assert.Equal("", Program.Tap("UpGradeBtn"));
		Assert.Equal(800, PlayerData.Instance.GetGolden());
		Program.Close();

		Host.Start();
		Application.persistentDataPath = device;
		Launch();
		Assert.Equal(800, PlayerData.Instance.GetGolden());
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void TheBackKeyInTheLobbyAsksToQuit()
	{
		Host.Lobby();
		Program.BackKey();
		EngineHost.RunSeconds(1f);
		Assert.True(UIScene.UI.QuitGameBox.activeSelf);
	}

	// The first start plays level 1: StartGame opens the FightScene as the example lays it out, and
	// its first lesson holds the input: only the lesson's click box takes a tap, and moves it on.
	[Fact]
	public void TheFirstStartOpensTheFightWhoseLessonHoldsTheInput()
	{
		Host.Start();
		Launch();
		Assert.Equal("", Program.Tap("StartGame"));
		EngineHost.RunSeconds(10);

		Assert.Equal("FightScene", Application.loadedLevelName);
		Assert.EndsWith("tutorial: \"点击主基地发射战车\" at SelfCarBtn", Program.Screen());
		Assert.Equal("(the tap does nothing: the input is held elsewhere) ", Program.Tap("SelfCarBtn"));
		Assert.Equal("", Program.Tap("ClickBox"));
		Assert.Contains("点击地图让战车开过去", Program.Screen());
		Assert.Empty(Debug.Errors);
	}
}
