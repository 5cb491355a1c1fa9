/*
 * Applies damage to an enemy weapon. The ratio comes from SelfDamageRelate unless the attacker's
 * step is higher, a ratio strictly between 0 and 1 shows a Weak marker, the shield drops below
 * half HP, and the blood bar updates. At zero HP a lone weapon recycles itself, while a part of a
 * combined boss goes through ComBossRecycle. Update hides the bar after DuringTime once
 * StartTinming is set.
 */
using UnityEngine;

public class EnemyWeaponDamageCal : WeaponDamageCal {
	public Transform EnemyBossChildren;
	public Transform EnemyBoss;
	public tk2dClippedSprite Bloodtk2dClippedSprite;		// 血槽
	public GameObject WeaponBlood;
	
	public override void ShowBlood()
	{
		Bloodtk2dClippedSprite.clipTopRight = new Vector2(this.Hp/this.Maxhp, 1.0f);
		if(IDTool.GetTotalType(Selfid) == (1000*2 + 100*1 + 1))
			WeaponBlood.SetActive(true);
	}
	
	public override  void CalculateHp(float damage, int attackeridtemp, Transform AttackTransform)
    {
		//不同武器产生杀伤效果
		if(IDTool.GetStep(Selfid) < IDTool.GetStep(attackeridtemp))
		{
			ReduceDamagePercent = 1.0f;
		}
		else
		{
			this.ReduceDamagePercent = this.SelfDamageRelate[GetKey(Selfid), GetKey(attackeridtemp)];
		}
		
		// A ratio of 0.5 shows the Weak marker 15 units above and halves the damage; ratios of 0
		// or 1 show no marker.
		if( ReduceDamagePercent > 0 && ReduceDamagePercent < 1 )
		{
			ShowWeak(this.transform.position + Vector3.up * 15);
		}
			
		this.Hp -= damage * this.ReduceDamagePercent;
		
		// Weapons of this total type always show WeaponBlood through ShowBlood, so only the others
		// show it and start the timed bar here.
		if(IDTool.GetTotalType(Selfid) != (1000*2 + 100*1 + 1))
		{
			WeaponBlood.SetActive(true);
			this.ShowBloodGameObject();
		}	
		// Below half HP, such as 49 of 100, the shield is removed; clearing HaveShield keeps this
		// from repeating.
		if(this.Hp < this.Maxhp*0.5)
		{
			Weapon MyWeaponScript = gameObject.GetComponent<Weapon>();
			if(MyWeaponScript.HaveShield)
			{
				MyWeaponScript.HaveShield = false;
				
				MyWeaponScript.Shield.SetActive(false);
			}
		}
		
		this.ShowBlood();
		if(this.Hp <= 0)
		{
			if(null == EnemyBossChildren)
			{
				this.Recycle();
			}
			else
			{
				ComBossRecycle();
			}
		}
	}
	
	/// <summary>
	/// A dying child is marked dead, hidden and exploded, and the boss parent is despawned and
	/// counted as one kill only once every child reports IsDead. A weapon that is not a child
	/// despawns the whole boss at once. Both paths first check that the parent is still active.
	/// </summary>
	void ComBossRecycle()
	{
		if(this.transform.IsChildOf(EnemyBossChildren))
		{
			EnemyWeapon tempEnemyWeaponScript = transform.GetComponent<EnemyWeapon>();
			tempEnemyWeaponScript.IsDead = true;
			tempEnemyWeaponScript.IsComBossChild = false;
			tempEnemyWeaponScript.StopAllAction();
			transform.gameObject.SetActive(false);
			ExplosionPool.Instances.PlaceExplosion(this.transform.position, ExplosionPool.Instances.GetNameById(tempEnemyWeaponScript.Id), tempEnemyWeaponScript.Id);
			
			for(int i = 0; i < EnemyBossChildren.childCount; i++)
			{
				if(!EnemyBossChildren.GetChild(i).GetComponent<EnemyWeapon>().IsDead)
				{
					return; 					//组合中还存活单位
				}
			}
			
			if(EnemyBoss.parent.gameObject.activeSelf)
			{
				PathologicalGames.PoolManager.Pools["WeaponPool"].Despawn(EnemyBoss.parent);
				GameControl.Instance.KillEnemyCount += 1;
				EnemyBoss.parent.GetComponent<EnemyMarkMove>().Recycle();
			}
		}
		else 
		{
			if(EnemyBoss.parent.gameObject.activeSelf)
			{
				PathologicalGames.PoolManager.Pools["WeaponPool"].Despawn(EnemyBoss.parent);
				
				EnemyWeapon tempEnemyWeaponScript = transform.GetComponent<EnemyWeapon>();
				tempEnemyWeaponScript.StopAllAction();
				EnemyBoss.parent.GetComponent<EnemyMarkMove>().Recycle();
				GameControl.Instance.KillEnemyCount++;
				transform.gameObject.SetActive(false);
			
				ExplosionPool.Instances.PlaceExplosion(this.transform.position, ExplosionPool.Instances.GetNameById(tempEnemyWeaponScript.Id), tempEnemyWeaponScript.Id);
			}
		}
	}

    //显示克制效果
    public void ShowWeak(Vector3 pos)
    {
		ExplosionPool.Instances.PlaceFadeEffect(pos, "Weak");
    }
	
    public override void Recycle()
    {
		if(this.IsDead)
			return ;
		this.IsDead = true;
        //回收自己
		if(gameObject.activeSelf)
			gameObject.GetComponent<EnemyWeapon>().Recycle(false);
    }
	
	public void AddComHp(float hp_delta)
	{
		this.Hp += hp_delta;
		if( this.Hp>this.Maxhp)
		{
			this.Hp=this.Maxhp;
		}
		this.ShowBlood();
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
