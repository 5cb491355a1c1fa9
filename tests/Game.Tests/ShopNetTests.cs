using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using PathologicalGames;
using UnityEngine;
using Xunit;

// The lottery, the shops, and the game's network parts: analytics events, the network dialog, the HTTP helper.
public class ShopNetTests
{
	[Fact]
	public void TheFreeGoldDrawGivesAPrizeThePlayerKeepsAndStartsTheWaitForTheNextFreeOne()
	{
		LotteryDataManage lottery = LotteryLobby();
		GoldenLotteryDataManage gold = lottery.GoldenLottery;
		Assert.Equal("免费次数：5/5", gold.Description.GetComponent<TextMesh>().text);
		Assert.Equal("免费", gold.GoldenNumber.GetComponent<TextMesh>().text);
		int golden = PlayerData.Instance.GetGolden(), fragments = PlayerData.Instance.GetWreckageObjNum(1);

		UnityEngine.Random.seed = 3;
		Assert.Equal("", Program.Tap("GoldenLottery/BuyBtn"));
		EngineHost.RunSeconds(5.2f);
		Assert.Equal(golden, PlayerData.Instance.GetGolden());
		Assert.Equal(4, PlayerData.Instance.GetFreeGLotteryCount());
		Assert.Equal("1000", gold.GoldenNumber.GetComponent<TextMesh>().text);
		Assert.StartsWith("00:09:", gold.Description.GetComponent<TextMesh>().text);

		// The gift box shows the prize and the player keeps it.
		GiftItemData prize = UIScene.UI.GiftBox.GetComponent<GiftDataManage>().OneGift.transform.FindChild("GiftItem0").GetComponent<GiftItemData>();
		Assert.True(UIScene.UI.GiftBox.activeSelf && prize.gameObject.activeInHierarchy && prize.PS.isPlaying);
		Assert.Equal(WreckageData.Instance.GetWreckageName(1), prize.GiftName.GetComponent<TextMesh>().text);
		Assert.Equal(fragments + 1, PlayerData.Instance.GetWreckageObjNum(1));
		Assert.Equal(1, PlayerData.Instance.GetLotteryTotalCount());

		// Back to the lottery, then to the level map.
		Assert.Equal("", Program.Tap("GiftBox/BackBtn"));
		Assert.True(UIScene.UI.LotteryBox.activeSelf);
		Assert.Equal("", Program.Tap("LotteryBox/BackBtn"));
		EngineHost.RunSeconds(0.5f);
		Assert.False(UIScene.UI.LotteryBox.activeSelf);
		Assert.True(UIScene.UI.LevelSelectBox.activeSelf);
		Assert.Empty(UnityEngine.Debug.Errors);
	}

	[Fact]
	public void TheTenJewelDrawCostsEightHundredJewelsAndGivesTenPrizes()
	{
		LotteryDataManage lottery = LotteryLobby();
		PlayerData.Instance.SetJewel(1000);
		Assert.Equal("800", lottery.TenJewelLottery.JewelNumber.GetComponent<TextMesh>().text);

		Assert.Equal("", Program.Tap("TenJewelLottery/BuyBtn"));
		EngineHost.RunSeconds(5.2f);
		Assert.Equal(200, PlayerData.Instance.GetJewel());
		Assert.Equal(10, PlayerData.Instance.GetLotteryTotalCount());
		Assert.Equal(10, PlayerData.Instance.GetTodayBuyJLotteryCount());
		GiftDataManage gifts = UIScene.UI.GiftBox.GetComponent<GiftDataManage>();
		Assert.True(gifts.TenGift.activeSelf && !gifts.OneGift.activeSelf);
		// Jewel draws give fragment 2 or base 101106; the tenth of the day comes from the special pool (104106).
		int fragments = PlayerData.Instance.GetWreckageObjNum(2);
		List<int> package = PlayerData.Instance.GetPackageState();
		Assert.Contains(104106, package);
		Assert.Equal(10, fragments + package.FindAll(id => id == 101106 || id == 104106).Count);
		Assert.Empty(UnityEngine.Debug.Errors);
	}

	// The lobby of a player past the lottery's unlock level, with the lottery opened from its menu button.
	static LotteryDataManage LotteryLobby()
	{
		Host.Lobby(ui => PlayerData.Instance.SetGameLevel(10));
		Assert.Equal("", Program.Tap("Lottery"));
		EngineHost.RunSeconds(0.5f);
		return UIScene.UI.LotteryBox.GetComponent<LotteryDataManage>();
	}

	[Fact]
	public void AnUpgradeShortOfGoldOpensTheGoldShopWhichTradesJewelsForGoldAndAShortBalanceOpensTheJewelShop()
	{
		Host.Lobby(ui => PlayerData.Instance.SetGolden(100));
		Assert.Equal("", Program.Tap("Equitment"));
		EngineHost.RunSeconds(1);
		Assert.Equal("", Program.Tap("UpGradeBtn"));
		Assert.Equal(UpgradeNeedTips.NeedType.Golden, UpgradeNeedTips.Instance.Need);
		Assert.Equal("", Program.Tap("UpgradeNeedBox/SureBtn"));
		EngineHost.RunSeconds(0.5f);
		Assert.False(UIScene.UI.UpgradeNeedBox.activeSelf);
		Transform list = UIScene.UI.GoldenShop.GetComponent<GoldenShopDataManage>().GoldenShopItemContainer;
		Assert.Equal(3, list.childCount);
		GoldenShopItem item = list.FindChild("GoldenShopItem2").GetComponent<GoldenShopItem>();
		Assert.Equal("+5500", item.Num.GetComponent<TextMesh>().text);
		Assert.Equal("50", item.NeedNum.GetComponent<TextMesh>().text);

		Assert.Equal("", Program.Tap("GoldenShopItem2"));
		EngineHost.RunSeconds(1.2f);
		Assert.Equal(5600, PlayerData.Instance.GetGolden());
		Assert.Equal(50, PlayerData.Instance.GetJewel());
		MoneyBoxDataManage money = UIScene.UI.MoneyBox.GetComponent<MoneyBoxDataManage>();
		Assert.Equal("5600", money.GoldenCount.text);
		Assert.Equal("50", money.JewelCount.text);
		Assert.Contains(cn.bmob.tools.BmobTables.Load().Rows("Event"), r => r["Type"] == "Buy_Golden");

		// 12000 gold cost 100 jewels: nothing is taken and the jewel shop comes up; closed, the
		// upgrade box is back and the upgrade goes through.
		Assert.False(UIScene.UI.JewelShop.activeSelf);
		Assert.Equal("", Program.Tap("GoldenShopItem3"));
		EngineHost.RunSeconds(0.5f);
		Assert.Equal(5600, PlayerData.Instance.GetGolden());
		Assert.Equal(50, PlayerData.Instance.GetJewel());
		Assert.True(UIScene.UI.JewelShop.activeSelf);
		Assert.False(UIScene.UI.GoldenShop.activeSelf);
		Assert.Equal("", Program.Tap("JewelShop/CloseBtn"));
		EngineHost.RunSeconds(0.5f);
		Assert.False(UIScene.UI.JewelShop.activeSelf);
		Assert.Equal("", Program.Tap("UpGradeBtn"));
		Assert.Equal(5400, PlayerData.Instance.GetGolden());
		Assert.Empty(UnityEngine.Debug.Errors);
	}

	[Fact]
	public void AJewelPurchaseGoesToBillingWhichAnswersUnpaidAndTheJewelsStay()
	{
		Host.Lobby();
		Assert.Equal("", Program.Tap("JewelPlus"));
		EngineHost.RunSeconds(0.5f);
		tk2dUICamera camera = GameObject.Find("tk2dCamera").GetComponent<tk2dUICamera>();
		Transform list = UIScene.UI.JewelShop.GetComponent<JewelShopDataManage>().JewelShopItemContainer;
		JewelShopItem item = list.FindChild("JewelShopItem2").GetComponent<JewelShopItem>();
		Assert.Equal("x300", item.Num.GetComponent<TextMesh>().text);
		Assert.Equal("30", item.CostNum.GetComponent<TextMesh>().text);

		Assert.Equal("", Program.Tap("JewelShopItem2"));
		EngineHost.RunFrames(1);
		AndroidJavaCall pay = Assert.Single(AndroidJavaObject.Calls, c => c.Method == "Pay");
		Assert.Equal(new object[] { "30000881097204", "PayManage", "CallBack" }, pay.Args);
		Assert.Equal(100, PlayerData.Instance.GetJewel());
		// The wait spinner that blocked every tap is gone and the dialog layers take taps again.
		Assert.False(UIScene.UI.WaitLoadingObj.gameObject.activeSelf);
		Assert.Equal((1 << 11) | (1 << 10), (int)camera.raycastLayerMask);

		// Paid, the same item adds its jewels.
		AndroidJavaObject.PayAnswer = "Success";
		Assert.Equal("", Program.Tap("JewelShopItem2"));
		EngineHost.RunFrames(1);
		Assert.Equal(400, PlayerData.Instance.GetJewel());
		Assert.Empty(UnityEngine.Debug.Errors);
	}

	// The lobby with that shop opened as its "+" button on the money bar does.
	internal static void Lobby(UIControl.BoxType shop)
	{
		Host.Lobby();
		UIScene.UI.ShowBox(shop);
		EngineHost.RunSeconds(0.5f);
	}

	[Fact]
	public void TheHttpHelperFetchesFromALocalServerAndReportsAnErrorStatus()
	{
		Host.Start();
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		HttpListener server = new HttpListener();
		server.Prefixes.Add("http://127.0.0.1:" + port + "/");
		server.Start();
		Task serving = Task.Run(() =>
		{
			while (server.IsListening)
			{
				HttpListenerContext c;
				try { c = server.GetContext(); } catch (HttpListenerException) { return; } catch (System.ObjectDisposedException) { return; }
				byte[] body = Encoding.UTF8.GetBytes(c.Request.Url.AbsolutePath == "/time" ? "2015:03:01:10:00:00" : "no such page");
				c.Response.StatusCode = c.Request.Url.AbsolutePath == "/time" ? 200 : 404;
				c.Response.OutputStream.Write(body, 0, body.Length);
				c.Response.Close();
			}
		});
		try
		{
			SpawnPool pool = Host.Add<SpawnPool>("HttpToolPool");
			pool.AddPrefab(EngineHost.NewPrefab("HttpTool").AddComponent<HttpTool>().transform);
			EngineHost.Place(pool.gameObject);

			HttpTool tool = HttpToolPool.Instance.GetHttpTool();
			bool? ok = null; string result = null; HttpTool.NetState state = 0;
			tool.PostCompleteEvent += (success, error, text, net) => { ok = success; result = text; state = net; };
			tool.Post("http://127.0.0.1:" + port + "/time");
			Wait(() => ok != null);
			Assert.True(ok);
			Assert.Equal("2015:03:01:10:00:00", result);
			Assert.Equal(HttpTool.NetState.OK, state);

			// Handed back and spawned again, the same tool reports a server error as a network error.
			HttpToolPool.Instance.Recycle(tool);
			Assert.Same(tool, HttpToolPool.Instance.GetHttpTool());
			ok = null;
			tool.Post("http://127.0.0.1:" + port + "/missing");
			Wait(() => ok != null);
			Assert.False(ok);
			Assert.Null(result);
			Assert.Equal(HttpTool.NetState.NetWorkError, state);
			Assert.Empty(UnityEngine.Debug.Errors);
		}
		finally
		{
			server.Stop();
			server.Close();
			serving.Wait(5000);
		}
	}

	[Fact]
	public void TheReconnectButtonSignsTheDeviceUpAndTheDialogGoesAwayWithTheInputBack()
	{
		NetDialogue dialog = Net();
		Assert.True(dialog.Connecting.activeSelf);
		Assert.Equal(32768, (int)LoadingScene.Page.UICamera.raycastLayerMask);

		// A failed request asks for a reconnect: the connecting spinner gives way to the button.
		dialog.ShowReConnect();
		Assert.False(dialog.Connecting.activeSelf);
		Assert.True(dialog.ReConnect.activeSelf && dialog.NetDialogBg.activeSelf);
		dialog.ReConnect.GetComponent<tk2dUIItem>().HostPress();
		EngineHost.RunSeconds(2);

		Assert.True(BmobUnityNet.Instance.IsLogin);
		Assert.Single(cn.bmob.tools.BmobTables.Load().Rows("_User"), r => r["username"] == "test-device");
		Assert.False(dialog.Connecting.activeSelf || dialog.ReConnect.activeSelf || dialog.NetDialogBg.activeSelf);
		Assert.Equal(-1, (int)LoadingScene.Page.UICamera.raycastLayerMask);
		Assert.True(BmobUnityNet.Instance.NoticeMana.gameObject.activeSelf);
		Assert.Empty(UnityEngine.Debug.Errors);
	}

	[Fact]
	public void AnEventIsWrittenToTheCloudUnderTheLoggedInDevice()
	{
		Net();
		BmobUnityNet.Instance.EnterGame();
		EngineHost.RunFrames(1);
		CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Level_End, "Level", "3", "IsWin", "True");

		var row = Assert.Single(cn.bmob.tools.BmobTables.Load().Rows("Event"));
		Assert.Equal("Level_End", row["Type"]);
		Assert.Equal("test-device", row["username"]);
		Assert.Equal("Level-3|IsWin-True", row["Attr"]);
		// The same event goes to the device's two analytics services.
		Assert.Equal(2, AndroidJavaObject.Calls.FindAll(c => c.Method == "SendEvent" && (string)c.Args[0] == "Level_End").Count);
		Assert.Empty(UnityEngine.Debug.Errors);
	}

	// The LoadingScene of a network-mode game: the persistent network objects (BmobUnityNet with its
	// dialog and notice board) and the camera whose input the dialog holds; one frame runs so that
	// their Start ran.
	static NetDialogue Net()
	{
		Host.Start();
		LoadingScene.Load();
		EngineHost.RunFrames(1);
		return UnityEngine.Object.FindObjectOfType<NetDialogue>();
	}

	// Runs frames until the condition holds, at most ten seconds of real time.
	static void Wait(System.Func<bool> done)
	{
		Stopwatch watch = Stopwatch.StartNew();
		while (!done() && watch.ElapsedMilliseconds < 10000)
		{
			EngineHost.RunFrames(1);
			System.Threading.Thread.Sleep(2);
		}
		Assert.True(done());
	}
}
