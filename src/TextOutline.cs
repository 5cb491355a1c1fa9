/*
 * Fakes an outline on this object's TextMesh by keeping four copies of it as children, each
 * shifted OutlineWide down, up, left or right and drawn in OutlineColor. ApplyTextOutline loads
 * the copy prefab from Resources on first use, then for each copy finds or creates the child,
 * copies the parent's text settings onto it, and sets its TextLayer order one below the parent's
 * so it draws behind.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TextOutline : MonoBehaviour {

	private const int OutlineNum = 4;

	public bool ApplyNow=false;
	public bool EnableOutline = true;
	public Color OutlineColor = new Color(208, 127, 0, 1);
	public float OutlineWide = 2f;

	private Object OutlineObj=null;
	private Transform OutlineTran;

	public void ApplyTextOutline () {
		if(!EnableOutline)
		{
			return;
		}
		if(OutlineObj==null)
		{
			OutlineObj=Resources.Load("Public/TextOutline");
		}
		Vector3[] Offset=new Vector3[]{
			new Vector3(0,-OutlineWide,0),
			new Vector3(0,OutlineWide,0),
			new Vector3(-OutlineWide,0,0),
			new Vector3(OutlineWide,0,0)
		};

		//parent text
		TextMesh PTextMesh=GetComponent<TextMesh>();
		TextLayer PTextLayer=GetComponent<TextLayer>();
		for (int i = 0; i < OutlineNum; i++) {
			// Looking children up by name lets repeated calls reuse the existing copies instead of
			// stacking new ones.
			OutlineTran=transform.FindChild("TextOutline"+i);
			if(OutlineTran==null)
			{
				OutlineTran=((GameObject)Instantiate(OutlineObj)).transform;
				OutlineTran.parent=transform;
				OutlineTran.name="TextOutline"+i;
			}
			OutlineTran.localScale=new Vector3(1,1,1);
			// The offset is added in world space, so a width of 2 puts TextOutline0 two units
			// below the parent.
			OutlineTran.position=this.transform.position + Offset[i];

			//set the same value as the parent's component
			TextMesh STextMesh=OutlineTran.GetComponent<TextMesh>();
			TextLayer STextLayer=OutlineTran.GetComponent<TextLayer>();
			STextMesh.text=PTextMesh.text;
			STextMesh.offsetZ=PTextMesh.offsetZ;
			STextMesh.characterSize = PTextMesh.characterSize;
			STextMesh.lineSpacing = PTextMesh.lineSpacing;
			STextMesh.anchor = PTextMesh.anchor;
			STextMesh.alignment = PTextMesh.alignment;
			STextMesh.tabSize = PTextMesh.tabSize;
			STextMesh.fontSize = PTextMesh.fontSize;
			STextMesh.fontStyle = PTextMesh.fontStyle;
			STextMesh.richText = PTextMesh.richText;
			STextMesh.font = PTextMesh.font;
			STextMesh.color=OutlineColor;

			//make sure the outline's layer is below
			STextLayer.orderInLayer=PTextLayer.orderInLayer-1;
			STextLayer.ApplyNow=true;
		}
	}
}
