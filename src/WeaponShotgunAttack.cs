/*
 * Fires whenever IsCanAttack(90) passes, and starts the cooldown before spawning. An id whose
 * thousands digit is 5 (25123 / 1000 = 25, 25 % 10 = 5) uses PlaceShotgun from the weapon's
 * position; other ids use PlaceLaserBoss from its first child.
 */
using UnityEngine;
using Holoville.HOTween;

public class WeaponShotgunAttack:WeaponAttack {
	
	public override void Attack(WeaponScope weaponscopescript)
	{		
		if(GameControl.TimeScale == 0)
		{
			return;
		}
		base.Attack(weaponscopescript);
		if(IsCanAttack(90))
		{
			IsCanFire = false;
			StartCoroutine(WaitInterval());
			if(WeaponId / 1000 % 10 == 5)
			{
				BulletPool.Instace.PlaceShotgun(WeaponId,Target,transform.position,this);
			}
			else
			{
				BulletPool.Instace.PlaceLaserBoss(WeaponId,Target,transform.GetChild(0).position,this);
			}
		}
	}
}
