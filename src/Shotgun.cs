/*
 * A straight bullet that flies along its local up at 200 units per second. It lives for 200/200 =
 * 1 second, about 200 units of travel. If nothing was hit in that time, the CheckBullet coroutine
 * recycles it. A trigger with a matching tagged object deals damage and recycles the bullet at
 * once. IsDead is shared by all three paths so the bullet is handled only once.
 */
using UnityEngine;
using System.Collections;

public class Shotgun : BaseBullet {

    private int Speed;
    private float LiveTime;
    private float Distance;
    public override void SetAttribute(int AttackId, GameObject Target, Vector3 Pos, WeaponAttack Attack)
    {
        base.SetAttribute(AttackId, Target, Pos, Attack);
        Speed = 200;
        Distance = 200f;
        // Distance 200 at speed 200 gives LiveTime 1 second.
        LiveTime = Distance / Speed;

        StartCoroutine(CheckBullet());
    }

    /// <summary>
    /// 检查子弹是否飞行足够远，如果是足够远把子弹隐藏
    /// </summary>
    /// <returns></returns>
    private IEnumerator CheckBullet()
    {
        yield return new WaitForSeconds(LiveTime);
        // A hit may already have set IsDead and recycled the bullet; this check keeps the timer
        // from recycling it a second time.
        if (!IsDead)
        {
            IsDead = true;
            Recycle(gameObject);
        }
    }

    private void Update()
    {
        // Once dead, the bullet stops moving even before it is despawned.
        if (IsDead)
        {
            return;
        }

        transform.Translate(Vector3.up * Speed * Time.deltaTime);
    }

    public override void Recycle(GameObject Obj)
    {
        base.Recycle(Obj);
    }

    /// <summary>
    /// 如果子弹击中目标，则对目标造成伤害，并释放子弹
    /// </summary>
    /// <param name="other"></param>
    private void OnTriggerEnter(Collider other)
    {
        // Only these four tags go on, so the final else always handles a Mine.
        if (!other.CompareTag("SelfWeapon") && !other.CompareTag("Base") && !other.CompareTag("Supply") && !other.CompareTag("Mine"))
        {
            return;
        }
        if (other.CompareTag("Base"))
        {
            IBase BeAttackBase = other.transform.GetComponent<IBase>();
            BeAttackId = BeAttackBase.BaseId;
            DamageCal = BeAttackBase.DamageCal;
        }
        else if (other.CompareTag("SelfWeapon"))
        {
            Weapon weapon = other.transform.GetComponent<Weapon>();
            BeAttackId = weapon.Id;
            DamageCal = weapon.DamageCal;
        }
        else if (other.CompareTag("Supply"))
        {
            Supply supply = other.transform.GetComponent<Supply>();
            BeAttackId = supply.Id;
            DamageCal = supply.DamageCal;
        }
		else
		{
			Mine mine = other.transform.GetComponent<Mine>();
			BeAttackId = mine.Id;
			DamageCal = mine.DamageCal;
		}
        // A result of int.MaxValue from Detect skips this hit entirely, so the bullet keeps
        // flying.
        if (BulletDetect.GetInstance().Detect(AttackId, BeAttackId) == int.MaxValue)
        {
            return;
        }
        DamageCal.Selfid = BeAttackId;
        IsDead = true;
        // Damage is credited to the attacking weapon's transform.
        DamageCal.CalculateHp(Damage, AttackId, Attack.transform);
        // This is skipped when the object is already inactive, so an inactive bullet is not
        // recycled again.
        if(gameObject.activeSelf)
            Recycle(gameObject);
    }
}
