using UnityEngine;

/// <summary>
/// A missile parked on a launcher (SetAttribute, with no attack yet) until Fire sends it homing in
/// on the target with the launcher's damage.
/// </summary>
public class MissileBullet : OrdinaryBullet
{
	private bool IsFly;

	/// <summary>
	/// BulletPool parks the missile with a null attack, so base.SetAttribute, which reads the
	/// attack's damage, is not called.
	/// </summary>
	public override void SetAttribute(int AttackId, GameObject Target, Vector3 Pos, WeaponAttack Attack)
	{
		this.AttackId = AttackId;
		this.Target = Target;
		this.Attack = Attack;
		IsDead = false;
		IsFly = false;
	}

	public void Fire(GameObject target, WeaponMissieAttack attack)
	{
		Target = target;
		Attack = attack;
		Damage = attack.Damage;
		Speed = 300;
		LiveTime = 3;
		IsFly = true;
		StartCoroutine(CheckBullet());
	}

	protected override void Update()
	{
		if (IsDead || !IsFly)
		{
			return;
		}
		// Turns straight onto a target that is still there, else flies on.
		if (Target != null && Target.activeInHierarchy)
		{
			Vector3 dir = Target.transform.position - transform.position;
			dir.z = 0;
			transform.up = dir.normalized;
		}
		base.Update();
	}

	protected override void OnTriggerEnter(Collider other)
	{
		if (!IsFly)
		{
			return;
		}
		base.OnTriggerEnter(other);
	}
}
