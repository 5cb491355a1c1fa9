/*
 * Keeps the enemy weapons inside a trigger and picks the one with the lowest WeaponDectect rating
 * as Target. Weapons rated int.MaxValue are never tracked. When the list empties, attack stops,
 * the gun swings forward and movement resumes.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelfWeaponScope : WeaponScope
{
    private void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("EnemyWeapon"))
        {
            return;
        }

        BeWeaponId = other.transform.GetComponent<Weapon>().Id;
        int value = WeaponDectect.GetInstance().Dectect(WeaponId, BeWeaponId);
        if (value < int.MaxValue)
        {
            TargetList.Add(other.gameObject);
            // Only a strictly better rating switches target and restarts DealTank; equal or worse
            // ones just join the list.
            if (value < TargetLevel)
            {
                TargetLevel = value;
                Target = other.gameObject;
                StopAllCoroutines();
                // Unity cannot start a coroutine on an inactive object, hence the check.
                if (transform.gameObject.activeInHierarchy)
                    StartCoroutine(DealTank());
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (TargetList.Contains(other.gameObject))
        {
            TargetList.Remove(other.gameObject);
            SetTargetInList();
        }
    }

    public override void SetTargetInList()
    {
        TargetLevel = int.MaxValue;
        int InitIndex = 0;
        Target = null;
        for (int i = 0; i < TargetList.Count;)
        {
            GameObject go = TargetList[i];
            if (go == null || !go.activeSelf)
            {
                // Destroyed or inactive entries are removed in place; i stays put so the shifted
                // entry is checked next.
                TargetList.RemoveAt(i);
                continue;
            }
            BeWeaponId = go.transform.GetComponent<Weapon>().Id;
            int Value = WeaponDectect.GetInstance().Dectect(WeaponId, BeWeaponId);
            // Strict comparison keeps the first of equal ratings; ratings 3,1,1 pick index 1.
            if (Value < TargetLevel)
            {
                TargetLevel = Value;
                InitIndex = i;
            }
            i++;
        }

        if (TargetList.Count == 0)
        {
            Target = null;
            TargetLevel = int.MaxValue;
            Attack.StopAttack();
            Attack.RotateGunToForward();
            StopAllCoroutines();
            if (null != WeaponScript.Move)
                WeaponScript.Move.MoveAgain();

            if (IDTool.IsSelf(WeaponId))
            {
                WeaponScript.Move.Formation.CheckFormationEnemy();
            }
        }
        else
        {
            Target = TargetList[InitIndex];
        }
    }
}
