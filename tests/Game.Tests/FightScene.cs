using PathologicalGames;
using UnityEngine;

// The FightScene objects the fight scripts look up by name (the camera with LinesGL, GameMap,
// EnemyPosition, PlanePatrolRoad, GameControl and the pools WeaponPool, BulletPool and
// ExplosionPool with the prefabs they spawn), and builders for the bases and targets a test puts on
// the field.
public static class FightScene
{
	public static MapMoveManager Map;
	public static EnemyPostion Positions;
	public static SpawnPool WeaponPool;
	public static SpawnPool BulletPool;

	// A fresh fight: the local player's record, the scene objects and one frame so that Start ran.
	public static void Lay()
	{
		Host.Start();
		Host.Player();
		EngineHost.AddPrefab("Audio/AudioController", EngineHost.NewPrefab("AudioController").AddComponent<AudioController>().gameObject);

		GameObject cam = Host.Obj("tk2dCamera");
		cam.transform.position = new Vector3(0, 0, -10);
		cam.AddComponent<Camera>();
		cam.AddComponent<tk2dCamera>();
		LinesGL lines = cam.AddComponent<LinesGL>();
		lines.CirclePointPrefable = EngineHost.NewPrefab("CirclePoint").AddComponent<tk2dSprite>().transform;
		lines.CirclePointPanel = Host.Obj("CirclePointPanel", cam.transform).transform;
		lines.CircleColor = new Color[] { Color.white, Color.white, Color.white, Color.white };
		cam.AddComponent<HurtEffect>().HurtEffectObj = Host.Obj("Hurt", cam.transform);
		EngineHost.Place(cam);

		Map = Host.Add<MapMoveManager>("GameMap");
		EngineHost.Place(Map.gameObject);
		EngineHost.Place(Host.Obj("GameControl").AddComponent<GameControl>().gameObject);

		// Formation points along the top of the map, unit start points along the bottom.
		Positions = Host.Add<EnemyPostion>("EnemyPosition");
		Positions.InitFormationPos = Points("Formation", Positions.transform, 8, 300);
		Positions.BaseWeaponStartPos = Points("Start", Positions.transform, 8, -300);
		EngineHost.Place(Positions.gameObject);

		PlanePatrolRoad road = Host.Add<PlanePatrolRoad>("PlanePatrolRoad");
		road.TransPoint = Points("Patrol", road.transform, 4, 100);
		EngineHost.Place(road.gameObject);

		WeaponPool = Pool("WeaponPool");
		WeaponPool.AddPrefab(Unit("CarWeapon", false));
		WeaponPool.AddPrefab(Unit("FireWeapon", false));
		WeaponPool.AddPrefab(Unit("PlaneWeapon", true));
		WeaponPool.AddPrefab(EngineHost.NewPrefab("Formation").AddComponent<WeaponFormation>().transform);
		WeaponPool.AddPrefab(EngineHost.NewPrefab("GuidPoint").transform);
		WeaponPool.AddPrefab(EngineHost.NewPrefab("EnptyObject").transform);
		WeaponPool.AddPrefab(EngineHost.NewPrefab("SelfShadow").AddComponent<tk2dSprite>().transform);

		BulletPool = Pool("BulletPool");
		BulletPool.AddPrefab(Bullet<MachineGun>("MachineGun"));
		BulletPool.AddPrefab(Bullet<MissileBullet>("DaoDanPrefable"));
		// The beam reaches across the field.
		Transform laser = Bullet<Laser>(BaseData.Instance.GetBulletName(106151));
		laser.GetComponent<SphereCollider>().radius = 1000;
		Host.Obj("Body", laser);
		BulletPool.AddPrefab(laser);

		Pool("ExplosionPool");
		EngineHost.RunFrames(1);
	}

	// A building of the "Base" kind at a build spot, wired as the prefab is, not yet built.
	public static T Building<T>(string name) where T : IBase
	{
		GameObject go = Host.Obj(name);
		go.tag = "Base";
		go.AddComponent<BoxCollider>();
		go.AddComponent<tk2dUIItem>();
		go.AddComponent<BasePlatform>();
		T b = go.AddComponent<T>();
		b.ShadowSprit = Host.Add<tk2dSprite>("Shadow", go.transform);
		b.BodySprite = Host.Add<tk2dSprite>("Body", go.transform);
		b.BloodTras = Host.Obj("Blood", go.transform).transform;
		b.Guns = Host.Obj("Guns", go.transform).transform;
		for (int i = 0; i < 5; i++)
			Host.Obj("Fire", Host.Add<tk2dSprite>("Gun" + i, b.Guns).transform);
		b.Stars = Host.Obj("Stars", go.transform).transform;
		for (int i = 0; i < 5; i++)
			Host.Obj("Star" + i, b.Stars);
		b.UpgradeTips = Host.Obj("UpgradeTips", go.transform);

		BaseBuildingWeaponDamageCal cal = go.AddComponent<BaseBuildingWeaponDamageCal>();
		cal.MyBase = b;
		cal.BaseSpriteObj = b.BodySprite.gameObject;
		cal.Guns = b.Guns;
		cal.Bloodtk2dClippedSprite = Host.Add<tk2dClippedSprite>("Bar", b.BloodTras);
		cal.Fire = Host.Obj("BaseFire", go.transform);
		b.DamageCal = cal;

		Base unitBase = b as Base;
		if (unitBase != null)
		{
			unitBase.ParticleObj = Host.Obj("Particle", go.transform);
			unitBase.ParticleEffect = unitBase.ParticleObj.AddComponent<ParticleSystem>();
		}
		return b;
	}

	// An enemy unit standing at pos, as the damage code sees it.
	public static Weapon Enemy(int id, Vector3 pos)
	{
		GameObject go = Host.Obj("Enemy");
		go.tag = "EnemyWeapon";
		go.transform.position = pos;
		Shape(go, 30);
		Weapon w = go.AddComponent<Weapon>();
		w.Id = id;
		EnemyWeaponDamageCal cal = go.AddComponent<EnemyWeaponDamageCal>();
		cal.WeaponBlood = Host.Obj("Blood", go.transform);
		cal.Bloodtk2dClippedSprite = Host.Add<tk2dClippedSprite>("Bar", cal.WeaponBlood.transform);
		w.DamageCal = cal;
		EngineHost.Place(go);
		cal.SetData(id, 0);
		return w;
	}

	static SpawnPool Pool(string name)
	{
		SpawnPool pool = Host.Add<SpawnPool>(name);
		EngineHost.Place(pool.gameObject);
		return pool;
	}

	static Transform[] Points(string name, Transform parent, int count, float y)
	{
		Transform[] points = new Transform[count];
		for (int i = 0; i < count; i++)
		{
			points[i] = Host.Obj(name + i, parent).transform;
			points[i].position = new Vector3(-350 + 100 * i, y, 0);
		}
		return points;
	}

	static Transform Bullet<T>(string name) where T : Component
	{
		GameObject go = EngineHost.NewPrefab(name);
		Shape(go, 5).isTrigger = true;
		go.AddComponent<T>();
		return go.transform;
	}

	// The parts every own unit has: its collider, weapon, move, shape, blood bar and damage table.
	public static W Body<W, M>(GameObject go) where W : Weapon where M : WeaponMove
	{
		go.tag = "SelfWeapon";
		Shape(go, 30);
		W w = go.AddComponent<W>();
		w.Move = go.AddComponent<M>();
		w.Move.MyWeapon = w;
		w.Shape = go.AddComponent<WeaponShape>();
		w.Shape.WeaponSprite = go.AddComponent<tk2dSprite>();
		w.Shape.AnimController = go.AddComponent<tk2dSpriteAnimator>();
		w.WeaponBlood = Host.Obj("Blood", go.transform);
		SelfWeaponDamageCal cal = go.AddComponent<SelfWeaponDamageCal>();
		cal.MyWeapon = w;
		cal.WeaponBlood = w.WeaponBlood;
		cal.Bloodtk2dClippedSprite = Host.Add<tk2dClippedSprite>("Bar", w.WeaponBlood.transform);
		w.DamageCal = cal;
		return w;
	}

	// A body's collider of that radius.
	public static SphereCollider Shape(GameObject go, float radius)
	{
		SphereCollider c = go.AddComponent<SphereCollider>();
		c.radius = radius;
		return c;
	}

	// An own unit prefab. Planes carry one missile head, with the scope, launcher and reloader.
	static Transform Unit(string name, bool plane)
	{
		GameObject go = EngineHost.NewPrefab(name);
		Weapon w = plane ? Body<Weapon, PlaneMove>(go) : Body<Weapon, WeaponMove>(go);
		if (plane)
		{
			w.Heads = w.Shape.Heads = Host.Obj("Heads", go.transform).transform;
			GameObject head = Host.Obj("Head0", w.Heads);
			Host.Obj("FirePos", head.transform);
			head.AddComponent<SphereCollider>().isTrigger = true;
			WeaponMissieAttack attack = head.AddComponent<WeaponMissieAttack>();
			SelfWeaponScope scope = head.AddComponent<SelfWeaponScope>();
			scope.WeaponScript = w;
			scope.Attack = attack;
			CheckMissile reload = head.AddComponent<CheckMissile>();
			reload.weapon = w;
			reload.MissiAttack = attack;
		}
		return go.transform;
	}
}
