/*
 * Target tracking for one weapon. SetData sizes the sphere collider to the attack range and resets
 * state, then DealTank runs as a coroutine that checks every Interval seconds. On each check, a
 * target that is missing, inactive, collider-disabled or beyond Range is removed from TargetList
 * and SetTargetInList is asked for another; that method is empty in this class. A target in range
 * is attacked and chased through the weapon's Move. Recycle clears the list and the target and
 * stops the loop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WeaponScope : MonoBehaviour {
	
	public GameObject Target;
	protected int WeaponId;
	protected int BeWeaponId;
	public WeaponAttack Attack;
    public Weapon WeaponScript;
    public bool IsLog = false;
    public float Interval = 0.1f;//search interval,default value is 0.1f;
    public float Range;
	/// <summary>
	/// Set to int.MaxValue by SetData and Recycle; nothing in this class changes it otherwise.
	/// </summary>
	protected int TargetLevel = int.MaxValue;
	
	public List<GameObject> TargetList = new List<GameObject>();

	public void SetData(int weaponId)
	{
		this.WeaponId = weaponId;
		SphereCollider attackcollscript = GetComponent<SphereCollider>();
		attackcollscript.radius = AttackerData.Instance.GetAttackRange(this.WeaponId);
        // Range is the collider radius plus 120; an attack range of 200 gives 320, so a target
        // keeps being attacked somewhat past the trigger sphere.
        Range = attackcollscript.radius + 120;
        Target = null;
		TargetLevel = int.MaxValue; 
		TargetList.Clear();
        if (IsLog)
        {
            LogCat.Log("SetData ID " + weaponId);
        }
	}

	public GameObject GetCurTarget()
	{
		return this.Target;
	}
	
	/// <summary>
	/// Pick out the enemy from list and attack;
	/// </summary>
	public IEnumerator DealTank()
	{
        while (true)
        {
            // The loop ends when the weapon dies or this object is deactivated. StopAllCoroutines
            // also stops every other coroutine on this component.
            if (WeaponScript.IsDead || !gameObject.activeSelf)
            {
                if (IsLog)
                {
                    LogCat.Log("Dead");
                }
                StopAllCoroutines();
                yield break;
            }
            if (null == Target || !Target.activeInHierarchy || !Target.collider.enabled)
            {
                //we have to remove our target first;
                if (IsLog)
                {
                    LogCat.Log("no enemy");
                }
                if (TargetList.Contains(Target))
                {
                    TargetList.Remove(Target);
                }

                if (null == Attack)
                {
                    // If not assigned in the Inspector, WeaponAttack is looked up on this same
                    // object.
                    Attack = transform.GetComponent<WeaponAttack>();
                }
                // The attack is stopped before a new target is chosen.
                Attack.StopAttack();
                SetTargetInList();
			}
			else
			{
				if (null == Attack)
				{
					Attack = transform.GetComponent<WeaponAttack>();
				}
                Vector3 TargetPos = Target.transform.position;
                float Distance = Vector3.Distance(this.transform.position, TargetPos);
                if (Distance < Range)
                {
                    if (IsLog)
                    {
                        LogCat.Log("Attack MoveTo");
                    }
                    // Called on every check while the target is in range; the WeaponAttack
                    // subclass decides whether it actually fires.
                    Attack.Attack(this);
                    if (null != this.WeaponScript.Move)
                    {
                        // Range is passed as the scope, so the weapon stops between 50% and 90% of
                        // Range from the target.
                        WeaponScript.Move.MoveToTarget(Target.transform,Range);
                    }
                }
                else
                {
                    if (IsLog)
                    {
                        LogCat.Log("Distacne is not enough");
                    }
                    //It's a defensive car,we just remove the target an search again.
                    //we have to remove our target first;
                    if (TargetList.Contains(Target))
                    {
                        TargetList.Remove(Target);
                    }
                    SetTargetInList();
                }
            }
            // With the default Interval of 0.1, this gives ten checks per second.
            yield return new WaitForSeconds(Interval);
        }
	}
	
	virtual public void SetTargetInList()
	{

	}
	
	public void Recycle()
	{
		TargetList.Clear();
        Target = null;
		TargetLevel = int.MaxValue; 
		// Also ends DealTank if it is running.
		StopAllCoroutines ();
	}
	public int GetWeaponId()
	{
		return WeaponId;
	}
}
