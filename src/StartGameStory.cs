/*
 * Helpers for the opening story: they blink the Warning object every 0.2 s until stopped, fade in
 * and slide the time-and-place sprite over one second, and hand control back to
 * LoadingPage.DestoryStory on continue.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class StartGameStory : MonoBehaviour {
	public GameObject Warning;
	public tk2dSprite TimeAndPlace;
	
	void UpdateWarning()
	{
		// Started by name so that StopWarning can stop it with the same string.
		StartCoroutine("UpdateWarningActive");
	}
	
	void StopWarning()
	{
		StopCoroutine("UpdateWarningActive");
	}
	
	private IEnumerator UpdateWarningActive()
	{
		while(true)
		{
			if(Warning.activeSelf)
			{
				Warning.SetActive(false);
			}
			else
			{
				Warning.SetActive(true);
			}
			yield return new WaitForSeconds(0.2f);
		}
	}
	
	void ShowPlace()
	{
		HOTween.To(TimeAndPlace, 1f, 
			new TweenParms().
			Prop("color", new Color(1f,1f,1f,1f)));
		HOTween.To(TimeAndPlace.transform, 1f, 
			new TweenParms().
			Prop("localPosition", new Vector3(70,94f)));
	}
	
	void ContinueOnClick()
	{
		LoadingPage loadingPage = FindObjectOfType<LoadingPage>();
		loadingPage.DestoryStory();
	}
}
