using UnityEngine;

/// <summary>
/// Machine-gun shot of base heads. BulletPool spawns it without activating or placing it, so it
/// does that here, then flies as an OrdinaryBullet.
/// </summary>
public class MachineGun : OrdinaryBullet
{
	public override void SetAttribute(int AttackId, GameObject Target, Vector3 Pos, WeaponAttack Attack)
	{
		gameObject.SetActive(true);
		transform.position = Pos;
		transform.up = Attack.transform.up;
		base.SetAttribute(AttackId, Target, Pos, Attack);
	}
}
