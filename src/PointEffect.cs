/*
 * Animates a waiting message by appending one, two, then three dots to a fixed text, changing once
 * a second while the object is enabled.
 */
using UnityEngine;
using System.Collections;

public class PointEffect : MonoBehaviour {
	
	private string desc = "正在联络萌军总部";
	
	void OnEnable()
	{
		StartCoroutine("ShowPointEffect");
	}
	
	void OnDisable()
	{
		StopCoroutine("ShowPointEffect");
	}
	
	private IEnumerator ShowPointEffect()
	{
		int index = 0;
		while(true)
		{
			string pointStr = string.Empty;
			for(int i =0 ;i <= index; i++)
			{
				pointStr += ".";
			}
			
			index++;
			// index cycles through 0, 1 and 2, giving 1 to 3 dots.
			index %= 3;
			GetComponent<TextMesh>().text = desc + pointStr;
			GetComponent<TextLayer>().ApplyWordEffect();
			
			yield return new WaitForSeconds(1);
		}	
	}
}
