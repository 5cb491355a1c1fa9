/*
 * Applies a cannon blast's damage, with falloff over the base's attack range, to an enemy weapon
 * it touches. When damage is enabled, the collider switches off after the first such contact.
 */
using UnityEngine;

public class CannonExplosionDamage : MonoBehaviour {

	WeaponDamageCal DamageCal;
	float DamageRadius;
	float Damage;
	int Id;//底座的武器id
	bool IsDamage;

	public void SetAttribute(int id, bool isdamage)
	{
		Id = id;
		DamageRadius = BaseData.Instance.GetAttackRange (Id);
		Damage = BaseData.Instance.GetAttack (id);
		transform.collider.enabled = true;
		IsDamage = isdamage;
	}

	void OnTriggerEnter(Collider other)
	{ 
		if (!other.CompareTag ("EnemyWeapon"))
			return ;
		if(!IsDamage)
			return;
		Weapon WeaponScript = other.transform.GetComponent<Weapon>();
		if(!WeaponScript.HaveShield)
		{
			DamageCal = WeaponScript.DamageCal;
			DamageCal.Selfid = WeaponScript.Id; 

		    float Distance = Vector3.Distance(transform.position,other.transform.position); 
		    // Inside the radius, damage is 60% plus up to 40% more nearer the centre. For example,
		    // radius 100, distance 50 and attack 200 give 0.4*200*0.5 + 120 = 160. At or beyond
		    // the radius, damage is 60%.
		    if(DamageRadius - Distance <= 0)
			     Damage  = 0.6f*Damage;
	   		else
	  		   Damage  = (DamageRadius -Distance)/DamageRadius*Damage*0.4f+0.6f*Damage;
			DamageCal.CalculateHp (Damage,Id,transform); 
		} 
		transform.collider.enabled = false;  
	}
}
