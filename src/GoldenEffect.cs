/*
 * Shows the given text, then floats the object 50 units up over one second, slowing with a quintic
 * ease-out. When the tween completes, the object goes back to ExplosionPool.
 */
using UnityEngine;
using Holoville.HOTween;

public class GoldenEffect : MonoBehaviour {
    public tk2dSprite GoldeSprite;
    public tk2dTextMesh Text;

    public void PositionEffect(string text)
    {
        Text.text = text;
        HOTween.To(transform, 1,new TweenParms().Prop("position",transform.position + Vector3.up * 50).Ease(EaseType.EaseOutQuint).OnComplete(Recycle));
    }

    private void Recycle()
    {
        ExplosionPool.Instances.Recycle(transform);
    }
}
