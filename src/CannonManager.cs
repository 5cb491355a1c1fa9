using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Singleton registry of player cannons, routing taps to the first cannon that can fire.
/// </summary>
public class CannonManager
{ 
	private CannonManager () {}

	public static CannonManager Instacne {
		get{ 
			if(CannonManagerInstance == null)
			{
				CannonManagerInstance = new CannonManager(); 
			}
			return CannonManagerInstance;
		}
	}

	private static CannonManager CannonManagerInstance=null;
	private List<CannonAttack> CannonAttackList=new List<CannonAttack>();
	private CannonAttack CurCannonAttack;
	public bool IsAutomaticle=true;
	public float StateSwtichTime=3;

	/// <summary>
	/// 添加 
	/// </summary>
	/// <param name="CannonAttackScript">Cannon attack script.</param>
	public void AddCannonAttack(CannonAttack CannonAttackScript)
	{ 
		CannonAttackList.Add (CannonAttackScript);
	}

	/// <summary>
	/// 移除 
	/// </summary>
	/// <param name="CannonAttackScript">Cannon attack script.</param>
	public void RemoveCannonAttack(CannonAttack CannonAttackScript)
	{ 
		if (CannonAttackList.Contains (CannonAttackScript)) {
				CannonAttackList.Remove (CannonAttackScript);	
		}
	}

	public void Clear()
	{
		CannonAttackList.Clear ();
	}

	/// <summary>
	/// Determines whether this instance is exist cannon attack.
	/// </summary>
	/// <returns><c>true</c> if this instance is exist cannon attack; otherwise, <c>false</c>.</returns>
	public bool IsExistCannonAttack()
	{
		if (CannonAttackList.Count > 0)
			return true;
		return false;
	}

	/// <summary> 
	/// 是否能进攻
	/// </summary>
	/// <returns><c>true</c>, if can fire was ised, <c>false</c> otherwise.</returns>
	public bool IsCanFire(Vector3 ScrenSpacePos)
	{   
		for(int i=0;i<CannonAttackList.Count;i++)
		{
			if(!CannonAttackList[i].BCooldown)
			{
				 // Ignores taps within 120 units of the cannon's own position, trying the next
				 // cannon instead.
				 if(Vector3.Distance(CannonAttackList[i].transform.position,ScrenSpacePos)>120)
				 {
				   CurCannonAttack=CannonAttackList[i];
				   return true;
				 }
			}
		}
		return false;
	}

	/// <summary>
	/// 开火
	/// </summary>
	/// <param name="ScrenSpacePos">Scren space position.</param>
	public void Fire(Vector3 ScrenSpacePos)
	{
		// Relies on a preceding successful IsCanFire; otherwise CurCannonAttack may be null or
		// stale.
		CurCannonAttack.Fire (ScrenSpacePos); 
	}

	/// <summary>
	/// Switch specificed Attack State . 
	/// </summary>
	/// <param name="Attack">Attack.</param>
	private void SwitchState(CannonAttack Attack)
	{
		// Each toggle also clears the cooldown, so switching modes makes the cannon ready to fire
		// at once.
		if (Attack.CurState == CannonAttack.CannonState.Automatic) {
			Attack.CurState = CannonAttack.CannonState.Manual;
			Attack.ResetCooldown();
		}
		else if (Attack.CurState == CannonAttack.CannonState.Manual) {
			Attack.CurState = CannonAttack.CannonState.Automatic;
			Attack.ResetCooldown();
			Debug.Log(Attack.BCooldown);
		} 
	}
	
	/// <summary>
	/// Switch the all cannon attack state
	/// </summary>
	public void SwtichCannonState()
	{
		for (int i = 0; i < CannonAttackList.Count; i++) {
			SwitchState (CannonAttackList[i]);
		}
	}
}
