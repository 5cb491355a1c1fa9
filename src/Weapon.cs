/*
 * A combat unit that ties together damage, movement, shape and one scope and attack pair per gun
 * under Heads. SetData fully reinitializes it from the data tables by id, and Upgrade applies a
 * new id to the existing parts. Recycle tears the unit down and explodes it. Unless the unit is
 * destroyed, Recycle also schedules Resurgence, which respawns it at its formation start and sends
 * it back to its formation point.
 */
using UnityEngine;
using System.Collections.Generic;

public class Weapon : MonoBehaviour
{
    public WeaponDamageCal DamageCal;
    public WeaponMove Move;
    public WeaponShape Shape;
    public Transform Heads;
    public GameObject Shield;
    public int Id;//ID
    public List<WeaponAttack> AttackList = new List<WeaponAttack>();
    public List<WeaponScope> ScopeList = new List<WeaponScope>();
    public GameObject WeaponBlood;
    public ParticleSystem UpgradeEffect;

    public bool IsDead;
    /// <summary>
    /// Seconds before respawn; SetData replaces this default with the table value.
    /// </summary>
    protected float ResurgenceTime = 6;

    [HideInInspector]
    public IWeaponFactory Factory;
    public bool IsSelect;
    [HideInInspector]
    public bool HaveShield;
    [HideInInspector]
    public int gunsCount;

    public virtual void SetData(int weaponId)
    {
        Id = weaponId;
        DamageCal.SetData(Id, 0);
        Move.SetData(Id);
        Shape.SetData(Id);
        // Gun count comes from the table's gun positions; Heads needs at least that many children,
        // each with a WeaponScope and a WeaponAttack.
        if (Heads != null && AttackerData.Instance.GetGunPos(Id) != null)
        {
            // Lists are rebuilt so a reused weapon holds no parts from its previous id.
            ScopeList.Clear();
            AttackList.Clear();
            gunsCount = AttackerData.Instance.GetGunPos(Id).Length;
            for (int i = 0; i < gunsCount; i++)
            {
                WeaponScope scope = Heads.GetChild(i).GetComponent<WeaponScope>();
                scope.SetData(Id);
                ScopeList.Add(scope);

                WeaponAttack attack = Heads.GetChild(i).GetComponent<WeaponAttack>();
                attack.SetData(Id);
                AttackList.Add(attack);
            }
        }
        else
        {
            gunsCount = 0;
        }
        if (IsSelect)
        {
            ShowSelectedEffect();
        }
        else
        {
            HideSelectedEffect();
        }
        ResurgenceTime = AttackerData.Instance.GetRebornTime(Id);
        IsDead = false;
        if (null != UpgradeEffect)
        {
            UpgradeEffect.gameObject.SetActive(true);
            UpgradeEffect.Play();
        }
    }

    public virtual void Upgrade(int weaponId)
    {
        Id = weaponId;
        DamageCal.SetData(Id, 0);
        Move.SetData(Id);
        Shape.Upgrade(Id);
        // Unlike SetData, keeps the existing lists and does not reset ResurgenceTime or IsDead.
        if (Heads != null && AttackerData.Instance.GetGunPos(Id) != null)
        {
            gunsCount = AttackerData.Instance.GetGunPos(Id).Length;
            for (int i = 0; i < gunsCount; i++)
            {
                Heads.GetChild(i).GetComponent<WeaponScope>().SetData(Id);
                Heads.GetChild(i).GetComponent<WeaponAttack>().SetData(Id);
            }
        }
        else
        {
            gunsCount = 0;
        }
        if (IsSelect)
        {
            ShowSelectedEffect();
        }
        else
        {
            HideSelectedEffect();
        }
        if (null != UpgradeEffect)
        {
            UpgradeEffect.gameObject.SetActive(true);
            UpgradeEffect.Play();
        }
    }

    public void StopAllAction()
    {
        if (gunsCount != 0)
        {
            for (int i = 0; i < gunsCount; i++)
            {
                Heads.GetChild(i).GetComponent<WeaponScope>().Recycle();
                Heads.GetChild(i).GetComponent<WeaponAttack>().StopAttack();
            }
        }
        // IsStop is set before deactivating so the movement loops end and new move orders are
        // refused during teardown.
        if (null != Move)
            Move.IsStop = true;
        IsDead = true;
        gameObject.SetActive(false);
        if (null != Move)
            Move.StopMove();
    }

    public virtual void Recycle(bool IsDestory = false)
    {
        StopAllAction();

        AudioManger.Instance.Play("WeaponExp");
        ExplosionPool.Instances.PlaceExplosion(transform.position, ExplosionPool.Instances.GetNameById(Id), Id);
        // A destroying recycle cancels any pending respawn instead of scheduling one.
        if (!IsDestory)
        {
            Invoke("Resurgence", ResurgenceTime);
        }
        else
        {
            CancelInvoke("Resurgence");
        }
    }

    private void Resurgence()
    {
        // Without a factory there is no formation slot, so the weapon stays down.
        if (null == Factory)
        {
            return;
        }
        gameObject.SetActive(true);
        int FormatIndex = Factory.FormatPosIndex;
        transform.position = EnemyPostion.Instance.BaseWeaponStartPos[FormatIndex].position;

        // SetData clears IsDead and rebuilds the parts before the unit faces and moves back to its
        // formation.
        SetData(Id);
        Move.LookToFormationDir();
        Move.MoveToFormatGuidPoint();
    }

    public void HideSelectedEffect()
    {
        Shape.HideSelectedEffect();
        WeaponBlood.SetActive(false);
    }

    public void ShowSelectedEffect()
    {
        Shape.ShowSelectedEffect();
        WeaponBlood.SetActive(true);
    }
}
