/*
 * Spawns pooled projectiles for the game's weapons from one PathologicalGames SpawnPool named
 * "BulletPool" and takes them back. Most Place methods follow the same path: pick a prefab name,
 * Spawn it, activate it, set its physics layer from the attacker id through SetLayer, reset scale
 * and position, then hand the attack data to that projectile component's SetAttribute. The class
 * is a lazy singleton reached through Instace, and the fields name, instace, bullet and
 * BulletSprite are scratch that each call overwrites. Projectiles come back through Recycle.
 * Missiles are the exception: PlaceMissile parks them on a launcher, and a later MissieFire call
 * launches them.
 */
using UnityEngine; 
using PathologicalGames;
public class BulletPool
{
	/// <summary>
	/// The SpawnPool cached by Init; all spawns and despawns in this class go through it.
	/// </summary>
	private SpawnPool BulletManageerPool;
	private int BulletCount;
	/// <summary>
	/// Private, so the only instance is the one Instace creates. It calls Init at once, so the pool
	/// and the scene object named BulletPool must already exist on first access.
	/// </summary>
	private BulletPool() 
	{
		Init();
	}
	private static BulletPool m_BulletPool=null;

	
	private enum AttackType
	{
		Ordinary,     //普通武器 
		SPitfire,     //喷火武器
		Missile,      //导弹武器
		SniperGun,    //狙击武器
		MachineGun,   //机枪
		LaserBoss,    //激光炮台
	}
	
	/// <summary>
	/// 子弹威力等级
	/// </summary>
	private enum BulletLevel
	{
		/// <summary>
		/// Ordinal values 0 to 4 are the range SetBulletType casts the tens digit of an attack id
		/// into.
		/// </summary>
		LevelOne,
		LevelTwo,
		LevelThree,
		LevelFour,
		LevelFive,
	}
	/// <summary>
	/// 子弹的种类
	/// </summary>
	private AttackType CurAttackType;

	/// <summary>
	/// 当前子弹等级
	/// </summary>
	private BulletLevel CurBulletType;
	
	/// <summary>
	/// 默认位置
	/// </summary>
	private Vector3 Init_Pos=new Vector3(-1000,-1000,0);
	
	private string name=string.Empty;
	
	/// <summary>
	/// 子弹存放面板
	/// </summary>
	private GameObject BulletPanel;
	
	private tk2dSprite BulletSprite;
	
	private BaseBullet bullet;
	
	/// <summary>
	/// 实例
	/// </summary>
	private Transform instace;
	
	/// <summary>
	/// 初始化
	/// </summary>
	public void Init()
	{
		// Both lookups run from the constructor and are cached. BulletPanel is the parent that
		// MissieFire moves launched missiles under.
		BulletManageerPool=PoolManager.Pools["BulletPool"];
		BulletPanel=GameObject.Find("BulletPool");
	}
	
	/// <summary>
	/// 创建轰炸机子弹
	/// </summary>
	/// <param name="target">目标</param>
	/// <param name="Pos">位置</param>
	/// <param name="Attack">攻击力</param>
	public void PlaceBomberBullet(int attackid,GameObject target,Vector3 Pos,WeaponAttack Attack)
	{
		// This path leaves position, rotation and scale as the pooled instance already has them,
		// passing Pos only to SetAttribute.
		name="BomberBullet"; 
		instace = BulletManageerPool.Spawn(name);
		instace.gameObject.SetActive(true);
		SetLayer(attackid,instace.gameObject);
		bullet=instace.GetComponent<BomberBullet>();
		bullet.SetAttribute(attackid, target, Pos, Attack);
	}
	
	/// <summary>
	/// 创建普通武器子弹
	/// </summary>
	/// <param name="target">目标</param>
	/// <param name="Pos">位置</param>
	/// <param name="Attack">攻击力</param>
	public void PlaceOrdinaryBullet(int attackid,GameObject target,Vector3 Pos,WeaponAttack Attack)
	{
		
		// The prefab depends on side: ids that IDTool.IsEnemy accepts get EnemyCarBullet, and any
		// other id gets SelfCarBullet. The sprite is then swapped per attack id using the name
		// from AttackerData.
		if(IDTool.IsEnemy(attackid))
			name="EnemyCarBullet";
		else
			name="SelfCarBullet";
		
		instace=BulletManageerPool.Spawn(name);
		instace.gameObject.SetActive(true);
		SetLayer(attackid,instace.gameObject);
		BulletSprite=instace.GetComponentInChildren<tk2dSprite>();
		BulletSprite.SetSprite(AttackerData.Instance.GetBulletName(attackid));
		instace.localScale=new Vector3(1,1,1); 
		bullet=instace.GetComponent<OrdinaryBullet>();

		// Position and heading are set before SetAttribute, so the bullet starts at Pos pointing
		// along the firing weapon's up axis.
		instace.position=Pos;
		instace.up=Attack.transform.up;
		bullet.SetAttribute(attackid,target,Pos,Attack);
	}
	
	/// <summary>
	/// 导弹除火
	/// </summary>
	/// <param name="target">目标</param>
	/// <param name="missileattack">导弹发射</param>
	public void MissieFire(GameObject target,WeaponMissieAttack missileattack)
	{
		MissileBullet missile=null;
		// Only missiles still active in the hierarchy are launched. Each one is moved from its
		// launcher to BulletPanel so it stops following the weapon, then fired at target. The list
		// is cleared afterwards, inactive entries included, so a later call only sees missiles
		// placed after this one.
		for(int i=0;i<missileattack.MisiieList.Count;i++)
		{
			if(!missileattack.MisiieList[i].gameObject.activeInHierarchy)
				continue;
			missileattack.MisiieList[i].parent=BulletPanel.transform;	
			missile = missileattack.MisiieList[i].GetComponent<MissileBullet>();		
			missile.Fire (target, missileattack);			
		}
		missileattack.MisiieList.Clear();
	}
	
	/// <summary>
	/// 放置导弹子弹
	/// </summary>
	/// <param name="target">目标</param>
	/// <param name="Pos"></param>
	/// <param name="Attack">Attack.</param>
	public void PlaceMissile(int attackid,GameObject target,Vector3 Pos,Transform parentnode,WeaponMissieAttack missileattack)
	{
		// Unlike other bullets, the missile is parented to parentnode with Pos as a local offset
		// and lined up with that node. It is then queued in MisiieList without firing and waits
		// there for MissieFire. SetAttribute receives a null attack.
		name="DaoDanPrefable"; 
		instace = BulletManageerPool.Spawn(name);
		
		instace.parent=parentnode;
		instace.gameObject.SetActive(true);
		SetLayer(attackid,instace.gameObject);
		instace.localScale=new Vector3(1,1,1); 
		bullet = instace.GetComponent<MissileBullet>();
		instace.localPosition=Pos;
		instace.up=parentnode.up;
		
		bullet.SetAttribute(attackid,target,Pos,null);
		missileattack.MisiieList.Add(instace);
	}
	
	/// <summary>
	/// 放置喷火枪子弹
	/// </summary>
	/// <param name="target">目标</param>
	/// <param name="Pos">位置</param>
	/// <param name="Attack">攻击力</param>
	public void PlaceSPitfire(int attackid,GameObject target,Vector3 Pos,WeaponAttack Attack)
	{
		SetBulletType(attackid); 
		name=   AttackerData.Instance.GetBulletName(attackid);
		instace = BulletManageerPool.Spawn(name);
		instace.gameObject.SetActive(true);
		SetLayer(attackid,instace.gameObject);
		instace.localScale=new Vector3(1,1,1); 
		bullet = instace.GetComponent<SPitfire>();
		
		instace.position=Pos;
		instace.up=Attack.transform.up;
		bullet.SetAttribute(attackid,target,Pos,Attack);
	}
	
	/// <summary>
	/// 放置狙击枪子弹
	/// </summary>
	/// <param name="target">目标</param>
	/// <param name="Pos">位置</param>
	/// <param name="Attack">攻击力</param>
	public void PlaceSniperGun(int attackid,GameObject target,Vector3 Pos,WeaponAttack Attack)
	{ 
		name = 	AttackerData.Instance.GetBulletName(attackid);
		instace = BulletManageerPool.Spawn(name);
		instace.gameObject.SetActive(true);
		SetLayer(attackid,instace.gameObject);
		instace.localScale=new Vector3(1,1,1); 
		bullet = instace.GetComponent<SniperGun>();
		instace.position=Pos;
		instace.up=Attack.transform.up;
		bullet.SetAttribute(attackid,target,Pos,Attack); 
	}

	/// <summary> 
	/// 放置机枪子弹
	/// </summary>
	/// <param name="target">目标</param>
	/// <param name="Pos">位置</param>
	/// <param name="Attack">攻击力</param>
	public void PlaceMachineGun(int attackid,GameObject target,Vector3 Pos,WeaponAttack Attack)
	{
		// Only layer and scale are set here; position and heading are not touched, and Pos goes
		// only to SetAttribute.
		name="MachineGun";  
		instace = BulletManageerPool.Spawn(name);
		SetLayer(attackid,instace.gameObject);
		instace.localScale=new Vector3(1,1,1); 
		bullet=instace.GetComponent<MachineGun>();
		 

		bullet.SetAttribute(attackid,target,Pos,Attack);
	}
	
	/// <summary>
	/// 放置激光炮台
	/// </summary>
	/// <param name="target">目标</param>
	/// <param name="Pos">位置</param>
	/// <param name="Attack">攻击力</param>
	public void PlaceLaserBoss(int attackid,GameObject target,Vector3 Pos,WeaponAttack Attack)
	{ 
		// Placed at Pos without a heading; LaserBoss.SetAttribute itself turns the beam to the
		// weapon's up axis.
		name="LaserBoss";  
		instace = BulletManageerPool.Spawn(name);
		instace.gameObject.SetActive(true);
		SetLayer(attackid,instace.gameObject);
		instace.localScale=new Vector3(1,1,1); 
		bullet=instace.GetComponent<LaserBoss>();
		instace.position=Pos; 
		 
		bullet.SetAttribute(attackid,target,Pos,Attack);
	}
	
	/// <summary>
	/// 放置散弹子弹
	/// </summary>
	/// <param name="target">目标</param>
	/// <param name="Pos">位置</param>
	/// <param name="Attack">攻击力</param>
	public void PlaceShotgun(int attackid,GameObject target,Vector3 Pos,WeaponAttack Attack)
	{ 
		// All five levels spawn the same ring of 15 pellets at Pos. A tens digit of 5 to 9 matches
		// no case, and the default branch spawns nothing.
		SetBulletType(attackid);
		name="Shotgun";  
		switch(CurBulletType)
		{
		case BulletLevel.LevelOne:
			for(int i=0;i<15;i++)
			{ 
				instace = BulletManageerPool.Spawn(name);
				instace.gameObject.SetActive(true);
				SetLayer(attackid,instace.gameObject);
				instace.localScale=new Vector3(1,1,1);  
				bullet=instace.GetComponent<Shotgun>();
				instace.position=Pos;
				// Vector3.forward*360/15*i turns each pellet by 24 degrees per index about z, so i
				// from 0 to 14 covers 0 to 336 degrees.
				instace.transform.Rotate(Vector3.forward*360/15*i);
				bullet.SetAttribute(attackid,target,Pos,Attack);
			}
			break;
		case BulletLevel.LevelTwo:
			for(int i=0;i<15;i++)
			{
				
				instace = BulletManageerPool.Spawn(name);
				instace.gameObject.SetActive(true);
				SetLayer(attackid,instace.gameObject);
				instace.localScale=new Vector3(1,1,1);  
				bullet=instace.GetComponent<Shotgun>();
				instace.position=Pos;
				instace.transform.Rotate(Vector3.forward*360/15*i);
				bullet.SetAttribute(attackid,target,Pos,Attack);
			}
			break;
		case BulletLevel.LevelThree:
			for(int i=0;i<15;i++)
			{ 
				instace = BulletManageerPool.Spawn(name);
				instace.gameObject.SetActive(true);
				SetLayer(attackid,instace.gameObject);
				instace.localScale=new Vector3(1,1,1);  
				bullet=instace.GetComponent<Shotgun>();
				instace.position=Pos; 
				instace.transform.Rotate(Vector3.forward*360/15*i);
				bullet.SetAttribute(attackid,target,Pos, Attack);
			}
			break;
		case BulletLevel.LevelFour:
			for(int i=0;i<15;i++)
			{ 
				instace = BulletManageerPool.Spawn(name);
				instace.gameObject.SetActive(true);
				SetLayer(attackid,instace.gameObject);
				instace.localScale=new Vector3(1,1,1);  
				bullet=instace.GetComponent<Shotgun>();
				instace.position=Pos; 
				instace.transform.Rotate(Vector3.forward*360/15*i);
				bullet.SetAttribute(attackid,target,Pos, Attack);
			}
			break;
		case BulletLevel.LevelFive:
			for(int i=0;i<15;i++)
			{ 
				instace = BulletManageerPool.Spawn(name);
				instace.gameObject.SetActive(true);
				SetLayer(attackid,instace.gameObject);
				instace.localScale=new Vector3(1,1,1);  
				bullet=instace.GetComponent<Shotgun>();
				instace.position=Pos; 
				instace.transform.Rotate(Vector3.forward*360/15*i);
				bullet.SetAttribute(attackid,target,Pos, Attack);
			}
			break;
		default:
			break;
		}
	}
	

	/// <summary>
	/// 放置自毁武器的子弹
	/// </summary>
	/// <param name="target">目标.</param>
	/// <param name="Pos">Position.</param>
	/// <param name="Attack">Attack script.</param>
	public void PlaceSelfExplosion(int attackid , GameObject target , Vector3 Pos , WeaponAttack Attack)
	{
		name = "SelfExplosion";
		instace = BulletManageerPool.Spawn(name);
		instace.gameObject.SetActive (true);
		SetLayer (attackid, instace.gameObject);;
		instace.localScale = new Vector3 (1,1,1);
		bullet = instace.GetComponent<SelfExplosion>();
		instace.position = Pos;

		bullet.SetAttribute (attackid,target,Pos,Attack);
	}

	/// <summary>
	/// 放置炮弹子弹
	/// </summary> 
	/// <param name="targetPos">目标</param>
	/// <param name="Pos">位置</param>
	/// <param name="Attack">攻击力</param>
	public void PlaceCanonBullet(int attackid , Vector3 targetPos , Vector3 Pos, CannonAttack Attack)
	{
		// The prefab is always "Cannon". Position is set before Cannon.SetAttribute because that
		// method measures flight distance from the shell's current position.
		Cannon CannonScript=null;
		name=   BaseData.Instance.GetBulletName(attackid);
		name = "Cannon";
		instace = BulletManageerPool.Spawn(name);
		instace.gameObject.SetActive(true);
		SetLayer(attackid,instace.gameObject); 
		instace.localScale=new Vector3(1,1,1); 
		CannonScript = instace.GetComponent<Cannon>();

		instace.position=Pos;  
		CannonScript.SetAttribute(attackid,targetPos,Pos,Attack);
	}

	/// <summary>
	/// 放置激光炮台
	/// </summary>
	/// <param name="target">目标</param>
	/// <param name="Pos">位置</param>
	/// <param name="Attack">攻击力</param>
	public void PlaceLaserBullet(int attackid,Vector3 Dir,Vector3 Pos,LaserPlatform laserplatform)
	{ 
		// Takes a direction instead of a target. Laser.SetAttribute aims along Dir and reads its
		// damage from laserplatform.
		Laser LaserScript=null;
		name=   BaseData.Instance.GetBulletName(attackid);
		instace = BulletManageerPool.Spawn(name);
		instace.gameObject.SetActive(true);
		SetLayer(attackid,instace.gameObject); 
		instace.localScale=new Vector3(1,1,1); 
		LaserScript = instace.GetComponent<Laser>();
		
		instace.position=Pos; 
		LaserScript.SetAttribute(attackid,Dir,Pos,laserplatform); 
	}
	
	/// <summary>
	/// Same steps as PlaceSniperGun: prefab name from AttackerData per attack id, heading from the
	/// weapon's up axis, and a PlaneBossBullet component.
	/// </summary>
	public void PlacePlaneBossBullet(int attackid ,GameObject target , Vector3 Pos , WeaponAttack Attack)
	{ 
		name=   AttackerData.Instance.GetBulletName(attackid);
		instace = BulletManageerPool.Spawn(name);
		instace.gameObject.SetActive(true);
		SetLayer(attackid,instace.gameObject); 
		instace.localScale=new Vector3(1,1,1); 
		bullet = instace.GetComponent<PlaneBossBullet>();
		
		instace.position=Pos;
		instace.up=Attack.transform.up;
		bullet.SetAttribute(attackid,target,Pos,Attack);
	}
	
	/// <summary>
	/// 设置子弹种类ID
	/// </summary>
	/// <param name="attackid">武器攻击ID</param>
	void SetBulletType(int attackid)
	{ 
		// Integer division drops the units digit and %10 keeps the next one. For example, attackid
		// 25 gives 2, which is LevelThree, and 1234 gives 3, which is LevelFour. The cast does not
		// check the range.
		CurBulletType=(BulletLevel)((attackid/10)%10);
	}
	
	
	/// <summary>
	/// 回收子弹实例
	/// </summary>
	/// <param name="Obj"></param>
	public void Recycle(GameObject Obj)
	{  
		// Parks the object at (-1000,-1000,0) before despawning, so it sits away from the play
		// area until it is spawned again.
		Obj.transform.position=Init_Pos; 
		BulletManageerPool.Despawn(Obj.transform);
	}
	
	public void Clear()
	{
		// Despawns every instance of the pool in one call, without the parking step that Recycle
		// does.
		BulletManageerPool.DespawnAll();
	}

	/// <summary>
	/// 设置层
	/// </summary>
	/// <param name="id">攻击者武器ID</param> 
	/// <param name="obj">更换层的对象</param>
	void SetLayer(int id , GameObject obj)
	{
		// Checked in this order, so the first match wins: ids IDTool.IsBase accepts get layer 12,
		// IsSelf gets 13, IsEnemy gets 14. An id matching none keeps the layer the pooled object
		// already had.
		if(IDTool.IsBase(id))
		{  
			obj.layer=12;
		}
		else if (IDTool.IsSelf(id))
		{
			obj.layer=13;
		}
		else if(IDTool.IsEnemy(id))
		{
			obj.layer=14;
		}
	}
	
	
	
	
	/// <summary>
	/// 实例
	/// </summary>
	public static BulletPool Instace
	{ 
		// Built on first read, which also runs Init through the constructor.
		get{ 
			if(m_BulletPool==null){			
				m_BulletPool=new BulletPool();
			}
			return m_BulletPool;
		}
	}	 
}
