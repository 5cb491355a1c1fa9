/*
 * Each Click toggles the tk2dCamera zoom between 1 and 0.6 with a half-second tween. The camera is
 * found by name at Start.
 */
using UnityEngine;
using Holoville.HOTween;

public class Zoom : MonoBehaviour {
	private tk2dCamera MyCamera;
		
	// Use this for initialization
	void Start () {
		MyCamera = GameObject.Find ("tk2dCamera").GetComponent<tk2dCamera>();
	}
	
	void Click()
	{
		// This is an exact comparison, so any other value, including one caught mid-tween, zooms
		// back to 1.
		if (MyCamera.ZoomFactor == 1) {
			HOTween.To(MyCamera, 0.5f, new TweenParms().Prop("ZoomFactor", 0.6f).Ease(EaseType.EaseInBack));
		} else {
			HOTween.To(MyCamera, 0.5f, new TweenParms().Prop("ZoomFactor", 1f).Ease(EaseType.EaseInBack));
		}
	}
}
