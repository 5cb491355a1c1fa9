/*
 * Keeps hit points for a base building: CalculateHp removes table-scaled damage, AddHp and the
 * timed IncreaseHp heal it, and the body, head and fire visuals follow HP thresholds. SetData must
 * run first, since it loads HP, caches the sprites, their names and the camera effect, then
 * applies skill bonuses. Main bases switch looks at 40% and 20% of Maxhp and shake the camera on
 * each hit; other bases switch at 20%. Recycle runs once at zero HP, guarded by IsDead.
 */
using UnityEngine;
using Holoville.HOTween;

public class BaseBuildingWeaponDamageCal : WeaponDamageCal {
	public tk2dClippedSprite Bloodtk2dClippedSprite;		// 血槽
	public IBase MyBase;								//base脚本
	float HpIncreaseDetal = 0;							// 战地医院每次增加的血

	public GameObject BaseSpriteObj;					//主体图片对象
	tk2dSprite BaseSprite;		//主体图片----------------脚本继续根据血量改变贴图
	/// <summary>
	/// Undamaged body sprite name read in SetData; damaged looks are this name plus "_damage",
	/// "_damage1" or "_damage2", and healing sets it back.
	/// </summary>
	string Spritename;

	public Transform Guns;									//炮管最好用动画
	
	string HeadSpriteName;
	
	public GameObject Fire;										// 血量低时的火焰
	
	tk2dSprite[] Headsprite = new tk2dSprite[5];		//武器图片
	
	HurtEffect tk2dCameraShake = null;
	
	public bool IsHurtable = true;
	
	/// <summary>
	/// The heal effect is placed before the full-HP check, so it shows even when nothing is added.
	/// HP is clamped to Maxhp: Hp 90, Maxhp 100, delta 25 gives 100 rather than 115.
	/// </summary>
	public void AddHp(float hpdelta)
	{
		if(IDTool.IsMainBase(Selfid))
		{
			ExplosionPool.Instances.PlaceExplosion(this.transform.position, "MainBaseAddBlood", Selfid);
		}
		else
		{
			ExplosionPool.Instances.PlaceExplosion(this.transform.position, "NormalBaseAddBlood", Selfid);
		}
		
		if(this.Hp == this.Maxhp)
		{
			return; 
		}
		
		if(this.Hp + hpdelta> this.Maxhp)
		{
			this.Hp = this.Maxhp;
		}
		else if(this.Hp < this.Maxhp)
		{
			this.Hp += hpdelta;
		}
		
		this.ShowBlood();
		
		// 主炸基地
		if(IDTool.IsMainBase(this.Selfid))
		{
			// At 40% or more the fire goes out and the normal sprite returns; between 20% and 40%
			// damage1 shows. Below 20% nothing changes here, so the damage2 look from CalculateHp
			// remains.
			if(this.Hp >= this.Maxhp*0.4)
			{
				Fire.SetActive(false);
				BaseSprite.SetSprite(Spritename);
			}
			else if(this.Hp >= this.Maxhp*0.2)
			{
				Fire.SetActive(true);
				BaseSprite.SetSprite(Spritename + "_damage1");
			}
		}
		else
		{
			if(this.Hp >= this.Maxhp*0.2)
			{
				BaseSprite.SetSprite(this.Spritename);
				if(IDTool.GetWeaponType(Selfid) == 5 || IDTool.GetWeaponType(Selfid) == 6)
				{
					for(int i = 0 ;i < this.Headsprite.Length; i++)
				 	{
						this.Headsprite[i].SetSprite(this.HeadSpriteName);
				 	}
				}
			}
		}
	}
	
	public override void SetData(int Id, float AddRotio = 0)
	{
		this.Selfid = Id;
		this.IsDead = false;
		
		this.Hp = BaseData.Instance.GetHP(Id);
		this.Maxhp = this.Hp;
		
		this.BaseSprite = BaseSpriteObj.GetComponent<tk2dSprite>();
		this.Spritename = this.BaseSprite.CurrentSprite.name;
		
		if(tk2dCameraShake == null)
		{
			tk2dCameraShake = GameObject.Find("tk2dCamera").GetComponent<HurtEffect>();
		}
		// 炮管和武器图片
		for(int i = 0 ;i < Guns.childCount; i++)
		{
			this.Headsprite[i] = Guns.GetChild(i).GetComponent<tk2dSprite>();
		}
		
		// The head sprite name comes from gun child 4 for type 6 and child 0 for type 5; other
		// types leave it unset, and only these two types read it.
		if(IDTool.GetWeaponType(Id) == 6)
		{
			this.HeadSpriteName = Guns.GetChild(4).GetComponent<tk2dSprite>().CurrentSprite.name;
		}
		else if(IDTool.GetWeaponType(Id) == 5)
		{
			this.HeadSpriteName = Guns.GetChild(0).GetComponent<tk2dSprite>().CurrentSprite.name;
		}
		
		this.AddSkillAttribute();
		this.ShowBlood();
		
		if(IDTool.IsMainBase(Selfid))
		{
			tk2dCameraShake.HideHurtEffect();
			Fire.SetActive(false);
		}
	}
	
	/// <summary>
	/// Main bases use skill slot 6 to start periodic regeneration. Other bases use slot 7 as a flat
	/// bonus added to both Hp and Maxhp, so 500 plus 100 gives 600 of 600. A current level of 0
	/// changes nothing.
	/// </summary>
	void AddSkillAttribute()
	{
		int[] skilllist = PlayerData.Instance.GetSkillState();
		if(IDTool.IsMainBase(Selfid))
		{
			if(IDTool.GetCurLevel(skilllist[6]) == 0){
			
			}else{
				float Attrivalue = SkillData.Instance.GetAttriValue(skilllist[6]);
			
				this.HpIncreaseDetal = Attrivalue;
				// Starts immediately with 5-second repeats; calling SetData again replaces the last one.
				CancelInvoke("IncreaseHp");
				InvokeRepeating("IncreaseHp", 0, 5);
			}
		}
		else if(IDTool.IsBase(Selfid))
		{
			if(IDTool.GetCurLevel(skilllist[7]) == 0){
				
			}else{
				float Attrivalue = SkillData.Instance.GetAttriValue(skilllist[7]);
			
				this.Hp +=  Attrivalue;
				this.Maxhp = this.Hp;
			}
		}
	}
	
	/// <summary>
	/// Adds HpIncreaseDetal while the gap exceeds it, otherwise snaps to full: Maxhp 100, Hp 97 and
	/// delta 5 leave a gap of 3, giving 100. Only the bar is updated, not the sprites.
	/// </summary>
	void IncreaseHp()
	{
		if(this.Hp == this.Maxhp)
			return;
		
		if(this.Maxhp - this.Hp > this.HpIncreaseDetal)
		{
			this.Hp += this.HpIncreaseDetal;
		}
		else if(this.Hp < this.Maxhp)
		{
			this.Hp = this.Maxhp;
		}
		
		this.ShowBlood();
	}
	
	void ShakeMainBase()
	{
		tk2dCameraShake.Play(0.5f, 1.0f);
		tk2dCameraShake.ShowHurtEffect();
	}
	
	/// <summary>
	/// Hits are ignored while IsHurtable is false. Damage is multiplied by the table entry for this
	/// base and the attacker, so 40 damage at 0.5 removes 20 HP.
	/// </summary>
	public override void CalculateHp(float Damage, int AttackId, Transform AttackTransform)
	{
		if(!IsHurtable){
			return;
		}
		
		this.ReduceDamagePercent = this.EnemyDamageRelate[GetKey(Selfid), GetKey(AttackId)];
		this.Hp -= Damage * this.ReduceDamagePercent;
		
		if(IDTool.IsMainBase(Selfid))
		{
			if(this.Hp < this.Maxhp * 0.2)
			{
				BaseSprite.SetSprite(Spritename + "_damage2");
				
				tk2dCameraShake.AlwaysShowHurtEffect();
			}
			else if(this.Hp < this.Maxhp * 0.4)
			{
				Fire.SetActive(true);
				BaseSprite.SetSprite(Spritename + "_damage1");
			}
			
			this.ShakeMainBase();
		}
		else
		{
			if(this.Hp < this.Maxhp * 0.2)
			{
				BaseSprite.SetSprite(Spritename + "_damage");
				if(IDTool.GetWeaponType(Selfid) == 5 || IDTool.GetWeaponType(Selfid) == 6)
				{
					for(int i = 0; i < Headsprite.Length; i++)
					{
						Headsprite[i].SetSprite(HeadSpriteName + "_damage");
					}
				}
			}
		}
		this.ShowBlood();
		if(this.Hp <= 0)
		{
			this.Recycle();
		}
		
	}
	
	int GetBaseKey(int id)
	{
		if(!IDTool.IsBase(id))
		{
			Debug.Log("id is erro");
			return -1;
		}
		if(IDTool.GetWeaponType(id) < 4)
		{
			return 4;
		}
		else
		{
			return 5;
		}
	}
	
	/// <summary>
	/// The bar hides at full HP; its clip width is the HP fraction, so 30 of 120 gives 0.25.
	/// </summary>
	public override void ShowBlood()
	{
		if(Hp < Maxhp)
		{
			Bloodtk2dClippedSprite.gameObject.SetActive(true);
		}
		else
		{
			Bloodtk2dClippedSprite.gameObject.SetActive(false);
		}
		
		Bloodtk2dClippedSprite.clipTopRight = new Vector2(this.Hp/this.Maxhp, 1.0f);
	}
	
	public override void Recycle()
	{
		if(this.IsDead)
			return ;
		this.IsDead = true;
		// 复位
		if(IDTool.IsMainBase(Selfid))
		{
			HOTween.To(tk2dCameraShake.transform, 0.5f, new TweenParms().Prop("position", new Vector3(0,0,-10)));
		}
		
		MyBase.Destory();
		Bloodtk2dClippedSprite.gameObject.SetActive(false);
	}
	 
}
