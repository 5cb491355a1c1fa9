/*
 * A near-instant shot. On firing, the collider is off and the body particles play. After 0.05
 * seconds, ReCycleSniperGun jumps the bullet to where the target stood when fired, swaps the body
 * effect for the explosion and turns the collider on. Only the chosen Target can take damage
 * through OnTriggerEnter. After one more second, the child objects are reset and the bullet is
 * recycled.
 */
using UnityEngine;
using System.Collections;

public class SniperGun : BaseBullet
{

    GameObject BulletBodyObj;

    GameObject ExplosionObj;

    IBase basescript;
    Weapon weaponscript;

	public override void SetAttribute(int AttackId, GameObject Target, Vector3 Pos, WeaponAttack Attack) {
		base.SetAttribute(AttackId, Target,Pos,Attack);
		// The collider stays off during flight, so the shot cannot hit anything on the way.
		transform.collider.enabled = false;

        BulletBodyObj = transform.FindChild("BulletBody").gameObject;

        ExplosionObj = transform.FindChild("Explosion").gameObject;
        
        BulletBodyObj.GetComponent<ParticleSystem>().Play();
        // With no target, the coroutine is not started, so nothing moves or recycles the bullet
        // here.
        if (Target != null)
        {
            StartCoroutine(ReCycleSniperGun(Target.transform.position));
        }
    }

    /// <summary>
    /// 释放子弹
    /// </summary>
    /// <param name="Obj">目标对象</param>
    public override void Recycle(GameObject Obj)
    {
        base.Recycle(Obj);
    }

    /// <summary>
    /// 如果子弹击中目标，则对目标造成伤害
    /// </summary>
    /// <param name="other"></param>
    private void OnTriggerEnter(Collider other)
    {
        // Any collider other than the chosen target is ignored, even if it overlaps the blast.
        if ((GameObject)other.gameObject != Target)
        {
            return;
        }
        if (other.CompareTag ("Base")) {
			basescript = other.gameObject.GetComponent<IBase> ();
			BeAttackId = basescript.BaseId;
			DamageCal = basescript.DamageCal;

        } else if (other.CompareTag ("SelfWeapon") || other.CompareTag ("EnemyWeapon")) {
			weaponscript = other.gameObject.GetComponent<Weapon> ();
			BeAttackId = weaponscript.Id;
			DamageCal = weaponscript.DamageCal;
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
		// A result of int.MaxValue from Detect skips this hit without dealing damage.
		if(BulletDetect.GetInstance().Detect(AttackId,BeAttackId) == int.MaxValue){
			return;
		}
		DamageCal.Selfid = BeAttackId;
		IsDead = true;
		DamageCal.CalculateHp(Damage, AttackId, Attack.transform);
	}

	/// <summary>
	/// 回收子弹
	/// </summary>
	/// <returns>The recycle sniper gun.</returns>
	/// <param name="TargetPos">Target position.</param>
	private IEnumerator ReCycleSniperGun(Vector3 TargetPos)
	{
        yield return new WaitForSeconds(0.05f);
        
        // The position was captured when the shot was fired, so a target that moved in those 0.05
        // seconds can be missed.
        transform.position = TargetPos;

        BulletBodyObj.SetActive(false);

        ExplosionObj.SetActive(true);

        // Turning the collider on at the target's spot is what lets OnTriggerEnter fire.
        transform.collider.enabled = true;

        ExplosionObj.GetComponent<ParticleSystem>().Play();

        BulletBodyObj.GetComponent<ParticleSystem>().Stop();

        yield return new WaitForSeconds(1f);

        // The children are put back to their starting states, body shown and explosion hidden, so
        // the pooled object is ready for its next shot.
        BulletBodyObj.SetActive(true);

        ExplosionObj.SetActive(false);

        ExplosionObj.GetComponent<ParticleSystem>().Stop();

        Recycle(gameObject);
	}
}
