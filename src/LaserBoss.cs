/*
 * An enemy boss laser. SetAttribute plays its particle body, turns it along the firing weapon's up
 * axis, and schedules recycling after 1.5 seconds. While alive, it damages own-side weapons,
 * bases, supplies and mines it touches, reading each one's id and DamageCal from that object's own
 * component.
 */
using System.Collections;
using UnityEngine; 

public class LaserBoss : BaseBullet
{
	private GameObject ParticleObj;
	
	public override void SetAttribute(int AttackId, GameObject Target , Vector3 Pos , WeaponAttack Attack)
	{
		base.SetAttribute(AttackId,Target,Pos,Attack);
		ParticleObj = gameObject.transform.FindChild("Body").gameObject;
		ParticleObj.SetActive(true);
		ParticleObj.GetComponent<ParticleSystem>().Play ();
		transform.up=Attack.transform.up;
		StartCoroutine (Recyle());
	}
	
	void OnTriggerEnter(Collider other)
	{
		// Any other tag is ignored, so the final else branch is reached only for Mine.
		if (!other.CompareTag("SelfWeapon")&&!other.CompareTag ("Base")&&
		    !other.CompareTag ("Supply")&&!other.CompareTag ("Mine") )
			return ;
		if( other.CompareTag ("Base"))
		{
			IBase baseScript  = other.transform.GetComponent<IBase>();
			BeAttackId = baseScript.BaseId;
			DamageCal = baseScript.DamageCal;
		}
		else if(other.CompareTag("SelfWeapon"))
		{
			Weapon WeaponScript = other.transform.GetComponent<Weapon>();
			BeAttackId=WeaponScript.Id;
			DamageCal = WeaponScript.DamageCal;
		}
		else if(other.CompareTag("Supply"))
		{
			Supply supply = other.transform.GetComponent<Supply>();
			BeAttackId = supply.Id;
			DamageCal = supply.DamageCal;
		}
		else 
		{
			Mine mine = other.transform.GetComponent<Mine>();
			BeAttackId = mine.Id;
			DamageCal = mine.DamageCal;
		}
		
		// 反弹处理
		if(BulletDetect.GetInstance().Detect(AttackId,BeAttackId) ==int.MaxValue)
		{ 
			return;
		}
		
		DamageCal.Selfid=this.BeAttackId;  
		// IsDead, Damage, AttackId and Attack are BaseBullet fields filled by base.SetAttribute.
		// The firing weapon's transform is passed as the source of the damage.
		IsDead=true;  
		DamageCal.CalculateHp(Damage,AttackId,Attack.transform);
	}

	IEnumerator Recyle()
	{
		yield return new WaitForSeconds(1.5f);
		ParticleObj.SetActive(true);
		Recycle(gameObject);
	}

	public override void Recycle(GameObject Obj)
	{
		base.Recycle (Obj);
	}
}
