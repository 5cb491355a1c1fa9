using System;
using System.Globalization;
using System.IO;
using cn.bmob.api;
using cn.bmob.io;
using UnityEngine;

// Runs the game as the engine would, from the LoadingScene: `dotnet run --project example` signs the
// device up or logs it in through the cloud stand-in; `-- local` runs the local mode, where the expiry
// check decides. The player's taps follow the mode: a name taps the shown object of that name (`name@x,y`
// with the finger at that screen point), `Escape` presses the back key, a number lets that many seconds
// pass; after each step one line tells what the screen shows. At the end the game is closed.
public static class Program
{
	static bool wasZoomedOut;

	public static void Main(string[] args)
	{
		int firstStep = args.Length > 0 && (args[0] == "local" || args[0] == "online") ? 1 : 0;
		PlayerData.IsUsingLocal = firstStep == 1 && args[0] == "local";
		Application.persistentDataPath = Path.Combine(AppContext.BaseDirectory, "save");
		SystemInfo.deviceUniqueIdentifier = "example-device";

		// Asks the cloud, as EnterGame will, whether this device has an account yet.
		bool known = false;
		BmobQuery query = new BmobQuery();
		query.WhereEqualTo("username", SystemInfo.deviceUniqueIdentifier);
		if (!PlayerData.IsUsingLocal)
			EngineHost.NewPrefab("Probe").AddComponent<BmobUnity>().Find<BmobUnityNet.GameUser>("_User", query, (resp, e) => known = resp.results.Count > 0);

		LoadingScene.Load();
		EngineHost.RunSeconds(3f);
		if (PlayerData.IsUsingLocal)
			Console.WriteLine("account: local mode, no sign-in");
		else
			Console.WriteLine("account: " + (!BmobUnityNet.Instance.IsLogin ? "not logged in" : known ? "logged in (known device)" : "signed up (new device), then logged in"));
		Console.WriteLine("start: " + Screen());
		for (int i = firstStep; i < args.Length; i++)
		{
			float seconds;
			string note = "";
			if (float.TryParse(args[i], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
				EngineHost.RunSeconds(seconds);
			else if (args[i] == "Escape")
				BackKey();
			else
				note = Tap(args[i]);
			Console.WriteLine(args[i] + ": " + note + Screen());
			if (Application.HostQuit)
			{
				Console.WriteLine("the game quit" + (Application.HostOpenedURL != null ? " after opening " + Application.HostOpenedURL : ""));
				break;
			}
		}
		Close();
		foreach (object error in Debug.Errors)
			Console.WriteLine("error: " + error);
	}

	// The game's close, as the engine closes it on quit: each live behaviour gets OnDisable, where
	// PublicSceneObject saves the profile and sends it to the cloud. The loaded scene closes before the
	// objects kept across loads (the cloud's, its connecting dialog), the latest objects first.
	public static void Close()
	{
		Transform[] all = UnityEngine.Object.FindObjectsOfType<Transform>();
		Array.Reverse(all);
		foreach (Transform root in all)
			if (root.parent == null) root.gameObject.SetActive(false);
	}

	// Lays out the scene the game loads.
	public static void Layout(string name)
	{
		if (name == "LoadingScene") LoadingScene.Lay();
		else if (name == "UIScene") UIScene.Lay();
		else if (name == "FightScene") FightScene.Lay();
	}

	// A finger on the shown object of that name ("a/b" for b under a): its tk2dUIItem takes the tap
	// unless the UI cameras' event masks leave its layer out (a dialog or tutorial holds the input)
	// or its collider is off. Says so where the tap does nothing.
	// "name@x,y" taps with the finger at that screen point (Input.mousePosition).
	public static string Tap(string name)
	{
		int at = name.IndexOf('@');
		if (at >= 0)
		{
			string[] xy = name.Substring(at + 1).Split(',');
			Input.mousePosition = new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture), 0);
			name = name.Substring(0, at);
		}
		string[] path = name.Split('/');
		string note = "(no shown object of that name) ";
		foreach (tk2dUIItem item in UnityEngine.Object.FindObjectsOfType<tk2dUIItem>())
		{
			Transform t = item.transform;
			int i = path.Length - 1;
			while (i >= 0 && t != null && t.name == path[i]) { t = t.parent; i--; }
			if (i >= 0) continue;
			bool reached = false;
			foreach (tk2dUICamera camera in UnityEngine.Object.FindObjectsOfType<tk2dUICamera>())
				if ((camera.raycastLayerMask & (1 << item.gameObject.layer)) != 0) reached = true;
			if (!reached) { note = "(the tap does nothing: the input is held elsewhere) "; continue; }
			if (item.collider != null && !item.collider.enabled) { note = "(the tap does nothing: the button is off) "; continue; }
			item.HostPress();
			EngineHost.RunFrames(1);
			return "";
		}
		return note;
	}

	// Android's back button: the Escape key down for one frame, then up.
	public static void BackKey()
	{
		Input.SetKey(KeyCode.Escape, true);
		EngineHost.RunFrames(1);
		Input.SetKey(KeyCode.Escape, false);
		EngineHost.RunFrames(1);
	}

	// One line of what the screen shows.
	public static string Screen()
	{
		PlayerData player = PlayerData.Instance;
		string line = Application.loadedLevelName;
		if (UnityEngine.Object.FindObjectOfType<LimitApp>() != null)
			line += ", LimitApp shown";
		NoticeManager notice = UnityEngine.Object.FindObjectOfType<NoticeManager>();
		if (notice != null)
			line += ", notice: \"" + notice.Title.text + "\"";
		if (player.JsonDataDesStr != null)
			line += ", gold " + player.GetGolden() + ", jewels " + player.GetJewel() + ", level " + player.GetGameLevel();
		if (Application.loadedLevelName == "UIScene")
			foreach (GameObject box in UIScene.Boxes)
				if (box.activeSelf)
					line += ", " + box.name + " shown";
		if (Application.loadedLevelName == "FightScene" && GameControl.Instance != null)
		{
			GameControl fight = GameControl.Instance;
			MainBase mainBase = UnityEngine.Object.FindObjectOfType<MainBase>();
			line += ", wave " + fight.GetCurWave() + "/" + fight.GetWaveCount() + ", ore " + fight.GetCurMine();
			if (mainBase != null)
				line += ", main base HP " + mainBase.DamageCal.Hp;
			// The marks of a tap on the map: where the chosen units were sent (its particle plays once,
			// so it is told once) and where a cannon's shot lands.
			foreach (ParticleSystem mark in FightScene.Map.ClickEffect.GetComponentsInChildren<ParticleSystem>(true))
				if (mark.isPlaying) { line += ", units sent to " + Point(mark.transform.position); mark.Stop(); }
			foreach (Transform mark in UnityEngine.Object.FindObjectsOfType<Transform>())
				if (mark.name.StartsWith("CannonTarget") && mark.gameObject.activeInHierarchy)
					line += ", cannon shot at " + Point(mark.position);
			// The overview (MapScale), then, once, where the map zoomed back in.
			if (FightScene.Map.MapScaleObj.activeSelf)
				line += ", map zoomed out";
			else if (wasZoomedOut)
				line += ", map zoomed in at " + Point(FightScene.Map.Tk2dCamera.transform.position);
			wasZoomedOut = FightScene.Map.MapScaleObj.activeSelf;
			if (fight.IsGameEnd)
			{
				ScoreDataManage score = UnityEngine.Object.FindObjectOfType<ScoreDataManage>();
				line += score == null ? ", ended" : score.winData.gameObject.activeSelf ? ", won" : ", lost";
			}
		}
		StoryDialog story = UnityEngine.Object.FindObjectOfType<StoryDialog>();
		if (story != null)
			foreach (GameObject actor in new[] { story.SelfActor, story.EnemyActor })
				if (Mathf.Abs(actor.transform.localPosition.x) < 500)
					line += ", story: \"" + actor.GetComponent<StoryDialogItem>().DialogContent.GetComponent<TextMesh>().text + "\"";
		Tutorial tutorial = UnityEngine.Object.FindObjectOfType<Tutorial>();
		if (tutorial != null && tutorial.ClickBox != null && tutorial.ClickBox.activeInHierarchy)
			line += ", tutorial: \"" + tutorial.Dialogue.Text.text + "\" at " + Pointed(tutorial.ClickBox.transform.position);
		return line;
	}

	static string Point(Vector3 p) { return "(" + Mathf.RoundToInt(p.x) + ", " + Mathf.RoundToInt(p.y) + ")"; }

	// The shown button under the tutorial's click box: the HUD's (layer 9) before the map's (layer 12).
	static string Pointed(Vector3 position)
	{
		tk2dUIItem[] items = UnityEngine.Object.FindObjectsOfType<tk2dUIItem>();
		tk2dUIItem pointed = null;
		foreach (tk2dUIItem item in items)
			if (item.name != "ClickBox" && Vector3.Distance(item.transform.position, position) < 1f && (pointed == null || Rank(item) < Rank(pointed)))
				pointed = item;
		if (pointed == null)
			return "the point " + position;
		// A name that another shown button holds too goes with its parent's.
		int same = 0;
		foreach (tk2dUIItem item in items)
			if (item.name == pointed.name) same++;
		return same == 1 ? pointed.name : pointed.transform.parent.name + "/" + pointed.name;
	}

	static int Rank(tk2dUIItem item) { return item.gameObject.layer == 9 ? 0 : item.gameObject.layer == 12 ? 1 : 2; }
}
