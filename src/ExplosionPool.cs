/*
 * Lazily created singleton around the PoolManager pool named ExplosionPool. Each Place method
 * spawns a named prefab at a position with unit scale, then passes it to a component on the
 * instance. PlaceExplosion, PlaceCanonExplosion and PlaceGunEyeEffect start the instance's
 * three-second self-despawn through ExplosionRcycle, which calls Recycle here. The other Place
 * methods leave despawning to the caller or to the spawned component. GetNameById maps a weapon id
 * to the prefab name these methods expect.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;
using System.Collections.Generic;

public class ExplosionPool{
	private  PathologicalGames.SpawnPool ExplosionManageerPool;
		
	
	/// <summary>
	/// Private, so instances come only from Instances. The pool lookup runs here, so the
	/// ExplosionPool pool must already be registered with PoolManager when Instances is first read.
	/// </summary>
	private ExplosionPool()
	{
		Init();
	}
	private static ExplosionPool ExplosionPoolSingle = null;
	//初始化
	public void Init()
	{
		// Calling this again rebinds to whatever pool is registered under that name at the time of
		// the call.
		ExplosionManageerPool = PathologicalGames.PoolManager.Pools["ExplosionPool"];		
	}
	public static ExplosionPool Instances
	{
		get 
		{ 
			if (ExplosionPoolSingle == null) 
			{ 
				ExplosionPoolSingle = new ExplosionPool();
			}
			return ExplosionPoolSingle; 
		}
	}
	public void PlaceExplosion(Vector3 pos,string name, int id)
	{
         
		Transform Instace = ExplosionManageerPool.Spawn(name);
		Instace.localScale = new Vector3(1,1,1);
		Instace.position = pos;
		Instace.gameObject.SetActive(true);
		// ExplosionRcycle despawns this instance three seconds after spawning.
		Instace.GetComponent<ExplosionRcycle>().Recycle();
	}
	public void PlaceGolden(Vector3 pos, string name, string text)
	{
		Transform Instace = ExplosionManageerPool.Spawn(name);
		Instace.localScale = new Vector3(1,1,1);
		Instace.position = pos;
		Instace.gameObject.SetActive(true);
		GoldenEffect gf = Instace.GetComponent<GoldenEffect>();
		gf.PositionEffect(text);
	}
	public void PlaceCanonExplosion(Vector3 pos,string name, int id, bool isdamage)
	{
         
		Transform Instace = ExplosionManageerPool.Spawn(name);
		Instace.localScale = new Vector3(1,1,1);
		Instace.position = pos;
		Instace.gameObject.SetActive(true);
		Instace.GetComponent<ExplosionRcycle>().Recycle();
		// Recycle only starts a coroutine, so SetAttribute still runs in this frame, before the
		// delayed despawn.
		Instace.GetComponent<CannonExplosionDamage>().SetAttribute(id,isdamage);
	}
	public void PlaceExplosionNotRecycle(Vector3 pos,string name)
	{
		Transform Instace = ExplosionManageerPool.Spawn(name);
		Instace.localScale = new Vector3(1,1,1);
		Instace.position = pos;
		Instace.gameObject.SetActive(true);
		AudioManger.Instance.Play("Explode");
	}
	public void PlaceGunEyeEffect(Vector3 pos,Vector3 dir,string name)
	{
		Transform Instace = ExplosionManageerPool.Spawn(name);
		Instace.localScale = new Vector3(1,1,1);
		Instace.position = pos;
		// Points the effect's local up axis along dir; callers pass the muzzle child's up for
		// muzzle flashes.
		Instace.up = dir;
		Instace.gameObject.SetActive(true);
		Instace.GetComponent<ExplosionRcycle>().Recycle();
	}
	
	public void PlaceFadeEffect(Vector3 pos, string name)
	{
		Transform Instace = ExplosionManageerPool.Spawn(name);
		Instace.localScale = new Vector3(1,1,1);
		Instace.position = pos;
		// Unlike the other Place methods, this one does not activate the instance or schedule a
		// recycle. Everything after positioning is handed to FadeEffect.Effect.
		Instace.GetComponent<FadeEffect>().Effect() ;
	}
	
	/// <summary>
	/// This class is not a MonoBehaviour, so the one-second despawn happens only if this is passed
	/// to StartCoroutine on some component.
	/// </summary>
	public IEnumerator ShowCannonTarget(Vector3 pos,string name)
	{
		Transform Instace = ExplosionManageerPool.Spawn(name);
		Instace.localScale = new Vector3(1,1,1);
		Instace.position = pos;
		yield return new WaitForSeconds(1);
		Recycle(Instace);
	}
	
	/// <summary>
	/// Scale and activation are left as the pool gives them. The caller holds the returned
	/// transform and despawns it through Recycle.
	/// </summary>
	public Transform PlaceMineParticle(Vector3 pos,string name)
	{
		Transform Instace = ExplosionManageerPool.Spawn(name);
		Instace.position = pos;
		return Instace;
	}
	public void Recycle(Transform Obj)
	{
		ExplosionManageerPool.Despawn(Obj);
	}
	public void RecycleAll()
	{
		// Despawns every instance of this pool, including ones whose delayed recycle coroutines
		// are still pending.
		ExplosionManageerPool.DespawnAll();
	}
	/// <summary>
	/// Base ids are checked first, then self, then enemy. Self ids fall back to SelfCarExplosion
	/// and unlisted enemy types to BossExplosion. An id matching none of the three yields
	/// string.Empty.
	/// </summary>
	public string GetNameById(int Id)
	{
		if(IDTool.IsBase(Id))
			return "BaseExplosion";
		if(IDTool.IsSelf(Id))
		{
			switch(IDTool.GetWeaponType(Id))
			{
			//car
			case TypeDefine.WEAPON_TYPE_CAR:
				return "SelfCarExplosion";
			//tank
			case TypeDefine.WEAPON_TYPE_TANK:
				return "SelfTankExplosion";
			//plane
			case TypeDefine.WEAPON_TYPE_PLANE:
				return "SelfPlaneExplosion";
			case 4:
				return "MineCarExplosion";
			default:
				return "SelfCarExplosion";
			}
		}
		else if(IDTool.IsEnemy(Id))
		{
			switch(IDTool.GetTotalType(Id))
			{
			case TypeDefine.E_CAR_MG:
				return "EnemyCarExplosion";
				
			case TypeDefine.E_CAR_BUILDER:
				return "EnemyCarExplosion";
				
			case TypeDefine.E_CAR_ARM:
				return "EnemyMidExplosion";
				
			case TypeDefine.E_TANK_MG:
				return "EnemyCarExplosion";
				
			case TypeDefine.E_TANK_SNI:
				return "EnemyCarExplosion";
				
			case TypeDefine.E_TANK_ARM:
				return "EnemyMidExplosion";
				
			case TypeDefine.E_PLANE:
				return "EnemyCarExplosion";
				
			case TypeDefine.E_PLANE_TANK:
				return "EnemyCarExplosion";
				
			case TypeDefine.E_PLANE_BOMB:
				return "EnemyMidExplosion";
				
			default:
				return "BossExplosion";
					
			}
		}
		return string.Empty;
	}
}
