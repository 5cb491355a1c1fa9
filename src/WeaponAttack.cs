/*
 * Holds one gun's attack state: damage and fire interval from the base or attacker tables plus
 * skill bonuses, and the current target taken from a WeaponScope. Angle helpers tell whether the
 * target lies within a firing cone and how far to turn. When the gun is idle, LateUpdate eases it
 * back to its rest rotation after a short delay.
 */
using UnityEngine;
using System.Collections.Generic;

public class WeaponAttack : MonoBehaviour
{
    public float Damage;
    public float Interval;
    private WeaponScope WeaponScopeScript;

    [HideInInspector]
    public bool IsCanFire = true;
    protected float RotateGunDelayTime = 0.5f;
    [HideInInspector]
    public GameObject Target;
    [HideInInspector]
    public Vector3 TargetPos;
    [HideInInspector]
    public int WeaponId;
    [HideInInspector]
    public bool IsFire;
    [HideInInspector]
    public bool IsRotate;
    [HideInInspector]
    public bool RotateFinish;

    [HideInInspector]
    public float Angle;
    [HideInInspector]
    public float AccumulativeAngle;
    [HideInInspector]
    public float AngleSpeed;

    [HideInInspector]
    public Transform FriePosTrans;
    [HideInInspector]
    public Vector3 OrigPos;
    protected bool isRotateGun = false;
    //===========================input========================

    public void SetData(int id)
    {
        WeaponId = id;
        if (IDTool.IsBase(id))
        {
            Damage = BaseData.Instance.GetAttack(id);
            Interval = BaseData.Instance.GetAttackSpeed(id);
        }
        else
        {
            Damage = AttackerData.Instance.GetAttack(id);
            Interval = AttackerData.Instance.GetAttackSpeed(id);
        }
        AngleSpeed = 400;
        AccumulativeAngle = 0;
        Angle = 0;
        Target = null;

        IsCanFire = true;
        IsRotate = false;
        // The first child is taken as the muzzle, so the gun needs at least one child.
        FriePosTrans = transform.GetChild(0);
        OrigPos = transform.localPosition;

        // Runs after the table values are loaded, so repeated SetData calls add each bonus only
        // once.
        AddSkillAttribute();
    }

    private void AddSkillAttribute()
    {
        // Skill slots used are 5 for main bases, 1 for own tanks and 0 for own planes. A bonus
        // applies only when its level is non-zero, and reading slot 5 needs at least six entries.
        int[] skillValue = PlayerData.Instance.GetSkillState();

        if (IDTool.IsBase(WeaponId))
        {
            if (IDTool.IsMainBase(WeaponId))
            {
                if (IDTool.GetCurLevel(skillValue[5]) != 0)
                {
                    float value5 = SkillData.Instance.GetAttriValue(skillValue[5]);
                    Damage += value5;
                }
            }
        }
        else if (IDTool.IsSelf(WeaponId))
        {
            if (IDTool.GetWeaponType(WeaponId) == (int)WeaponConfigType.TankType)
            {
                if (IDTool.GetCurLevel(skillValue[1]) != 0)
                {
                    float value1 = SkillData.Instance.GetAttriValue(skillValue[1]);
                    Damage += value1;
                }
            }
            if (IDTool.GetWeaponType(WeaponId) == (int)WeaponConfigType.PlanType)
            {
                if (IDTool.GetCurLevel(skillValue[0]) != 0)
                {
                    float value0 = SkillData.Instance.GetAttriValue(skillValue[0]);
                    Damage += value0;
                }
            }
        }
    }

    public virtual void Attack(WeaponScope weaponscopescript)
    {
        Target = weaponscopescript.GetCurTarget();
        if (null != Target)
        {
            TargetPos = Target.transform.position;
        }
    }

    public void RotateGunToForward()
    {
        // localRotation.z is the quaternion component, which is 0 only when there is no turn about
        // z; a gun that is straight, aimed or turning needs no return.
        if (transform.localRotation.z == 0F || Target != null || IsRotate)
        {
            isRotateGun = false;
            return;
        }

        isRotateGun = true;
        RotateGunDelayTime = 0.5f;
    }

    private void LateUpdate()
    {
        if (isRotateGun)
        {
            // Rechecked each frame so a new target or turn cancels the return.
            if (transform.localRotation.z == 0F || Target != null || IsRotate)
            {
                isRotateGun = false;
                return;
            }

            if (RotateGunDelayTime > 0)
            {
                RotateGunDelayTime -= Time.deltaTime;
                return;
            }
            // Lerp closes a fraction dt*2 of the gap each frame, about 3% at 60 fps, so the gun
            // eases in rather than turning at a fixed speed.
            transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(Vector3.zero), Time.deltaTime * 2.0f);
        }
    }

    public void StopAttack()
    {
        Target = null;
        IsFire = false;
        RotateFinish = false;
    }

    public GameObject GetCurTarget()
    {
        return Target;
    }

    protected System.Collections.IEnumerator WaitInterval()
    {
        yield return new WaitForSeconds(Interval);
        // Reopens fire after Interval seconds of scaled time.
        IsCanFire = true;
    }

    public bool IsCanAttack(float angle)
    {
        return IsAttackAngle(angle) && IsCanFire;
    }

    private bool IsAttackAngle(float angle)
    {
        Vector3 TargetDirection = TargetPos - transform.position;
        TargetDirection.z = 0;
        TargetDirection.Normalize();
        // Rejects targets behind the gun; this also caps the cone at 90 degrees when angle is
        // wider, since cos of 120 degrees is -0.5.
        if (Vector3.Dot(transform.up, TargetDirection) >= 0)
        {
            // angle is the cone's half-width in degrees: for 30 the bound is 0.866, and a target
            // 20 degrees off gives 0.94, so it passes.
            if (Vector3.Dot(transform.up, TargetDirection) >= Mathf.Cos(angle * Mathf.PI / 180))
            {
                return true;
            }
            return false;
        }
        return false;
    }

    public void CalculateAngle()
    {
        Vector3 TargetDirection = TargetPos - transform.position;
        TargetDirection.z = 0;
        TargetDirection.Normalize();      
        Angle = Angle_360(transform.up, TargetDirection);
        // Signed turn in -180..180, positive counterclockwise; 300 becomes -60.
        if (Angle > 180)
        {
            Angle = Angle - 360;
        }
    }

    private float Angle_360(Vector3 from_, Vector3 to_)
    {
        Vector3 v3 = Vector3.Cross(from_, to_);
        if (v3.z > 0)
        {
            return Vector3.Angle(from_, to_);
        }
        else
        {
            return 360 - Vector3.Angle(from_, to_);
        }
    }

}
