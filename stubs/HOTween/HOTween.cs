// Stand-in for HOTween (tweening library): the static entry points, the enums, and the hidden object whose Update drives every tween.
using System.Collections.Generic;
using UnityEngine;

namespace Holoville.HOTween
{
	public enum EaseType { Linear, EaseOutSine, EaseInQuart, EaseOutQuart, EaseOutQuint, EaseInExpo, EaseOutExpo, EaseInBack, EaseOutBack, EaseInOutBack, EaseOutElastic, EaseInOutElastic, EaseOutBounce }
	public enum LoopType { Restart, Yoyo, YoyoInverse }
	public enum UpdateType { Update, TimeScaleIndependentUpdate }
	public enum PathType { Linear, Curved }

	public static class HOTween
	{
		internal interface ITween { bool Step(float dt); UpdateType UpdateKind { get; } void KillTarget(object target); }

		static readonly List<ITween> running = new List<ITween>();
		static Core.HOTweenComponent driver;

		public static Tweener To(object target, float duration, TweenParms parms) { return Add(new Tweener(target, duration, parms, false)); }
		public static Tweener From(object target, float duration, TweenParms parms) { return Add(new Tweener(target, duration, parms, true)); }

		// Stops every tween (standalone or inside a sequence) of that target; no callbacks are raised.
		public static void Kill(object target)
		{
			foreach (ITween t in running.ToArray())
				t.KillTarget(target);
		}

		static Tweener Add(Tweener t) { Run(t); return t; }

		internal static void Run(ITween t)
		{
			if (driver == null)
			{
				// Everything was destroyed (or this is the first use): tweens of the old world go with it.
				running.Clear();
				GameObject go = new GameObject("HOTween");
				Object.DontDestroyOnLoad(go);
				driver = go.AddComponent<Core.HOTweenComponent>();
			}
			if (!running.Contains(t))
				running.Add(t);
		}

		internal static void Unrun(ITween t) { running.Remove(t); }

		internal static void Update(float scaledDt, float unscaledDt)
		{
			foreach (ITween t in running.ToArray())
			{
				if (!running.Contains(t))
					continue;
				if (t.Step(t.UpdateKind == UpdateType.TimeScaleIndependentUpdate ? unscaledDt : scaledDt))
					running.Remove(t);
			}
		}
	}
}

namespace Holoville.HOTween.Core
{
	public delegate void TweenCallback();
	public delegate void TweenCallbackWParms(TweenEvent e);

	// The hidden driver: each frame it advances the tweens by scaled and by unscaled time.
	public class HOTweenComponent : MonoBehaviour
	{
		float lastRealtime;

		void Awake() { lastRealtime = Time.realtimeSinceStartup; }

		void Update()
		{
			float now = Time.realtimeSinceStartup;
			float unscaled = now - lastRealtime;
			lastRealtime = now;
			HOTween.Update(Time.deltaTime, unscaled);
		}
	}
}

namespace Holoville.HOTween.Core.Easing
{
	// Every ease type runs this one.
	public static class Linear
	{
		public static float EaseNone(float time, float startValue, float changeValue, float duration)
		{
			return duration <= 0f ? startValue + changeValue : startValue + changeValue * time / duration;
		}
	}
}
