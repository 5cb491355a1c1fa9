/*
 * A bullet that turns into a growing spherical blast. SetAttribute reads the damage, shrinks the
 * trigger radius to zero and starts Explosion. Explosion shakes the blast, despawns the firing
 * weapon into WeaponPool and shows the Body child. After 0.2 seconds it grows the collider radius
 * to 200 over one second, then recycles. While the radius grows, each overlap with a matching
 * tagged object deals damage.
 */
using UnityEngine;
using System.Collections;

public class SelfExplosion : BaseBullet
{
	private Transform ExplosionObj;
	private GameObject SelfObj;
	private SphereCollider ExplosionCollider;
	private float OrigRadius;
	public override void SetAttribute(int AttackId, GameObject WeaponObj, Vector3 Pos, WeaponAttack Attack)
	{
		// The base call gets a null target; the firing weapon is kept in SelfObj instead.
		base.SetAttribute(AttackId, null,Pos,Attack);
		SelfObj = WeaponObj;
		Damage = AttackerData.Instance.GetAttack(AttackId);
		ExplosionObj = transform.FindChild("Body");
		ExplosionCollider = gameObject.GetComponent<SphereCollider>();
		OrigRadius = ExplosionCollider.radius;
		// The radius starts at zero, so nothing is hit until the blast actually grows.
		ExplosionCollider.radius = 0;
		transform.localScale = new Vector3(0.95f,0.95f,0.95f);
		StartCoroutine(Explosion());
	}
	private IEnumerator Explosion()
	{
        GetComponent<Shake>().Play(1.5f, 0.5f);
		// The firing weapon leaves the field as the blast starts.
		PathologicalGames.PoolManager.Pools["WeaponPool"].Despawn(SelfObj.transform);
		ExplosionObj.gameObject.SetActive(true);
		yield return new WaitForSeconds(0.2f);
		transform.localScale = new Vector3(1,1,1);
		Holoville.HOTween.HOTween.To(ExplosionCollider,1,new Holoville.HOTween.TweenParms().Prop("radius",200).OnComplete(Recycle));
	}
	private void OnTriggerEnter(Collider other)
	{
		// Only these four tags go on, so the last else below can only be a Mine.
		if (!other.CompareTag("SelfWeapon") && !other.CompareTag("Base") && !other.CompareTag("Supply") && !other.CompareTag("Mine"))
		{
			return;
		}
		if (other.CompareTag ("Base")) {
			IBase BeAttackBase = other.transform.GetComponent<IBase> ();
			BeAttackId = BeAttackBase.BaseId;
			DamageCal = BeAttackBase.DamageCal;
		} else if (other.CompareTag ("SelfWeapon")) {
			Weapon weapon = other.transform.GetComponent<Weapon> ();  
			BeAttackId = weapon.Id;
			DamageCal = weapon.DamageCal;
		}else if(other.CompareTag("Supply")){
			Supply supply = other.transform.GetComponent<Supply>();
			BeAttackId = supply.Id;
			DamageCal = supply.DamageCal;
		}else{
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
		// The hit is credited to the despawned weapon's transform.
		DamageCal.CalculateHp(Damage, AttackId, SelfObj.transform);
	}
	public void Recycle()
	{
		base.Recycle (gameObject);
	}
}
