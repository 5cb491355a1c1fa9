/*
 * A laser beam spawned by BulletPool.PlaceLaserBullet that lasts one second. It damages enemy
 * weapons it touches, using the damage and transform of the LaserPlatform that fired it.
 */
using UnityEngine;
using System.Collections;

public class Laser : MonoBehaviour
{
	private int AttackId;
	private int BeAttackId;
	private  WeaponDamageCal DamageCal;
	private Transform ParticleBody;
	private Transform LaserPlatformTrans;
	private float Damage=10000; 
	 
	public void SetAttribute(int AttackId,Vector3 Dir,Vector3 Pos,LaserPlatform laserplatform)
	{ 
		this.AttackId=AttackId;
		transform.up=Dir;
		gameObject.collider.enabled=false;
		ParticleBody = gameObject.transform.FindChild("Body");
		ParticleBody.gameObject.SetActive(true);
		gameObject.transform.localScale=new Vector3(0.95f,0.95f,0.95f); 
		StartCoroutine(DelayAppearCollider());
		Damage = laserplatform.Damage;
		LaserPlatformTrans = laserplatform.transform;
	}

	/// <summary>
	/// The code before the yield runs inside StartCoroutine, so the collider and full scale are
	/// applied during SetAttribute. The beam is recycled one second later.
	/// </summary>
	IEnumerator DelayAppearCollider()
	{
		gameObject.collider.enabled=true;
		gameObject.transform.localScale=new Vector3(1f,1f,1f); 
		yield return new WaitForSeconds(1);
		Recycle (gameObject);
	}
	 
	void OnTriggerEnter(Collider other)
	{
		if (!other.CompareTag ("EnemyWeapon"))
			return ;
		Weapon WeaponScript = other.transform.GetComponent<Weapon>();
		BeAttackId=WeaponScript.Id;  
		// Targets for which BulletDetect.Detect returns int.MaxValue take no damage.
		if(BulletDetect.GetInstance().Detect(AttackId,BeAttackId) ==int.MaxValue)
		{ 
			return;
		}
		DamageCal = WeaponScript.DamageCal; 
		DamageCal.Selfid = BeAttackId;
		DamageCal.CalculateHp (Damage,AttackId,LaserPlatformTrans); 
	}

	void Recycle(GameObject Obj)
	{ 
		ParticleBody.gameObject.SetActive (true);
		BulletPool.Instace.Recycle(Obj);
	}
}
