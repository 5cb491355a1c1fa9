/*
 * Plays a screen-clearing explosion: on enable it tweens the camera home, then shakes the screen,
 * whitens it and grows a trigger sphere that recycles each enemy weapon it touches. The camera
 * tween's completion runs Explosion, which starts a looping position tween, the collider coroutine
 * and a white fade sequence. The coroutine ends the effect through GameControl and returns the
 * object to ExplosionPool. OnDisable kills the tweens and restores game speed.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

// 全灭效果
public class AllKillExplosion : MonoBehaviour
{
	public tk2dSprite White;            // 白色sprite
	private ParticleSystem particle;

	private SphereCollider ExplosionCollider;     // 爆炸范围
	private Transform tk2dCamera;

	private int ColliderEnlargeSpeed = 320;     

	void OnEnable()
	{
		if (particle == null)
		{
			particle = transform.GetChild(0).GetComponent<ParticleSystem>();
		}
		
		// 开始准备爆炸
		PrepareExplosion();

	}

	void OnDisable()
	{
		HOTween.Kill(transform);
		HOTween.Kill(tk2dCamera);
		if (GameControl.Instance != null)
		{
			GameControl.Instance.ResumeGameSpeed();
		}
	}

    /// <summary>
	/// 准备爆炸效果
	/// </summary>
	public void PrepareExplosion()
	{
		if (tk2dCamera == null)
		{
			tk2dCamera = GameObject.Find("tk2dCamera").transform;
		}

		GameControl.Instance.NormalTimeScale();
		HOTween.To(tk2dCamera, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0,0,-10)).OnComplete(Explosion));

		ExplosionCollider = GetComponent<SphereCollider>();
		ExplosionCollider.radius = 1f;

	}

	private Vector3 pos = Vector3.zero;

	// 爆炸
	void Explosion()
	{
		GameControl.Instance.StartExplosion();

		// Reset here because a previous run raised it to 2000, and pooled objects are reused.
		ColliderEnlargeSpeed = 300;
		// hurt效果
		tk2dCamera.GetComponent<HurtEffect>().Play(4, 4);
		ChangePos();

		// 改变触发器大小
		StartCoroutine(EnlargeCollider());

		// 出现白色,半秒完全消失
		Sequence sequence = new Sequence();
		sequence.Insert(3.5f, HOTween.To(White, 2f, new TweenParms().Prop("color", new Color(1, 1, 1, 1f))));
		sequence.Append(HOTween.To(White, 0.5f, new TweenParms().Prop("color", new Color(1, 1, 1, 0f)))); 
		sequence.Play();
	}

	void ChangePos()
	{
		if (pos == Vector3.zero)
		{
			pos = Vector3.one;
		}
		else
		{
			pos = Vector3.zero;
		}

		// Each completion schedules the next toggle, so the jiggle between zero and one repeats
		// every half second until OnDisable kills the tweens on this transform.
		HOTween.To(transform, 0.5f, new TweenParms().Prop("localPosition", pos).OnComplete(ChangePos));		
	}

	IEnumerator EnlargeCollider()
	{
		// 让白色完全出现
		yield return new WaitForSeconds(2.3f);
		while (ExplosionCollider.radius < 2500)
		{
			// With scaled time, growing from 1 to 800 at 300 per second takes about 2.7 seconds,
			// then 800 to 2500 at 2000 per second takes about 0.85 seconds.
			if (ExplosionCollider.radius > 800)
			{
				ColliderEnlargeSpeed = 2000;
			}

			ExplosionCollider.radius += Time.deltaTime * ColliderEnlargeSpeed;
			yield return new WaitForFixedUpdate();
		}

		GameControl.Instance.EndExplosion();
		yield return new WaitForSeconds(1);
		Recycle();
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("EnemyWeapon"))
		{
			other.GetComponent<Weapon>().Recycle(false);
		}
	}

	void Recycle()
	{
		ExplosionPool.Instances.Recycle(transform);
	}
}
