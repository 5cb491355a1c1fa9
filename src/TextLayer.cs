using UnityEngine;
using System.Text;

/// <summary>
/// Sits beside a TextMesh. After the text changes, ApplyWordEffect wraps it to lineWidth, puts its
/// renderer at orderInLayer (so it draws over the tk2d sprites) and refreshes the TextOutline and
/// TextShadow copies of the text where the object has them.
/// </summary>
[ExecuteInEditMode]
public class TextLayer : MonoBehaviour {

	public int orderInLayer;

	// Characters per line; 0 leaves the text unwrapped.
	public float lineWidth;

	// Rich-text tags take no room and are never broken.
	public bool IsRichText;

	// Set by TextOutline and TextShadow on their copies; the next Update applies and clears it.
	public bool ApplyNow = false;

	void Update () {
		if(ApplyNow)
		{
			ApplyNow = false;
			ApplyWordEffect();
		}
	}

	public void ApplySortingOrder () {
		GetComponent<MeshRenderer>().sortingOrder = orderInLayer;
	}

	public void ApplyWordEffect () {
		TextMesh text = GetComponent<TextMesh>();
		text.text = WrapText(text.text);
		ApplySortingOrder();

		TextOutline outline = GetComponent<TextOutline>();
		if(outline != null)
		{
			outline.ApplyTextOutline();
		}
		TextShadow shadow = GetComponent<TextShadow>();
		if(shadow != null)
		{
			shadow.ApplyTextShadow();
		}
	}

	/// <summary>
	/// Breaks a line after every lineWidth characters. Existing line breaks start a new count, so
	/// wrapping an already wrapped text changes nothing.
	/// </summary>
	private string WrapText (string str) {
		if(lineWidth <= 0 || string.IsNullOrEmpty(str))
		{
			return str;
		}
		StringBuilder result = new StringBuilder();
		int count = 0;
		bool inTag = false;
		for(int i = 0; i < str.Length; i++)
		{
			char c = str[i];
			if(IsRichText && c == '<')
			{
				inTag = true;
			}
			if(c == '\n')
			{
				count = 0;
			}
			else if(!inTag)
			{
				if(count >= (int)lineWidth)
				{
					result.Append('\n');
					count = 0;
				}
				count++;
			}
			if(inTag && c == '>')
			{
				inTag = false;
			}
			result.Append(c);
		}
		return result.ToString();
	}
}
