/*
 * Applies damage to a player weapon: the weapon moves toward its attacker, and the ratio is 1 when
 * the attacker's step is higher and otherwise comes from EnemyDamageRelate. The bar then updates,
 * and zero HP recycles the weapon once. Update hides the bar after DuringTime once StartTinming is
 * set.
 */
using UnityEngine;

public class SelfWeaponDamageCal : WeaponDamageCal {
	public tk2dClippedSprite Bloodtk2dClippedSprite;		// 血槽
	public GameObject WeaponBlood;
	public Weapon MyWeapon;

	public override void CalculateHp(float Damage, int AttackId, Transform AttackTransform)
    {
		MyWeapon.Move.MovoToAttacker(AttackTransform);
		if(IDTool.GetStep(AttackId) > IDTool.GetStep(Selfid))
		{
			this.ReduceDamagePercent = 1.0f;
		}
		else
		{
			this.ReduceDamagePercent = this.EnemyDamageRelate[GetKey(Selfid), GetKey(AttackId)];
		}
		
		this.Hp -= Damage * this.ReduceDamagePercent;
		WeaponBlood.SetActive(true);
		// The timed bar starts only while the weapon is not selected.
		if(!MyWeapon.IsSelect)
			this.ShowBloodGameObject();
		
		this.ShowBlood();
        //血为0回收
        if (this.Hp <= 0)
        {
            this.Recycle();
        }
    }
	
	
	public override void ShowBlood()
	{		
		if(null != Bloodtk2dClippedSprite)
		{
			Bloodtk2dClippedSprite.clipTopRight = new Vector2(this.Hp / this.Maxhp, 1.0f);
		}
	}

    /// <summary>
    /// The IsDead guard makes repeat lethal hits do nothing; recycling is handed to the Weapon only
    /// while the object is active.
    /// </summary>
    public override void Recycle()
    {
		if(this.IsDead)
			return ;
		
		this.IsDead = true;
		
        //自己

		if(gameObject.activeSelf)
		{
			MyWeapon.Recycle(false);
		}
    }
	
	// 显示血计时
	void Update () {
	  	if(StartTinming){
			if(AccumulateTime < DuringTime){
				AccumulateTime += Time.deltaTime;
			}else{
				AccumulateTime = 0;
				StartTinming = false;
				Bloodtk2dClippedSprite.transform.parent.gameObject.SetActive(false);
			}
		}
	}
}
