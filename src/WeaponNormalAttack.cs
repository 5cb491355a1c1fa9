/*
 * Fires by first turning the weapon toward its target over several frames and then shooting.
 * Attack starts the turn when firing is allowed. Update adds AngleSpeed per second until the
 * accumulated angle reaches Angle, then snaps the weapon to face TargetPos and fires. Firing
 * spawns a bullet and a muzzle effect chosen by weapon type, kicks the weapon back along its
 * facing with a tween, and starts the WaitInterval cooldown.
 */
using UnityEngine;
using Holoville.HOTween;
using System;

public class WeaponNormalAttack:WeaponAttack {
	
    bool IsRotating=false;

	public override void Attack(WeaponScope weaponscopescript)
	{
		// No attack while GameControl's time scale is zero.
		if(GameControl.TimeScale == 0)
		{
			return;
		}
		// IsRotating blocks re-entry, so calls from the scope's polling loop during a turn are
		// ignored.
		if(IsCanFire && !IsRotating) {
			base.Attack(weaponscopescript);
			CalculateAngle();
	        IsRotating = true;
		}
    }
		
	void Update () {

		if(IsRotating)
		{
            if (Mathf.Abs(AccumulativeAngle) < Mathf.Abs(Angle))
            {
				AccumulativeAngle+=AngleSpeed * Time.deltaTime ;
				if(this.Angle > 0)
					transform.Rotate(new Vector3(0,0,1) * AngleSpeed * Time.deltaTime );
				else
					transform.Rotate(new Vector3(0,0,-1) * AngleSpeed * Time.deltaTime );
            }
	        else
	        {
	            // The final snap removes any overshoot from the per-frame steps. IsCanFire is then
	            // cleared before the cooldown coroutine starts.
	            Vector3 Pos = this.TargetPos - transform.position;
				Pos.z=0;
				Pos.Normalize();
				transform.up=Pos;
	            IsRotating = false;
	            AccumulativeAngle = 0;
                IsCanFire = false;
                MoveEffect();
                StartCoroutine(WaitInterval());
            }
        }
	}
	
	void MoveEffect()//that's the movement of the bullet
	{
		if(IDTool.GetWeaponType(WeaponId) == TypeDefine.WEAPON_TYPE_CAR)
		{	
			if(null != Target)
			{
				// Bullets and muzzle flashes start from the first child transform.
				BulletPool.Instace.PlaceOrdinaryBullet(WeaponId,Target,transform.GetChild(0).position,this);
				if(IDTool.IsEnemy(WeaponId))
				{
					AudioManger.Instance.Play("EnemyCarShot");
					ExplosionPool.Instances.PlaceGunEyeEffect(transform.GetChild(0).position,transform.GetChild(0).up,"EnemyCarQiangYan");
				}
				else
				{
					AudioManger.Instance.Play("CarShot");
					ExplosionPool.Instances.PlaceGunEyeEffect(transform.GetChild(0).position,transform.GetChild(0).up,"SelfCarQiangYan");
				}
			}
		}
		else if(IDTool.GetWeaponType(WeaponId) == TypeDefine.WEAPON_TYPE_TANK)
		{
			if(null != Target)
			{
				AudioManger.Instance.Play("EnemyTankShot");
			    BulletPool.Instace.PlaceSniperGun(WeaponId,Target,transform.GetChild(0).position,this);
			}
		}
		else
		{
			if(null != Target)
			{
			AudioManger.Instance.Play("EnemyTankShot");
				// This flash is placed 5 units behind the first child, along its up axis.
				ExplosionPool.Instances.PlaceGunEyeEffect(transform.GetChild(0).position-transform.GetChild(0).up*5 ,transform.GetChild(0).up,"CannonQianYan");
			BulletPool.Instace.PlacePlaneBossBullet(WeaponId,Target,transform.GetChild(0).position,this);
			}
		}
		
		// Recoil: the facing is converted into the parent's local space and the weapon is pushed 3
		// units back from OrigPos. It moves out over 0.1 s, then ResetPosition returns it over 0.4
		// s.
		Vector3 movepos = transform.parent.transform.InverseTransformDirection(transform.up);
		Vector3 StraightPos =  OrigPos - movepos * 3;
		HOTween.To(transform, 0.1f, new TweenParms().Prop("localPosition", StraightPos).Ease(EaseType.EaseOutExpo).OnComplete(ResetPosition));
	}
	
	void ResetPosition()
	{
		HOTween.To(transform, 0.4f, new TweenParms().Prop("localPosition", OrigPos).Ease(EaseType.EaseOutBack));
	}
}
