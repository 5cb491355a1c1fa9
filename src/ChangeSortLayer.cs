/*
 * Shifts the draw order of every active tk2dSprite, tk2dTextMesh and EasyFontTextMesh under this
 * object, including itself, by AddSortNum, so a whole subtree moves in front of or behind other
 * content together.
 */
using UnityEngine;


[ExecuteInEditMode]
public class ChangeSortLayer : MonoBehaviour {
	
	public int AddSortNum;
	
	public bool ApplyNow = false;
		
	private void ChangeAllSortLayer()
	{
		tk2dSprite[] m_renders = transform.GetComponentsInChildren<tk2dSprite>();
		
		tk2dTextMesh[] m_tk2dTextMesh = transform.GetComponentsInChildren<tk2dTextMesh>();
		
		EasyFontTextMesh[] m_EZ = transform.GetComponentsInChildren<EasyFontTextMesh>();
		
		for(int i = 0; i < m_renders.Length; i++)
		{
			// The offset is added rather than set, so each run shifts the order again.
			m_renders[i].SortingOrder += AddSortNum;
		}
	
		for(int i= 0;i <m_tk2dTextMesh.Length;i++)
		{
			m_tk2dTextMesh[i].SortingOrder += AddSortNum;	
		}
		
		for(int i= 0;i <m_EZ.Length;i++)
		{
			m_EZ[i].OrderInLayer += AddSortNum;	
		}
	}
}
