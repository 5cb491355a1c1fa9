// Stand-in for HOTween (tweening library): TweenParms, Tweener, Sequence and TweenEvent; a tween sets public fields or properties of its target by reflection.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins;

namespace Holoville.HOTween
{
	public class TweenEvent
	{
		public object[] parms;
		internal TweenEvent(object[] parms) { this.parms = parms != null && parms.Length > 0 ? parms : null; }
	}

	public class TweenParms
	{
		internal readonly List<KeyValuePair<string, object>> props = new List<KeyValuePair<string, object>>();
		internal float delay;
		internal int loops = 1;
		internal LoopType loopType = LoopType.Restart;
		internal UpdateType updateType = Holoville.HOTween.UpdateType.Update;
		internal TweenCallback onUpdate, onComplete;
		internal TweenCallbackWParms onCompleteWParms;
		internal object[] onCompleteParms;

		public TweenParms Prop(string propName, object endValue) { props.Add(new KeyValuePair<string, object>(propName, endValue)); return this; }
		/// <summary>
		/// The ease is ignored in this stub, so every tween moves linearly from start to end;
		/// HOTween shapes the motion with the chosen ease curve.
		/// </summary>
		public TweenParms Ease(EaseType easeType) { return this; }
		public TweenParms Delay(float delay) { this.delay = delay; return this; }
		public TweenParms Loops(int loops, LoopType loopType) { this.loops = loops; this.loopType = loopType; return this; }
		public TweenParms UpdateType(UpdateType updateType) { this.updateType = updateType; return this; }
		public TweenParms OnUpdate(TweenCallback callback) { onUpdate = callback; return this; }
		public TweenParms OnComplete(TweenCallback callback) { onComplete = callback; onCompleteWParms = null; return this; }
		public TweenParms OnComplete(TweenCallbackWParms callback, params object[] parms) { onCompleteWParms = callback; onCompleteParms = parms; onComplete = null; return this; }
	}

	public class Tweener : HOTween.ITween
	{
		class PropTween
		{
			public PropertyInfo prop;
			public FieldInfo field;
			public Type type;
			public object start, end;
			public PlugVector3Path path;

			public object Get(object target) { return prop != null ? prop.GetValue(target, null) : field.GetValue(target); }
			public void Set(object target, object value) { if (prop != null) prop.SetValue(target, value, null); else field.SetValue(target, value); }
		}

		readonly object target;
		readonly float duration, delay;
		readonly int loops;
		readonly LoopType loopType;
		readonly UpdateType updateType;
		readonly TweenCallback onUpdate, onComplete;
		readonly TweenCallbackWParms onCompleteWParms;
		readonly object[] onCompleteParms;
		readonly List<PropTween> props = new List<PropTween>();
		readonly bool isFrom;
		double elapsed;
		bool started, killed;

		bool isComplete;

		internal float Length { get { return delay + (loops < 0 ? float.PositiveInfinity : duration * loops); } }

		internal Tweener(object target, float duration, TweenParms p, bool isFrom)
		{
			this.target = target;
			this.duration = duration;
			this.isFrom = isFrom;
			delay = p.delay;
			loops = p.loops;
			loopType = p.loopType;
			updateType = p.updateType;
			onUpdate = p.onUpdate;
			onComplete = p.onComplete;
			onCompleteWParms = p.onCompleteWParms;
			onCompleteParms = p.onCompleteParms;
			foreach (KeyValuePair<string, object> kv in p.props)
			{
				PropTween pt = new PropTween();
				Type t = target.GetType();
				foreach (PropertyInfo pi in t.GetProperties(BindingFlags.Public | BindingFlags.Instance))
					if (pi.Name == kv.Key && pi.CanRead && pi.CanWrite) { pt.prop = pi; break; }
				if (pt.prop == null)
					pt.field = t.GetField(kv.Key, BindingFlags.Public | BindingFlags.Instance);
				if (pt.prop == null && pt.field == null)
				{
					Debug.LogWarning("HOTween: " + t.Name + " has no public field or property \"" + kv.Key + "\"");
					continue;
				}
				pt.type = pt.prop != null ? pt.prop.PropertyType : pt.field.FieldType;
				pt.path = kv.Value as PlugVector3Path;
				if (pt.path == null)
					pt.end = Coerce(kv.Value, pt.type);
				props.Add(pt);
			}
			if (isFrom)
			{
				// From: the given values now, the current ones at the end.
				foreach (PropTween pt in props)
				{
					if (pt.path != null) continue;
					pt.start = pt.end;
					pt.end = pt.Get(target);
					pt.Set(target, pt.start);
				}
				started = true;
			}
		}

		UpdateType HOTween.ITween.UpdateKind { get { return updateType; } }

		void HOTween.ITween.KillTarget(object t) { if (ReferenceEquals(t, target)) { killed = true; HOTween.Unrun(this); } }

		bool TargetGone { get { UnityEngine.Object uo = target as UnityEngine.Object; return ReferenceEquals(target, null) || (!ReferenceEquals(uo, null) && uo == null); } }

		// Advances by dt; true once it has ended (completed, killed or its target destroyed).
		bool HOTween.ITween.Step(float dt)
		{
			if (killed || isComplete) return true;
			if (TargetGone) { killed = true; return true; }
			elapsed += dt;
			double t = elapsed - delay;
			if (t < 0) return false;
			if (!started)
			{
				started = true;
				foreach (PropTween pt in props)
					pt.start = pt.Get(target);
			}
			bool infinite = loops < 0;
			double total = (double)duration * loops;
			bool done = !infinite && t >= total;
			int loop;
			double frac;
			if (duration <= 0f) { loop = Math.Max(loops, 1) - 1; frac = 1; done = !infinite; }
			else if (done) { loop = loops - 1; frac = 1; }
			else { loop = (int)Math.Min(t / duration, int.MaxValue); frac = (t - (double)loop * duration) / duration; }
			// In this stub, every loop type except Restart plays backward on odd loops. HOTween's
			// incremental loop type instead carries each loop on from the last end value, and here
			// it is handled like a yoyo.
			if (loopType != LoopType.Restart && loop % 2 == 1) frac = 1 - frac;
			foreach (PropTween pt in props)
				pt.Set(target, Value(pt, (float)frac));
			if (onUpdate != null) onUpdate();
			if (!done) return false;
			isComplete = true;
			if (onComplete != null) onComplete();
			if (onCompleteWParms != null) onCompleteWParms(new TweenEvent(onCompleteParms));
			return true;
		}

		static object Value(PropTween pt, float f)
		{
			if (pt.path != null) return pt.path.GetPoint((Vector3)pt.start, f);
			object a = pt.start, b = pt.end;
			if (a is float) return (float)a + ((float)b - (float)a) * f;
			if (a is int) return (int)Math.Round((int)a + ((int)b - (int)a) * (double)f);
			if (a is Vector3) { Vector3 va = (Vector3)a; return va + ((Vector3)b - va) * f; }
			if (a is Vector2) { Vector2 va = (Vector2)a; return va + ((Vector2)b - va) * f; }
			if (a is Color) { Color ca = (Color)a; return ca + ((Color)b - ca) * f; }
			if (a is Quaternion) return Quaternion.Lerp((Quaternion)a, (Quaternion)b, f);
			return f < 1f ? a : b;
		}

		static object Coerce(object v, Type type)
		{
			if (v == null || type.IsInstanceOfType(v)) return v;
			if (type == typeof(float)) return Convert.ToSingle(v);
			if (type == typeof(int)) return (int)Math.Round(Convert.ToDouble(v));
			if (type == typeof(Vector3) && v is Vector2) return (Vector3)(Vector2)v;
			if (type == typeof(Vector2) && v is Vector3) return (Vector2)(Vector3)v;
			return v;
		}
	}

	public class Sequence : HOTween.ITween
	{
		readonly List<KeyValuePair<float, Tweener>> items = new List<KeyValuePair<float, Tweener>>();
		float length;
		double time;
		public void Insert(float time, Tweener tweener)
		{
			HOTween.Unrun(tweener);
			items.Add(new KeyValuePair<float, Tweener>(time, tweener));
			length = Math.Max(length, time + tweener.Length);
		}

		public void Append(Tweener tweener) { Insert(length, tweener); }

		public void Play() { HOTween.Run(this); }

		UpdateType HOTween.ITween.UpdateKind { get { return UpdateType.Update; } }

		void HOTween.ITween.KillTarget(object target)
		{
			foreach (KeyValuePair<float, Tweener> kv in items)
				((HOTween.ITween)kv.Value).KillTarget(target);
		}

		bool HOTween.ITween.Step(float dt)
		{
			double prev = time;
			time += dt;
			bool done = true;
			foreach (KeyValuePair<float, Tweener> kv in items.ToArray())
			{
				if (time < kv.Key) { done = false; continue; }
				if (!((HOTween.ITween)kv.Value).Step((float)(time - Math.Max(prev, kv.Key)))) done = false;
			}
			return done;
		}
	}
}
