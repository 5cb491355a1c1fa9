// Stand-in for the Unity engine (UnityEngine): Resources (host-registered assets, text files beside the binaries) and TextAsset; the engine is not rebuilt.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly string[] extensions = { ".txt", ".json", ".bytes", "" };

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		public static Object Load(string path, Type type)
		{
			Object asset;
			if (EngineHost.assets.TryGetValue(path, out asset)) return asset != null && type.IsInstanceOfType(asset) ? asset : null;
			if (!type.IsAssignableFrom(typeof(TextAsset))) return null;
			foreach (string ext in extensions)
			{
				string file = Path.Combine(EngineHost.ResourcesFolder, path + ext);
				if (File.Exists(file)) return new TextAsset(file) { name = Path.GetFileName(path) };
			}
			return null;
		}

		/// <summary>
		/// Already done with progress 1 here; in Unity the unload runs asynchronously and the
		/// operation finishes later.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }
	}

	public class TextAsset : Object
	{
		internal TextAsset(string file)
		{
			text = File.ReadAllText(file);
			bytes = File.ReadAllBytes(file);
		}

		public string text { get; private set; }
		public byte[] bytes { get; private set; }
	}
}
