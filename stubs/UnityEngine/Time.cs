// Stand-in for the Unity engine (UnityEngine): Time, driven by the host's frame loop (EngineHost); the engine is not rebuilt.
namespace UnityEngine
{
	public static class Time
	{
		static double scaled, real;

		public static float deltaTime { get; private set; }
		public static float time { get { return (float)scaled; } }
		public static float timeScale = 1f;
		public static float realtimeSinceStartup { get { return (float)real; } }
		internal static int frameCount { get; private set; }

		internal static void Advance(float step)
		{
			frameCount++;
			deltaTime = step * timeScale;
			scaled += (double)step * timeScale;
			real += step;
		}

		internal static void Reset()
		{
			frameCount = 0;
			deltaTime = 0f;
			scaled = real = 0;
			timeScale = 1f;
		}
	}
}
