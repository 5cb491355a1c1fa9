using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Missile launcher head. CheckMissile parks a missile on it every 2 s; when the scope has a target,
/// every parked missile is fired at it, then the launcher waits Interval seconds.
/// </summary>
public class WeaponMissieAttack : WeaponAttack
{
	/// <summary>
	/// 挂载的导弹
	/// </summary>
	[HideInInspector]
	public List<Transform> MisiieList = new List<Transform>();

	public override void Attack(WeaponScope weaponscopescript)
	{
		if (IsCanFire)
		{
			base.Attack(weaponscopescript);
			if (null == Target)
			{
				return;
			}
			IsCanFire = false;
			StartCoroutine(WaitInterval());
			AudioManger.Instance.Play("PlaneShot");
			BulletPool.Instace.MissieFire(Target, this);
		}
	}
}
