using UnityEngine;

/// <summary>
/// Flame shot: slower and shorter-lived than an OrdinaryBullet.
/// </summary>
public class SPitfire : OrdinaryBullet
{
	public override void SetAttribute(int AttackId, GameObject Target, Vector3 Pos, WeaponAttack Attack)
	{
		Speed = 250;
		LiveTime = 0.6f;
		base.SetAttribute(AttackId, Target, Pos, Attack);
	}
}
