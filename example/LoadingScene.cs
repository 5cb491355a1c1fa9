using cn.bmob.api;
using UnityEngine;

// The engine's part for the LoadingScene: the objects its scripts look up or are wired to, and the
// prefabs it loads; in local mode without what only the cloud uses. The lobby's are UIScene's, the
// fight's FightScene's; Program.Layout lays out whichever scene the game loads.
public static class LoadingScene
{
	public static LoadingPage Page;
	public static NoticeManager Notice;
	public static tk2dUIItem NoticeButton;

	// Loads the LoadingScene as the engine does at launch.
	public static void Load()
	{
		EngineHost.SceneLayout = Program.Layout;
		Application.LoadLevel("LoadingScene");
	}

	// Registers the prefabs this scene loads and places its objects.
	public static void Lay()
	{
		EngineHost.AddPrefab("LoadingScene/LoadingDor", Door());
		GameObject limit = EngineHost.NewPrefab("LimitApp");
		limit.AddComponent<LimitApp>();
		UIScene.Button(Child("SureBtn", limit.transform).gameObject, "SureOnClick", limit);
		Layer(limit, 10);
		EngineHost.AddPrefab("LoadingScene/LimitApp", limit);
		EngineHost.AddPrefab("Audio/AudioController", EngineHost.NewPrefab("AudioController").AddComponent<AudioController>().gameObject);

		GameObject init = EngineHost.NewPrefab("InitPlayerData");
		init.AddComponent<InitPlayerData>();
		tk2dUICamera camera = EngineHost.NewPrefab("tk2dCamera").AddComponent<tk2dUICamera>();

		Page = EngineHost.NewPrefab("LoadingPage").AddComponent<LoadingPage>();
		Page.UICamera = camera;
		Page.Title = Child("Title", Page.transform);
		Page.StartGame = Child("StartGame", Page.transform);
		Page.StartGame.gameObject.AddComponent<tk2dUIItem>();
		Page.StartGame.gameObject.SetActive(false);

		GameObject pub = EngineHost.NewPrefab("PublicSceneObject");
		pub.AddComponent<PublicSceneObject>();

		// InitPlayerData first: LoadingPage's Awake looks it up in local mode.
		foreach (GameObject root in new GameObject[] { init, camera.gameObject, Page.gameObject, pub })
			EngineHost.Place(root);
		if (!PlayerData.IsUsingLocal)
			Cloud();
	}

	// What only the cloud uses, absent from a local build: the connecting dialog, the notice board
	// and the cloud's objects.
	static void Cloud()
	{
		NetDialogue dialogue = EngineHost.NewPrefab("NetDialogue").AddComponent<NetDialogue>();
		dialogue.Connecting = Child("Connecting", dialogue.transform).gameObject;
		dialogue.ReConnect = Child("ReConnect", dialogue.transform).gameObject;
		UIScene.Button(dialogue.ReConnect, "ReConnectBtn", dialogue.gameObject);
		// The dialog holds the input on its own layer while it shows.
		Layer(dialogue.gameObject, 15);
		dialogue.NetDialogBg = Child("NetDialogBg", dialogue.transform).gameObject;

		Notice = EngineHost.NewPrefab("NoticeBoard").AddComponent<NoticeManager>();
		Notice.Title = Text("Title", Notice.transform);
		Notice.Content = Text("Content", Notice.transform);
		Notice.BackBoard = Child("BackBoard", Notice.transform).gameObject;
		Notice.BackBoard.AddComponent<tk2dSprite>();
		Notice.BackBoard.SetActive(false);
		NoticeButton = UIScene.Button(Child("SureBtn", Notice.transform).gameObject, "SureOnClick", Notice.gameObject);
		Notice.gameObject.SetActive(false);

		GameObject bmob = EngineHost.NewPrefab("BmobUnity");
		bmob.AddComponent<BmobUnity>();
		BmobUnityNet net = bmob.AddComponent<BmobUnityNet>();
		net.Dialogue = dialogue;
		net.NoticeMana = Notice;
		foreach (GameObject root in new GameObject[] { dialogue.gameObject, Notice.gameObject, bmob })
			EngineHost.Place(root);
	}

	static GameObject Door()
	{
		LoadingDor door = EngineHost.NewPrefab("LoadingDor").AddComponent<LoadingDor>();
		door.dor_up = Child("dor_up", door.transform).gameObject;
		door.dor_down = Child("dor_down", door.transform).gameObject;
		door.LoadingBar = Child("LoadingBar", door.transform);
		door.LoadingTank = Child("LoadingTank", door.transform);
		door.LoadingTextPoints = Child("LoadingTextPoints", door.transform);
		for (int i = 0; i < 3; i++)
			Child("Point" + i, door.LoadingTextPoints).gameObject.SetActive(false);
		door.LoadingTip = Text("LoadingTip", door.transform).gameObject;
		return door.gameObject;
	}

	// Puts a hierarchy on the layer whose taps the UI cameras' event masks let through.
	internal static void Layer(GameObject root, int layer)
	{
		foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
			t.gameObject.layer = layer;
	}

	// A child of that name, built outside the scene (UIScene and FightScene lay theirs out with it too).
	internal static Transform Child(string name, Transform parent)
	{
		GameObject go = EngineHost.NewPrefab(name);
		go.transform.parent = parent;
		go.transform.localPosition = Vector3.zero;
		return go.transform;
	}

	internal static TextMesh Text(string name, Transform parent)
	{
		GameObject go = Child(name, parent).gameObject;
		go.AddComponent<MeshRenderer>();
		go.AddComponent<TextLayer>();
		return go.AddComponent<TextMesh>();
	}
}
