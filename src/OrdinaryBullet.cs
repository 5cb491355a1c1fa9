using UnityEngine;
using System.Collections;

/// <summary>
/// Flies straight along its up axis, as aimed by the weapon that fired it, and is recycled after
/// its lifetime or on its first valid hit. Enemy shots hit own units, bases, supplies and mines;
/// own shots hit enemies.
/// </summary>
public class OrdinaryBullet : BaseBullet
{
	protected float Speed = 500;
	protected float LiveTime = 1;

	public override void SetAttribute(int AttackId, GameObject Target, Vector3 Pos, WeaponAttack Attack)
	{
		base.SetAttribute(AttackId, Target, Pos, Attack);
		StartCoroutine(CheckBullet());
	}

	protected IEnumerator CheckBullet()
	{
		yield return new WaitForSeconds(LiveTime);
		// A bullet that already hit has IsDead set, so it is not recycled a second time here.
		if (!IsDead)
		{
			IsDead = true;
			Recycle(gameObject);
		}
	}

	protected virtual void Update()
	{
		if (IsDead)
		{
			return;
		}
		transform.Translate(Vector3.up * Speed * Time.deltaTime);
	}

	protected virtual void OnTriggerEnter(Collider other)
	{
		if (IsDead)
		{
			return;
		}
		if (IDTool.IsEnemy(AttackId))
		{
			if (other.CompareTag("Base"))
			{
				IBase BeAttackBase = other.transform.GetComponent<IBase>();
				BeAttackId = BeAttackBase.BaseId;
				DamageCal = BeAttackBase.DamageCal;
			}
			else if (other.CompareTag("SelfWeapon"))
			{
				Weapon weapon = other.transform.GetComponent<Weapon>();
				BeAttackId = weapon.Id;
				DamageCal = weapon.DamageCal;
			}
			else if (other.CompareTag("Supply"))
			{
				Supply supply = other.transform.GetComponent<Supply>();
				BeAttackId = supply.Id;
				DamageCal = supply.DamageCal;
			}
			else if (other.CompareTag("Mine"))
			{
				Mine mine = other.transform.GetComponent<Mine>();
				BeAttackId = mine.Id;
				DamageCal = mine.DamageCal;
			}
			else
			{
				return;
			}
		}
		else
		{
			if (!other.CompareTag("EnemyWeapon"))
			{
				return;
			}
			Weapon weapon = other.transform.GetComponent<Weapon>();
			BeAttackId = weapon.Id;
			DamageCal = weapon.DamageCal;
		}
		// A Detect result of int.MaxValue means this pair is ignored and the bullet flies on.
		if (BulletDetect.GetInstance().Detect(AttackId, BeAttackId) == int.MaxValue)
		{
			return;
		}
		DamageCal.Selfid = BeAttackId;
		IsDead = true;
		DamageCal.CalculateHp(Damage, AttackId, Attack.transform);
		if (gameObject.activeSelf)
			Recycle(gameObject);
	}
}
