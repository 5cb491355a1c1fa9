// Stand-in for 2D Toolkit (tk2dTextMesh, tk2dFontData): a text mesh holds its text, colour and sorting order; nothing is drawn.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
	public int SortingOrder;

	/// <summary>Would rebuild the mesh from the text; nothing is drawn.</summary>
	public void Commit()
	{
	}
}

/// <summary>A bitmap font asset; the glyphs are not needed here.</summary>
public class tk2dFontData : MonoBehaviour
{
}
