/*
 * Loops the object through PosList. Enabling snaps it to the first point, and each tween's
 * completion starts the next one.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class PathAnimation : MonoBehaviour
{
	public List<Vector3> PosList = new List<Vector3>();
	public float UseTime = 1f;
	int count = 0;

	void OnEnable()
	{
		if(PosList.Count == 0)
		{
			return;
		}
		
		transform.localPosition = PosList[0];
		
		KeepAnimation();
	}
	
	private void KeepAnimation()
	{
		// With three points the targets run 1, 2, 0, 1. Count is not reset on enable, so a
		// re-enabled loop resumes from its last index.
		count++;
		if(count >= PosList.Count)
		{
			count = 0;
		}
		HOTween.To(transform, UseTime, new TweenParms().
			Prop("localPosition", PosList[count]).OnComplete(KeepAnimation));
	}
	
	void OnDisable()
	{
		HOTween.Kill(transform);
	}
}
