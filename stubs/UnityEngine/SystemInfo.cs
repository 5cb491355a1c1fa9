// Stand-in for the Unity engine (UnityEngine): SystemInfo (device id, settable by the host); the engine is not rebuilt.
using System;

namespace UnityEngine
{
	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier = Environment.MachineName;
	}
}
