/*
 * Flies a cannon shell in a straight line to a fixed point using a HOTween position tween, then
 * explodes it. SetAttribute starts the flight, and the tween's completion calls Explosion, which
 * places a damaging blast and recycles the shell. If the shell first touches a shielded enemy
 * weapon, it kills the tween and places a blast that deals no damage instead.
 */
using UnityEngine;
using Holoville.HOTween;

public class Cannon : MonoBehaviour
{
	private Vector3 TargetPos;
	private float FlyTime;  
	private float Speed = 800;
	private float Distance;
	private GameObject BulletBodyObj;
	private int AttackId;
	private int BeAttackId;
	private CannonAttack CannonAttackScript;

	public void SetAttribute(int attackId,Vector3 targetPos , Vector3 pos ,CannonAttack attack)
	{ 
	    CannonAttackScript = attack;
		AttackId=attackId; 
		TargetPos=targetPos;
		// Flight time is distance divided by a fixed 1000 units per second, so a target 500 units
		// away takes 0.5 s. The distance is measured from the current position, which
		// PlaceCanonBullet sets before calling.
		Distance = Vector3.Distance (TargetPos,transform.position);
		Speed = 1000f;
		FlyTime = Distance / Speed;
		BulletBodyObj=gameObject.transform.FindChild("Body").gameObject;
		Vector3 Temp=TargetPos-pos;
		Temp.Normalize();
		transform.up=Temp;
		
		BulletBodyObj.SetActive(true);
		LetMeFly();
	}

	void LetMeFly()
	{ 
		HOTween.To(transform,FlyTime,new TweenParms().Prop("position",TargetPos).Ease(EaseType.Linear).OnComplete(Explosion));
	}

	void Explosion()
	{
		AudioManger.Instance.Stop ("Cannon");
		AudioManger.Instance.Play ("CannonExp");
		ExplosionPool.Instances.PlaceCanonExplosion (transform.position,"CannonExplosion",AttackId,true);
		Recycle (gameObject);
	}

	void Update()
	{
	}
	 
	void OnTriggerEnter(Collider other)
	{ 
		if (!other.CompareTag ("EnemyWeapon"))
			return ;
		Weapon WeaponScript = other.transform.GetComponent<Weapon>();
		BeAttackId=WeaponScript.Id; 
		if(WeaponScript.HaveShield)
		{
			HOTween.Kill(transform); 
			AudioManger.Instance.Stop ("Cannon");
			AudioManger.Instance.Play ("CannonExp");
			ExplosionPool.Instances.PlaceCanonExplosion (transform.position,"CannonExplosion",AttackId,false);
			Recycle (gameObject);
		}
	}
	/// <summary>
	/// 回收炮弹实例
	/// </summary>
	/// <param name="Obj">Object.</param>
	public void Recycle(GameObject Obj)
	{	 
		// Only active shells are returned to the pool, so a second recycle request for a shell
		// already despawned does nothing.
		if(Obj.activeInHierarchy)
			BulletPool.Instace.Recycle(Obj);
	}
}
