/*
 * WeaponScope variant for bombers. It picks targets among bases, supplies, mines and weapons by
 * lowest threat level, and keeps attacking each frame while it holds none.
 */
using UnityEngine;

public class BomberScope : WeaponScope {
    void Update()
    {
        // Attack is triggered each frame only while no target is held. Once Target is set, Update
        // returns early.
        if (null != Target)
        {
            return;
        }
        Attack.Attack(this);
    }

    public override void SetTargetInList()
    {
        TargetLevel = int.MaxValue;
        int index = 0;
        Target = null;
        for (int i = 0; i < TargetList.Count; i++)
        {
            GameObject Obj = TargetList[i];
            if (Obj == null || !Obj.activeSelf)
            {
                TargetList.RemoveAt(i);
                i--;
                continue;
            }
            // The tag decides which component supplies the id passed to Dectect. Objects without
            // one of these three tags are read as Weapon.
            if (Obj.CompareTag("Base"))
            {
                BeWeaponId = Obj.transform.GetComponent<IBase>().BaseId;
            }
            else if (Obj.CompareTag("Supply"))
            {
                BeWeaponId = Obj.transform.GetComponent<Supply>().Id;
            }
            else if (Obj.CompareTag("Mine"))
            {
                BeWeaponId = Obj.transform.GetComponent<Mine>().Id;
            }
            else
            {
                BeWeaponId = Obj.transform.GetComponent<Weapon>().Id;
            }
            int ThreatLevel = WeaponDectect.GetInstance().Dectect(WeaponId, BeWeaponId);
            if (ThreatLevel < TargetLevel)
            {
                TargetLevel = ThreatLevel;
                index = i;
            }
        }
        // With no candidates left, the gun stops and turns forward, and the move component, if
        // present, resumes movement.
        if (TargetList.Count == 0)
        {
            Target = null;
            TargetLevel = int.MaxValue;
            Attack.StopAttack();
            Attack.RotateGunToForward();
            StopAllCoroutines();
            if (null != WeaponScript.Move)
            {
                WeaponScript.Move.MoveAgain();
            }
        }
        else
        {
            Target = TargetList[index];
        }
    }
}
