// Stand-in for the Unity engine (UnityEngine): Debug, writing to the console; the engine is not rebuilt.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		// Every error logged since EngineHost.Reset, for the host to read.
		public static readonly List<string> Errors = new List<string>();
		public static void LogError(object message) { Errors.Add("" + message); Console.WriteLine("Error: " + message); }
	}
}
