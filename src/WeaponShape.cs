/*
 * Sets up a weapon's visuals from its id: body sprite, animation clip, scale, gun heads and an
 * optional selection highlight. These come from AttackerData, or from MiningData for self
 * buildings. A pooled shadow sprite is spawned once, parented to the weapon, and given a scale and
 * a diagonal offset by weapon type. Update moves the shadow only every ShadowInterval frames, and
 * not while Move reports the weapon stopped. SetData must run first; Upgrade reapplies the shape
 * for a new id but does not recompute ShadowInterval or fetch Move again.
 */
using UnityEngine;
using PathologicalGames;
using System.Globalization;

public class WeaponShape : MonoBehaviour {

	public tk2dSprite WeaponSprite;
    public tk2dSpriteAnimator AnimController;
	public Transform[] Propeller;
	public Transform Heads;
	int WeaponId;
	public GameObject SelectedEffectSprite;
    [HideInInspector]
	public Transform ShadowTrans;
	Material LighMaterial;
	Move move;
	int UpdateCount = 0;
	int Type;
	
	string CurSpriteName = string.Empty;
	public void ShowExplore()
	{
	}
	public void ShowHitEffect()
	{
	}
	
	public void SetData(int weaponId)
	{
		WeaponId = weaponId;
		SetShape ();
		move = GetComponent<Move>();
		Type = IDTool.GetWeaponType(weaponId);
		// Bullet, bullet-comment and sniper types move their shadow every frame; all other types
		// move it every fifth frame.
		if(Type == TypeDefine.WEAPON_TYPE_BULLET 
		   || Type == TypeDefine.WEAPON_TYPE_BULLET_COMMENT
		   || Type == TypeDefine.WEAPON_TYPE_SNIPER)
		{
			ShadowInterval = 1;
		}
		else
		{
			ShadowInterval = 5;
		}
	}

	public void Upgrade(int weaponId)
	{
		WeaponId = weaponId;
		SetShape ();
	}
	
	
	private void SetShape()
	{

		//if it is self and the weaptype is building, we get the boy frame from different data
		if(IDTool.IsSelf(WeaponId) && IDTool.GetWeaponType(WeaponId) == TypeDefine.WEAPON_TYPE_BUILDING)
		{
			// Self buildings skip the scaling, gun head and propeller setup below, but they still
			// get a shadow.
			CurSpriteName = MiningData.Instance.GetMiningBodySpriteName(WeaponId);
			WeaponSprite.SetSprite(CurSpriteName);
		}
		else
		{
			CurSpriteName = AttackerData.Instance.GetAttackerBodySpriteName(WeaponId);
			WeaponSprite.SetSprite(CurSpriteName);
		    // Only the running clip is switched; a stopped animator stays stopped.
		    if (null != AnimController && AnimController.Playing)
		    {
		        AnimController.Play(CurSpriteName);
		    }
		
			// Parsing with the invariant culture makes '.' the decimal separator on every locale;
			// a malformed value throws a FormatException.
			float scale = float.Parse(AttackerData.Instance.GetSpriteScale(WeaponId), CultureInfo.InvariantCulture);
			WeaponSprite.scale = new Vector3(1,1,1) * scale;
			if(SelectedEffectSprite != null)
			{
				SelectedEffectSprite.GetComponent<tk2dSprite>().SetSprite(CurSpriteName);
				if(null == LighMaterial)
				{
					// The highlight material is loaded from Resources once per component and
					// reused on later upgrades.
					LighMaterial = Resources.Load("FightScene/Selected_Material") as Material;
				}
				SelectedEffectSprite.GetComponent<MeshRenderer>().material = LighMaterial;
			}
			
			SetGun(AttackerData.Instance.GetGunPos(WeaponId),
			       AttackerData.Instance.GetGunFirePos(WeaponId),
			       AttackerData.Instance.GetAttackerHeadSpriteName(WeaponId));
			
			//for heli
			if(IDTool.GetTotalType(WeaponId) == TypeDefine.E_PLANE)
			{
				// E_PLANE needs at least two Propeller entries, placed 25 units either side of
				// centre and scaled with the body.
				Propeller[0].localPosition = new Vector3(25,6,0);
				Propeller[1].localPosition = new Vector3(-25,6,0);
				Propeller[0].localScale = Propeller[1].localScale = Vector3.one * scale;
			}
		}

		int type = IDTool.GetWeaponType(WeaponId);
		// These are the types from SetData plus type 9. They get a half-size shadow offset by 30
		// units; all other types get a full-size shadow offset by 5.
		if(type == TypeDefine.WEAPON_TYPE_BULLET ||
		   type == TypeDefine.WEAPON_TYPE_BULLET_COMMENT ||
		   type == TypeDefine.WEAPON_TYPE_SNIPER ||
		   type == 9
		   )
		{
			ShowShadow(0.5f, 30);
		}
		else
		{
			ShowShadow(1, 5);
		}
	}
	
	void SetGun(Vector3[] gunPos,Vector3[] gunFirePos,string gunSpriteName)
	{
		// If any input is missing, the heads are left as they are.
		if(gunPos == null || gunFirePos == null || gunSpriteName == null || Heads == null)
		{
			return ;
		}
		// Heads needs one child per gunPos entry, and each of those children needs a first child
		// for the fire point. gunFirePos must be at least as long as gunPos.
		for(int i=0;i<gunPos.Length;++i)
		{
            Heads.GetChild(i).localPosition = gunPos[i];
			if(null != Heads.GetChild(i).GetComponent<tk2dSprite>())
			{
				float scale = float.Parse(AttackerData.Instance.GetSpriteScale(WeaponId), CultureInfo.InvariantCulture);

				Heads.GetChild(i).GetComponent<tk2dSprite>().SetSprite(gunSpriteName);
				Heads.GetChild(i).GetComponent<tk2dSprite>().scale = new Vector3(1,1,1) * scale;
			}
            Heads.GetChild(i).gameObject.SetActive(true);
		    Heads.GetChild(i).GetChild(0).localPosition = gunFirePos[i];
			// Rotation is reset so a reused or upgraded weapon starts with its guns unrotated.
			Heads.GetChild(i).localRotation = Quaternion.Euler(Vector3.zero);

            if (IDTool.GetWeaponType(WeaponId) == TypeDefine.WEAPON_TYPE_BULLET)
            {
                // Heads of bullet-type weapons also start their CheckMissile component.
                Heads.GetChild(i).GetComponent<CheckMissile>().StartCheckMissie();
            }
		}	
	}


	
	public void PlayAnim() {
	    // Only weapon types numerically below WEAPON_TYPE_BULLET are animated, and only after a
	    // sprite name has been set.
	    if (CurSpriteName != string.Empty && IDTool.GetWeaponType(WeaponId) < TypeDefine.WEAPON_TYPE_BULLET)
	    {
            AnimController.Play(CurSpriteName);
	    }
        
    }

    public void StopAnim()
    {
        if (IDTool.GetWeaponType(WeaponId) < TypeDefine.WEAPON_TYPE_BULLET)
        {
            AnimController.Stop();
        }
    }

	int ShadowInterval = 1;
	
	void Update () {
		UpdateCount++;
		// With ShadowInterval 5, the shadow moves on frames 5, 10, 15 and so on.
		if(UpdateCount % ShadowInterval != 0)
		{
			return;
		}
		if(null != move && move.IsStopMoving())
		{
			return;
		}
		if(IsShadow)
		{
			// The shadow is a child but is placed in world space here, so the offset keeps the
			// same world direction whatever the weapon's rotation. An offset of 5 gives (5, -5,
			// 0).
			ShadowTrans.position = transform.position + Offset;
			ShadowTrans.up = transform.up;
		}
	}
	
	bool IsShadow = false;
	Vector3 Offset;
	public void ShowShadow(float Scale, float offset)
	{
		// The shadow is spawned only once per component; later calls reuse it and only reapply
		// sprite, scale and sorting order.
		if(null == ShadowTrans)
		{
			if(IDTool.IsSelf(WeaponId))
			{
				ShadowTrans = PoolManager.Pools["WeaponPool"].Spawn("SelfShadow");
			}
			else
			{
				ShadowTrans = PoolManager.Pools["WeaponPool"].Spawn("EnemyShadow");
			}
		}
        
		// The shadow copies the body's current sprite, so this must run after the body sprite is
		// set.
		string str = WeaponSprite.CurrentSprite.name;
		tk2dSprite Sprite = ShadowTrans.GetComponent<tk2dSprite>();
		Sprite.SetSprite(str);
        ShadowTrans.gameObject.SetActive(true);
        ShadowTrans.position = transform.position;
        ShadowTrans.parent = transform;
		ShadowTrans.localScale = new Vector3(Scale,Scale,1);
		Offset = new Vector3(offset,-offset,0);
		IsShadow = true;
		// Bullet and sniper shadows draw at sorting order 15; all others draw at 9.
		if(IDTool.GetWeaponType(WeaponId) == TypeDefine.WEAPON_TYPE_BULLET || IDTool.GetWeaponType(WeaponId) == TypeDefine.WEAPON_TYPE_SNIPER)
			Sprite.SortingOrder = 15;
		else
			Sprite.SortingOrder = 9;
			
		if(IDTool.IsEnemy(WeaponId))
		{
			// Enemy overrides: E_CAR_MG gets a fixed scale of 0.8 on all axes, while E_TANK_MG and
			// E_PLANE get 0.6 times Scale, so Scale 1 gives 0.6.
			if(IDTool.GetTotalType(WeaponId) == TypeDefine.E_CAR_MG)
			{
				ShadowTrans.localScale = Vector3.one * 0.8f;
			}
			else if(IDTool.GetTotalType(WeaponId) == TypeDefine.E_TANK_MG || IDTool.GetTotalType(WeaponId) == TypeDefine.E_PLANE)
			{
				ShadowTrans.localScale = Vector3.one * 0.6f * Scale;
			}
		}
	}
	

	
	public void HideShadow()
	{
		IsShadow = false;
		// ShowShadow must already have created ShadowTrans.
		ShadowTrans.gameObject.SetActive(false);
	}
	
	public void ShowSelectedEffect()
	{
		if(SelectedEffectSprite == null)
		{
			return;
		}
        SelectedEffectSprite.SetActive(true);
    }

	
	public void HideSelectedEffect()
	{
		if(SelectedEffectSprite == null)
		{
			return;
		}
        SelectedEffectSprite.SetActive(false);
	}
}
