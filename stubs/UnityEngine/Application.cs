// Stand-in for the Unity engine (UnityEngine): Application (level loading, paths; Quit and OpenURL are recorded for the host); the engine is not rebuilt.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		// The scenes in build order.
		static readonly string[] levels = { "LoadingScene", "UIScene", "FightScene" };
		static string dataPath;

		public static string loadedLevelName { get; internal set; }
		public static int targetFrameRate = -1;

		// Set by Quit and OpenURL; nothing quits or opens.
		public static bool HostQuit;
		public static string HostOpenedURL;

		static Application() { loadedLevelName = ""; }

		public static string persistentDataPath
		{
			get
			{
				if (dataPath == null) dataPath = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "Assembly-CSharp-persistent")).FullName;
				return dataPath;
			}
			set { dataPath = value; }
		}

		internal static int LevelIndex(string name) { return Array.IndexOf(levels, name); }

		public static void LoadLevel(string name) { EngineHost.RequestLoad(name, null); }

		public static AsyncOperation LoadLevelAsync(string name)
		{
			AsyncOperation op = new AsyncOperation();
			EngineHost.RequestLoad(name, op);
			return op;
		}

		public static void Quit() { HostQuit = true; }

		public static void OpenURL(string url) { HostOpenedURL = url; }
	}
}
