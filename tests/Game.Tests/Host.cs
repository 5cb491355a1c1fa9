using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine;

// Plays the engine's part for the tests: a fresh process, a fresh device folder, the scenes laid out by
// the example.
public static class Host
{
	static int runs;

	// A new start of the game: no objects, every static of the game's own code back to its initial value.
	public static void Start(string device = "test-device")
	{
		EngineHost.Reset();
		EngineHost.SceneLayout = Program.Layout;
		foreach (Type t in typeof(PlayerData).Assembly.GetTypes())
		{
			if (t.ContainsGenericParameters) continue;
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.IsLiteral && !f.IsInitOnly)
					f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			if (t.TypeInitializer == null) continue;
			// Runs the static initializers again, as a new process would.
			DynamicMethod init = new DynamicMethod("init", null, Type.EmptyTypes, t.Module, true);
			ILGenerator il = init.GetILGenerator();
			il.Emit(OpCodes.Call, t.TypeInitializer);
			il.Emit(OpCodes.Ret);
			init.Invoke(null, null);
		}
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Environment.ProcessId + "-" + runs++);
		SystemInfo.deviceUniqueIdentifier = device;
		// The prefab that AudioManger loads on first use.
		EngineHost.AddPrefab("Audio/AudioController", EngineHost.NewPrefab("AudioController").AddComponent<AudioController>().gameObject);
	}

	// The player's record read from the bundled template. The game stays in its online mode: the
	// local mode's expiry check has passed and would stop it at LimitApp.
	public static void Player()
	{
		PlayerData.Instance.RefreshNowGameDataToBeRead();
	}

	// A fresh lobby as the game reaches it: the device signed in to the cloud by the LoadingScene's
	// persistent BmobUnityNet, then the example's UIScene laid out (`before` as UIScene.Lay takes it) and one frame run.
	public static void Lobby(Action<UIControl> before = null)
	{
		Start();
		GameObject bmob = Obj("BmobUnity");
		bmob.AddComponent<cn.bmob.api.BmobUnity>();
		UIScene.Wire(bmob.AddComponent<BmobUnityNet>());
		EngineHost.Place(bmob);
		UnityEngine.Object.DontDestroyOnLoad(bmob);
		BmobUnityNet.Instance.EnterGame();
		for (int i = 0; i < 100 && !BmobUnityNet.Instance.IsLogin; i++) EngineHost.RunFrames(1);
		UIScene.Lay(before);
		EngineHost.RunFrames(1);
	}

	// A fight as the game reaches it: a fresh start, the player's record at this level (the furthest
	// reached and the one played) with this main base, the FightScene loaded and laid out by the
	// example (`before` may change its layout first), and one frame so that Start ran. With door,
	// the loading door stands as the lobby left it: the start banner waits for it to open, so the
	// field stays still until a test starts what it needs.
	public static GameUIControl Fight(int level, int mainBaseId = 100001, bool door = false, Action<GameUIControl> before = null)
	{
		Start();
		Player();
		PlayerData.Instance.SetGameLevel(level);
		PlayerData.Instance.SetCurrentLevel(level);
		PlayerData.Instance.SetMainBaseState(mainBaseId);
		EngineHost.SceneLayout = name => { if (name == "FightScene") FightScene.Lay(before); };
		Application.LoadLevel("FightScene");
		if (door) EngineHost.Place(Add<LoadingDor>("LoadingDor").gameObject);
		EngineHost.RunFrames(1);
		return FightScene.UI;
	}

	// A scene object: built outside the scene, then placed so that Awake runs with its fields wired.
	public static GameObject Obj(string name, Transform parent = null)
	{
		GameObject go = EngineHost.NewPrefab(name);
		if (parent != null) go.transform.parent = parent;
		return go;
	}

	public static T Add<T>(string name, Transform parent = null) where T : Component
	{
		return Obj(name, parent).AddComponent<T>();
	}
}
