using System;
using System.IO;
using cn.bmob.api;
using cn.bmob.io;
using UnityEngine;

// Runs the first scene as the engine would: `dotnet run --project example` signs the device up or
// logs it in through the cloud stand-in; `-- local` runs the local mode, where the expiry check decides.
public static class Program
{
	public static void Main(string[] args)
	{
		PlayerData.IsUsingLocal = args.Length > 0 && args[0] == "local";
		Application.persistentDataPath = Path.Combine(AppContext.BaseDirectory, "save");
		SystemInfo.deviceUniqueIdentifier = "example-device";

		// Asks the cloud, as EnterGame will, whether this device has an account yet.
		bool known = false;
		BmobQuery query = new BmobQuery();
		query.WhereEqualTo("username", SystemInfo.deviceUniqueIdentifier);
		if (!PlayerData.IsUsingLocal)
			EngineHost.NewPrefab("Probe").AddComponent<BmobUnity>().Find<BmobUnityNet.GameUser>("_User", query, (resp, e) => known = resp.results.Count > 0);

		LoadingScene.Load();
		bool started = false;
		for (int s = 0; s < 30 && Application.loadedLevelName == "LoadingScene" && UnityEngine.Object.FindObjectOfType<LimitApp>() == null; s++)
		{
			EngineHost.RunSeconds(1f);
			if (LoadingScene.Notice.gameObject.activeSelf)
			{
				Console.WriteLine("[host] notice board shows: press its button");
				LoadingScene.NoticeButton.HostPress();
			}
			else if (!started && LoadingScene.Page.StartGame.gameObject.activeSelf)
			{
				Console.WriteLine("[host] StartGame shows: press it");
				LoadingScene.Page.StartGame.GetComponent<tk2dUIItem>().HostPress();
				started = true;
			}
		}
		EngineHost.RunSeconds(3f);

		Console.WriteLine();
		if (PlayerData.IsUsingLocal)
			Console.WriteLine("account:      local mode, no sign-in");
		else
			Console.WriteLine("account:      " + (!BmobUnityNet.Instance.IsLogin ? "not logged in" : known ? "logged in (known device)" : "signed up (new device), then logged in"));
		if (PlayerData.Instance.JsonDataDesStr != null)
			Console.WriteLine("profile:      gold " + PlayerData.Instance.GetGolden() + ", jewels " + PlayerData.Instance.GetJewel() + ", level " + PlayerData.Instance.GetGameLevel());
		Console.WriteLine("gate:         " + (UnityEngine.Object.FindObjectOfType<LimitApp>() != null ? "stopped, LimitApp shown" : started ? "passed" : "not reached"));
		Console.WriteLine("door:         " + (UnityEngine.Object.FindObjectOfType<LoadingDor>() != null ? LoadingDor.CurDoorState.ToString() : "none"));
		Console.WriteLine("scene loaded: " + Application.loadedLevelName);
	}
}
