/*
 * Animates one pooled gold or jewel pickup. It pops in from zero scale, waits, flies to the world
 * origin, and about 3.6 seconds of scaled time after PlayAnimation it deactivates and despawns
 * itself into "WeaponPool".
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
public class GoldJewel : MonoBehaviour {


 /// <summary>
 /// 播放金币或珠宝动画
 /// </summary>
  public void PlayAnimation()
    {
        this.gameObject.SetActive(true);

        // The coroutine is started by name, so this string must match the method name exactly.
        StartCoroutine("IEPlayAnimaiton");
    }

    IEnumerator IEPlayAnimaiton()
    {
        this.transform.localScale = Vector3.zero;
        HOTween.To(this.transform, 0.6f, new TweenParms().Prop("localScale", new Vector3(1,1,1)));

        yield return new WaitForSeconds(2f);

        HOTween.To(this.transform, 0.6f, new TweenParms().Prop("position", Vector3.zero));

        yield return new WaitForSeconds(0.8f);
        HOTween.To(this.transform, 0.6f, new TweenParms().Prop("localScale", new Vector3(1, 1, 1)));

        yield return new WaitForSeconds(0.8f);


        this.gameObject.SetActive(false);
        PathologicalGames.PoolManager.Pools["WeaponPool"].Despawn(this.transform);
    }
}
