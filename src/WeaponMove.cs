/*
 * Extends Move with steering for a weapon in a formation. The weapon moves either toward its
 * formation guide point or along a stored path, and it records which one so MoveAgain can resume
 * it after a chase. MoveToTarget approaches a target until it is within a random distance, then
 * stops and turns in place; the random values are rolled again only when the target changes.
 * Reaching the guide point triggers RotateToFormationDir, which turns toward the formation
 * direction and drives forward in LateUpdate for a time proportional to the turn. The
 * target-steering calls return early while IsMoveByControl is set.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;


public class WeaponMove : Move
{
	public enum MoveType
	{
		ByPoint,
		ByPath
	}
	
	[HideInInspector]
	public WeaponFormation Formation;
	[HideInInspector]
	public Transform FormatGuidPoint;
    [HideInInspector]
	public List<Vector3> Path;
	public MoveType MyMoveType;

	protected int WeaponId;

	/// <summary>
	/// Stop distance from the current target, between 50% and 90% of the scope passed to
	/// MoveToTarget.
	/// </summary>
	private float DistanceRandom;
	/// <summary>
	/// Sideways offset of the approach point from the target, in [-40, 40), measured perpendicular
	/// to the line from the target to the weapon.
	/// </summary>
	private float RanPointDis;
	private Vector3 TargetGuidPoint;
	/// <summary>
	/// Target that the two random values above were rolled for; a different target rolls them
	/// again.
	/// </summary>
	private Transform PreTarget;
	
	/// <summary>
	/// Caches MyTransform, loads the base speed from AttackerData and then applies the skill bonus.
	/// Because the speed is reloaded first, calling this again resets the bonus rather than
	/// stacking it.
	/// </summary>
	public virtual void SetData(int weaponId)
	{
		WeaponId = weaponId;
		if(MyTransform == null)
		{
			MyTransform = GetComponent<Transform>();
		}
		MoveSpeed = AttackerData.Instance.GetMoveSpeed(WeaponId);
		AddSkillAttribute();
		IsStop = false;
	}
	
	protected void AddSkillAttribute()
	{
		if(IDTool.IsSelf(WeaponId) && IDTool.GetWeaponType(WeaponId) == 2)
		{
			// The bonus reads the third skill state; at level 0 the base speed is kept.
			int[] states = PlayerData.Instance.GetSkillState();
			if(IDTool.GetCurLevel(states[2]) == 0)
			{
				return;
			}
			float CarSceneMoveSpdPer = SkillData.Instance.GetAttriValue(states[2]);
			// The value is a percentage: base speed 100 with a value of 20 gives 100 * (1 + 0.2) =
			// 120.
			MoveSpeed = MoveSpeed * (1 + CarSceneMoveSpdPer/100);
		}
	}
	
	public virtual void MoveToFormatGuidPoint()
	{
		MoveToGuidPoint(FormatGuidPoint.position,RotateToFormationDir);
        // Marks the move as player-directed, after which MoveToTarget and MoveToRival ignore
        // targets. Nothing in this method clears the flag.
        IsMoveByControl = true;
		MyMoveType = MoveType.ByPoint;
	}
	
	//Cancel light material from the weapons
	public void CancelLightMaterial()
	{
		for (int i=0;i<Formation.WeaponList.Count;i++)
		{
			Formation.WeaponList[i].GetComponent<Weapon>().HideSelectedEffect();
		}
	}
	
	public virtual void MoveToTarget(Transform TargetTrans,float Scope) {
        if (IsMoveByControl)
        {
            return;
        }
		// Rolls the random values only for a new target, so the approach point stays stable across
		// the repeated calls from WeaponScope's polling loop.
		if(PreTarget == null || PreTarget != TargetTrans)
		{
			PreTarget = TargetTrans;
			// Example: Scope 300 gives a stop distance between 150 and 270.
			DistanceRandom = 0.5f * Scope + 0.4f * Scope * Random.value;
			RanPointDis = Random.value * 80 - 40;
		}
		
		Vector3 dir = MyTransform.position - TargetTrans.position;
		dir.z = 0;
		dir = dir.normalized;
		// A pooled empty transform is borrowed to get the right vector of a frame whose up axis
		// faces the weapon, then returned straight away.
		Transform TempTrans = PoolManager.Pools["WeaponPool"].Spawn("EnptyObject");
		TempTrans.position = TargetTrans.position;
		TempTrans.up = dir;
		TargetGuidPoint = TempTrans.position + TempTrans.right * RanPointDis;
		PoolManager.Pools["WeaponPool"].Despawn(TempTrans);
		
		
		float Distance = Vector3.Distance(MyTransform.position,TargetTrans.position);
		// The distance is measured to the target itself, not to the offset approach point.
		if(Distance > DistanceRandom)
		{
			MoveToGuidPoint(TargetGuidPoint,null);
		}
		else
        {//we just rotate the weapon by ourselves
			StopMove();
			
			Vector3 newdir = TargetTrans.position - transform.position;
			newdir.z = 0;
			newdir=newdir.normalized;
			// The angle is folded into [0, 180], and the weapon turns only when it faces more than
			// 160 degrees away. Example: 190 folds to 170 and turns; 350 folds to 10 and does not.
			float roadAngle = angle_360(transform.up, newdir);
			if(roadAngle>180)
			{
				roadAngle = 360 - roadAngle;
			}
			if(roadAngle > 160)
			{
				RotateTo(TargetTrans.position);
			}
		}
	}
	
	public override void MoveByPath(List<Vector3> Path)
	{
		this.Path= Path;
		// Recording the path and the mode lets MoveAgain replay this path later.
		MyMoveType = MoveType.ByPath;
		base.MoveByPath(Path);
	}
	
	public virtual void MoveAgain()
	{
		if(MyMoveType == MoveType.ByPoint)
		{
			MoveToGuidPoint(FormatGuidPoint.position,RotateToFormationDir);
		}
		else
		{
			MoveByPath(Path);
		}
	}
	
	public virtual void MoveToRival(Transform Target)
	{
        if (IsMoveByControl)
        {
            return;
        }
		// MoveAgain is the arrival callback, so after reaching the rival the weapon returns to its
		// guide point or path.
		MoveToGuidPoint(Target.position,MoveAgain);
	}
	
	public virtual void MovoToAttacker(Transform AttackerTrans)
	{
		// Only weapons with at least one scope ask the formation to lead an attack.
		if(MyWeapon.ScopeList.Count != 0)
		{
			Formation.LeadToAttack (AttackerTrans);
		}
	}
	

	private float angle;
	private float rotateTime;
	public void RotateToFormationDir()
	{
		// Aims at a point 150 units ahead of the weapon along the formation direction.
		Vector3 TargetEuler = 150f  * Formation.FormationDirection;
		TargetEuler = MyTransform.position + TargetEuler;
		angle = RotateTo(TargetEuler);
		// Turn time is the angle divided by 90; a 45-degree turn drives forward for 0.5 s.
		rotateTime = Mathf.Abs(angle) / 90;
		StopMoveForward();
		StartMoveTowardFormation();
		// A stop that is already pending is not rescheduled, so repeated calls keep the first
		// deadline.
		if(!IsInvoking("StopMoveTowardFormation"))
			Invoke("StopMoveTowardFormation",rotateTime);
	}
	
	private void StartMoveTowardFormation () {
		IsRotateToFormationDir = true;
		if (MyWeapon != null && null != MyWeapon.Shape)
		{
			MyWeapon.Shape.PlayAnim();
			
		}
	}

	private void StopMoveTowardFormation()
	{
		IsRotateToFormationDir = false;
		if (MyWeapon != null && null != MyWeapon.Shape)
		{
			MyWeapon.Shape.StopAnim();
		}
	}

	private bool IsRotateToFormationDir = false;
	void LateUpdate () {
		
		// Drives forward along local up only while the formation turn is active and the base mover
		// is not already moving forward.
		if(IsRotateToFormationDir && !IsMoveForward)
		{
			MyTransform.Translate(Vector3.up * MoveSpeed * Time.deltaTime);
		}
	}
	
	public void LookToFormationDir()
	{
		// Snaps to the direction instantly, unlike the timed turn in RotateToFormationDir.
		transform.up = Formation.FormationDirection;
	}

}
