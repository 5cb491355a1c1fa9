// Stand-in for EasyFont (EasyFontTextMesh): a text mesh holds its text, gradient and shadow colours and order in layer; nothing is drawn.
using UnityEngine;

public class EasyFontTextMesh : MonoBehaviour
{
	public string Text = "";
	public Color FontColorTop = Color.white;
	public Color FontColorBottom = Color.white;
	public Color ShadowColor = Color.black;
	public int OrderInLayer;
}
