// Stand-in for HOTween (tweening library): PlugVector3Path, a Vector3 tweened along a path of points (straight segments, even speed).
using UnityEngine;

namespace Holoville.HOTween.Plugins
{
	public class PlugVector3Path
	{
		readonly Vector3[] points;

		public PlugVector3Path(Vector3[] path, PathType pathType) { points = path; }

		// The point at fraction f of the way from start (the value when the tween began) through every path point.
		internal Vector3 GetPoint(Vector3 start, float f)
		{
			float total = 0f;
			Vector3 prev = start;
			foreach (Vector3 p in points) { total += Vector3.Distance(prev, p); prev = p; }
			float left = f * total;
			prev = start;
			foreach (Vector3 p in points)
			{
				float d = Vector3.Distance(prev, p);
				if (left <= d && d > 0f) return prev + (p - prev) * (left / d);
				left -= d;
				prev = p;
			}
			return prev;
		}
	}
}
