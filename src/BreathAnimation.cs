/*
 * Pulses the object while it is enabled, looping its scale between 0.7 and full size, and kills
 * the tween on disable.
 */
using UnityEngine;
using Holoville.HOTween;

public class BreathAnimation : MonoBehaviour
{
	private float ShowTime = 1.5f;
	
	void OnEnable () 
	{
		transform.localScale = new Vector3(1, 1, 1);
		Vector3 launch = new Vector3(0.7f, 0.7f, 1);
		HOTween.From(transform, ShowTime, new TweenParms().Prop("localScale", launch).Loops(int.MaxValue, LoopType.Yoyo).Ease(EaseType.Linear));
	}
	
	void OnDisable()
	{
		HOTween.Kill(transform);
	}
}
