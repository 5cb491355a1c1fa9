using UnityEngine;

/// <summary>
/// Attack of self-exploding enemies: once the scope reports a target in range, the unit blows
/// itself up. Its recycle places the SelfExplosion, which takes Damage from this attack.
/// </summary>
public class WeaponExplosionAttack : WeaponAttack
{
	public override void Attack(WeaponScope weaponscopescript)
	{
		base.Attack(weaponscopescript);
		if (null != Target)
		{
			weaponscopescript.WeaponScript.DamageCal.Recycle();
		}
	}
}
