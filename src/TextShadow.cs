/*
 * Gives a TextMesh a shadow by creating or reusing a child named "TextShadow" from a Resources
 * prefab. The child is placed at ShadowDistance from this object and receives this text's settings
 * in ShadowColor. Runs in edit mode too. Both this object and the prefab need TextMesh and
 * TextLayer components.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TextShadow : MonoBehaviour {
	public bool EnableShadow=true;      //是否显示阴影

	public Color ShadowColor=new Color(208f,127f,0f,1f);      // 阴影颜色

	public Vector3 ShadowDistance=new Vector3(0f,0f,0f);   //阴影距离

	public bool ApplyNow;

	private Object ShadowObj;

	private Transform ShadowTran;

	public void ApplyTextShadow(){
		if (!EnableShadow) {
			return;
		}
		
		if (ShadowObj == null) {
			ShadowObj = Resources.Load("Public/TextShadow");
		}

		TextMesh text = GetComponent<TextMesh> ();
		TextLayer textLayer = GetComponent<TextLayer> ();

		// Reusing an existing child keeps repeated calls from stacking extra shadows.
		ShadowTran = transform.FindChild ("TextShadow");
		if (ShadowTran == null) {
			ShadowTran = ((GameObject)Instantiate (ShadowObj)).transform;
			ShadowTran.parent = transform;
			ShadowTran.name = "TextShadow";
		}

		ShadowTran.localScale = new Vector3 (1, 1, 1);
		// The offset is in world space, so with ShadowDistance (0.05,-0.05,0) the shadow sits that
		// far right and down whatever the parent's scale.
		ShadowTran.position=transform.position+ShadowDistance;

		TextMesh textShadow=ShadowTran.GetComponent<TextMesh>();
		TextLayer textShadowlayer=ShadowTran.GetComponent<TextLayer>();
		textShadow.text = text.text;
		textShadow.offsetZ = text.offsetZ;
		textShadow.characterSize = text.characterSize;
		textShadow.lineSpacing = text.lineSpacing;
		textShadow.anchor = text.anchor;
		textShadow.alignment = text.alignment;
		textShadow.tabSize = text.tabSize;
		textShadow.fontSize = text.fontSize;
		textShadow.fontStyle = text.fontStyle;
		textShadow.richText = text.richText;
		textShadow.font = text.font;
		textShadow.color = ShadowColor;
		// One order below the text, so the shadow draws behind it.
		textShadowlayer.orderInLayer = textLayer.orderInLayer-1;
		textShadowlayer.lineWidth = textLayer.lineWidth;
		textShadowlayer.IsRichText = textLayer.IsRichText;
		textShadowlayer.ApplyNow = true;
	}
}
