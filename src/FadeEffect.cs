/*
 * Floats its object 20 units up over 0.4 seconds, then hands it back to ExplosionPool.
 */
using UnityEngine;
using Holoville.HOTween;

public class FadeEffect : MonoBehaviour {

	public void Effect()
	{
        HOTween.To(transform, 0.4f, new TweenParms().Prop("position",transform.position + Vector3.up * 20).OnComplete(DelaRecycle));
	}

    private void DelaRecycle()
    {
        ExplosionPool.Instances.Recycle(transform);
    }

}
