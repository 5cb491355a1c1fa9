using UnityEngine;

/// <summary>
/// Machine-gun head of a base. BaseScope calls MachieAttack every 0.1 s while its target is in
/// range; the head turns to the target, fires one burst and waits Interval seconds.
/// </summary>
public class WeaponMachieAttack : WeaponAttack
{
	/// <summary>
	/// While true, further calls are ignored until the head has finished turning and fired.
	/// </summary>
	bool IsRotating = false;

	public void MachieAttack(BaseScope scope)
	{
		// Nothing fires while the game is paused.
		if (GameControl.TimeScale == 0)
		{
			return;
		}
		if (IsCanFire && !IsRotating)
		{
			Target = scope.GetCurTarget();
			if (null == Target)
			{
				return;
			}
			TargetPos = Target.transform.position;
			CalculateAngle();
			IsRotating = true;
		}
	}

	void Update()
	{
		if (!IsRotating)
		{
			return;
		}
		if (Mathf.Abs(AccumulativeAngle) < Mathf.Abs(Angle))
		{
			AccumulativeAngle += AngleSpeed * Time.deltaTime;
			if (Angle > 0)
				transform.Rotate(new Vector3(0, 0, 1) * AngleSpeed * Time.deltaTime);
			else
				transform.Rotate(new Vector3(0, 0, -1) * AngleSpeed * Time.deltaTime);
		}
		else
		{
			Vector3 Pos = TargetPos - transform.position;
			Pos.z = 0;
			Pos.Normalize();
			transform.up = Pos;
			IsRotating = false;
			AccumulativeAngle = 0;
			// StopAttack may have dropped the target while the head was turning.
			if (null != Target)
			{
				IsCanFire = false;
				AudioManger.Instance.Play("CarShot");
				BulletPool.Instace.PlaceMachineGun(WeaponId, Target, transform.GetChild(0).position, this);
				StartCoroutine(WaitInterval());
			}
		}
	}
}
