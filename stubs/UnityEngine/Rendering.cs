// Stand-in for the Unity engine (UnityEngine): renderers, Material, Sprite, Font, TextMesh, Camera, GL, ParticleSystem and Animator as plain state holders; nothing is drawn; the engine is not rebuilt.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		public bool SetPass(int pass) { return true; }
	}

	public class Sprite : Object { }

	public class Font : Object { }

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
		public Material sharedMaterial { get { return material; } set { material = value; } }
		public int sortingOrder;
		public string sortingLayerName = "Default";
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
	}

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextAlignment { Left, Center, Right }
	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
		public float offsetZ;
		public float characterSize = 1f;
		public float lineSpacing = 1f;
		public TextAnchor anchor = TextAnchor.UpperLeft;
		public TextAlignment alignment = TextAlignment.Left;
		public float tabSize = 4f;
		public int fontSize;
		public FontStyle fontStyle;
		public bool richText = true;
		public Font font;
	}

	// An orthographic camera. By default one world unit is one pixel of a 720x1280 portrait screen.
	public class Camera : Behaviour
	{
		public float orthographicSize = 640f;
		public int pixelWidth = 720;
		public int pixelHeight = 1280;

		// The first enabled camera tagged "MainCamera", else the first enabled camera, else null.
		public static Camera main
		{
			get
			{
				Camera[] all = FindObjectsOfType<Camera>();
				foreach (Camera c in all) if (c.CompareTag("MainCamera")) return c;
				return all.Length > 0 ? all[0] : null;
			}
		}

		float UnitsPerPixel { get { return 2f * orthographicSize / pixelHeight; } }

		// Screen pixels (z = distance in front of the camera) to world space.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float k = UnitsPerPixel;
			Vector3 local = new Vector3((p.x - pixelWidth / 2f) * k, (p.y - pixelHeight / 2f) * k, p.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float k = UnitsPerPixel;
			return new Vector3(local.x / k + pixelWidth / 2f, local.y / k + pixelHeight / 2f, local.z);
		}
	}

	// Immediate-mode drawing: the calls are accepted and nothing is drawn.
	public static class GL
	{
		public const int LINES = 1;
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void MultMatrix(Matrix4x4 m) { }
		public static void Begin(int mode) { }
		public static void Vertex3(float x, float y, float z) { }
		public static void End() { }
	}

	public class ParticleSystem : Component
	{
		public float duration = 5f;
		public bool isPlaying { get; private set; }

		public void Play() { Play(true); }
		public void Play(bool withChildren) { foreach (ParticleSystem p in Family(withChildren)) p.isPlaying = true; }
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { foreach (ParticleSystem p in Family(withChildren)) p.isPlaying = false; }

		IEnumerable<ParticleSystem> Family(bool withChildren)
		{
			return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
		}
	}

	public class Animator : Behaviour { }
}
