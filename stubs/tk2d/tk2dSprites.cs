// Stand-in for 2D Toolkit (tk2d sprites and sprite animator): each sprite holds the sprite name, colour, scale, sorting order and its kind's shape values set on it; nothing is drawn.
using UnityEngine;

/// <summary>The sprite a sprite shows; only its name is known here.</summary>
public class tk2dSpriteDefinition
{
	public string name;
}

public class tk2dBaseSprite : MonoBehaviour
{
	/// <summary>Name of the sprite shown: set on the prefab by the host, changed by SetSprite.</summary>
	public string spriteName = "";
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
	public int SortingOrder;

	public tk2dSpriteDefinition CurrentSprite
	{
		get { return new tk2dSpriteDefinition { name = spriteName }; }
	}

	public void SetSprite(string name)
	{
		spriteName = name;
	}

	/// <summary>Bounds of the sprite's mesh; nothing is drawn, so the mesh has no size.</summary>
	public Bounds GetBounds()
	{
		return new Bounds(Vector3.zero, Vector3.zero);
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dSlicedSprite : tk2dBaseSprite
{
	public Vector2 dimensions = new Vector2(50, 50);
	public float borderLeft;
	public float borderRight;
}

public class tk2dClippedSprite : tk2dBaseSprite
{
	/// <summary>Top right corner of the shown part, 0..1 of the sprite (1,1 shows all of it).</summary>
	public Vector2 clipTopRight = new Vector2(1, 1);
}

public class tk2dTiledSprite : tk2dBaseSprite
{
}

/// <summary>Plays named clips on the sprite of its object; a clip plays (loops) until Stop.</summary>
public class tk2dSpriteAnimator : MonoBehaviour
{
	public string CurrentClipName;
	public bool Playing;

	public void Play(string name)
	{
		CurrentClipName = name;
		Playing = true;
	}

	public void Stop()
	{
		Playing = false;
	}
}
