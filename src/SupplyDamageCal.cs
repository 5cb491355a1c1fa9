/*
 * Applies damage to a supply or mine, always scaled by EnemyDamageRelate, and updates the bar. At
 * zero HP it recycles through SupplyScript if set, otherwise through MineScript. Update hides the
 * bar after DuringTime once StartTinming is set.
 */
using UnityEngine;

public class SupplyDamageCal : WeaponDamageCal {
	public Supply SupplyScript;													//supply脚本
	public Mine MineScript;														//武器脚本
	public tk2dClippedSprite Bloodtk2dClippedSprite;		// 血槽
	public GameObject WeaponBlood;

	public override void CalculateHp(float Damage, int AttackId, Transform AttackTransform)
	{		
		this.ReduceDamagePercent = this.EnemyDamageRelate[GetKey(Selfid), GetKey(AttackId)];
		this.Hp -= Damage * this.ReduceDamagePercent;
		WeaponBlood.SetActive(true);
		// The timed bar starts only when no Mine is attached.
		if(MineScript == null)
			this.ShowBloodGameObject();
		
		this.ShowBlood();
		
		//血为0回收
		if(this.Hp <= 0)
		{
			this.Recycle();
		}
	}
	
	public override void ShowBlood()
	{
		Bloodtk2dClippedSprite.clipTopRight = new Vector2(this.Hp/this.Maxhp, 1.0f);
	}

	public override void Recycle()
	{
		// IsDead makes this run once even if later hits land.
		if(this.IsDead)
			return ;
		this.IsDead = true;
		//自己
		
		if(null != SupplyScript)
		{
			SupplyScript.Recycle();
		}
		else
		{
			MineScript.Recycle();
		}
	}
	
	// 显示血计时
	void Update () {
	  	if(StartTinming)
			{
				if(AccumulateTime < DuringTime)
				{
					AccumulateTime += Time.deltaTime;
				}
				else
				{
					AccumulateTime = 0;
					StartTinming = false;
					Bloodtk2dClippedSprite.transform.parent.gameObject.SetActive(false);
				}
			}
	}
}
