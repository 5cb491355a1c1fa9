/*
 * Loops the object's local position from FromPos to ToPos every UseTime seconds, snapping back at
 * each end; enabling starts the loop and disabling kills it.
 */
using UnityEngine;
using Holoville.HOTween;

public class RoundAnimation : MonoBehaviour {

    public Vector3 FromPos = Vector3.zero;
    public Vector3 ToPos = Vector3.zero;

    public float UseTime = 1f;
	void OnEnable () {
        KeepAnimation();

	}

    void KeepAnimation()
    {
        this.transform.localPosition = FromPos;

        HOTween.To(this.transform, UseTime, new TweenParms().Prop("localPosition",ToPos).OnComplete(KeepAnimation));

    }
    void OnDisable()
    {
        HOTween.Kill(this.transform);

    }
	
}
