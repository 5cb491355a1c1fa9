using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;
using Xunit;

// The fight at work: waves launched from the level's data, building and recycling on a build spot,
// combat through bullets and the damage table, cannons fired by a tap, and mining.
public class FightTests
{
	[Fact]
	public void WavesComeFromTheLevelAndTheLevelEndsWhenTheFieldIsClear()
	{
		FightField.Lay(11);
		int waves = 0;
		EnemyControl.WaveCallFunc += () => waves++;
		FightField.StartFight();

		Assert.Equal(1, GameControl.Instance.GetCurWave());
		Assert.Equal(3, GameControl.Instance.GetWaveCount());
		EngineHost.RunSeconds(11.5f);

		// One car per wave (formation 1), the third on a reverse attacking path (4, 3, 2, 1) that
		// leaves by start point 1, the last ring point it passed.
		List<EnemyWeapon> enemies = FightField.Enemies();
		Assert.Equal(3, waves);
		Assert.Equal(3, GameControl.Instance.GetCurWave());
		Assert.Equal(3, enemies.Count);
		Assert.All(enemies, e => Assert.Equal(211101, e.Id));
		List<Vector3> exitPath = enemies[2].Move.Path;
		Assert.True(Vector3.Distance(exitPath[exitPath.Count - 1], FightScene.Positions.StartPosition[1].position) < 150);
		Assert.False(GameControl.Instance.IsGameEnd);

		foreach (EnemyWeapon e in enemies)
			FightField.Hit(e, e.DamageCal.Hp);
		EngineHost.RunSeconds(8);

		Assert.True(GameControl.Instance.IsGameEnd);
		Assert.Equal(3, GameControl.Instance.KillEnemyCount);
		Assert.True(FightField.Bar.End.activeSelf);
		Assert.True(Debug.Errors.Count == 0, string.Join("\n", Debug.Errors));
	}

	[Fact]
	public void TheMainBaseGunShootsTheEnemiesDrivingAtIt()
	{
		FightField.Lay(1);
		FightField.StartFight();
		EngineHost.RunSeconds(0.1f);
		EnemyWeapon first = FightField.Enemies()[0];
		float full = first.DamageCal.Hp;
		for (int frame = 0; frame < 1500 && first.DamageCal.Hp == full; frame++)
			EngineHost.RunFrames(1);

		// The gun's scope saw it come into reach (300 and its own 30); the shot met it and killed it.
		Assert.True(first.DamageCal.Hp < full);
		Assert.True(Vector3.Distance(first.transform.position, FightField.MainBase.transform.position) < 330 + 100);
		Assert.Equal(1, GameControl.Instance.KillEnemyCount);
		Assert.True(Debug.Errors.Count == 0, string.Join("\n", Debug.Errors));
	}

	[Fact]
	public void BaseIsBuiltOnASpotForItsMineAndRecycledForPartOfIt()
	{
		FightField.Lay(6);
		FightField.StartFight();
		Assert.Equal(100, GameControl.Instance.GetCurMine());
		CreatBasePosition spot = FightField.Builds.Positions.transform.GetChild(2).GetComponent<CreatBasePosition>();

		spot.GetComponent<tk2dUIItem>().HostPress();
		EngineHost.RunSeconds(0.6f);
		CreatBaseItem carItem = FightField.Builds.BaseChooseList.GetChild(0).GetComponent<CreatBaseItem>();
		Assert.Equal("50", carItem.CostMine.text);
		carItem.GetComponent<tk2dUIItem>().HostPress();
		EngineHost.RunSeconds(0.2f);

		Base built = FightField.Builds.BaseList.transform.GetChild(0).GetComponent<Base>();
		Assert.Equal(50, GameControl.Instance.GetCurMine());
		Assert.False(spot.gameObject.activeSelf);
		Assert.True(built.gameObject.activeSelf);
		Assert.Equal(101101, built.BaseId);
		Assert.Equal(spot.transform.localPosition, built.transform.localPosition);

		built.GetComponent<tk2dUIItem>().HostPress();
		EngineHost.RunSeconds(0.6f);
		CreatBaseMenu menu = FightField.Builds.BaseMenu.GetComponent<CreatBaseMenu>();
		Assert.Equal("25", menu.RecycleGetNum.text);
		menu.Recycle.GetComponent<tk2dUIItem>().HostPress();

		Assert.Equal(75, GameControl.Instance.GetCurMine());
		Assert.False(built.gameObject.activeSelf);
		Assert.True(spot.gameObject.activeSelf);
		Assert.True(Debug.Errors.Count == 0, string.Join("\n", Debug.Errors));
	}

	[Fact]
	public void PlaneShotsAreCutByTheDamageTableAndTheKillPaysItsGold()
	{
		FightField.Lay(1);
		EnemyWeapon enemy = FightField.Enemy(211101, new Vector3(0, 150, 0));
		Weapon plane = FightField.Unit(113101, new Vector3(0, 0, 0));

		// The enemy is in the plane gun's reach; its shots fly out and meet it.
		float damage = plane.Heads.GetChild(0).GetComponent<WeaponAttack>().Damage;
		float afterFirst = 0;
		for (int frame = 0; frame < 700 && enemy.gameObject.activeSelf; frame++)
		{
			EngineHost.RunFrames(1);
			if (afterFirst == 0 && enemy.DamageCal.Hp < 20)
				afterFirst = enemy.DamageCal.Hp;
		}

		// Level 1 enemies keep a fifth of their 100 HP; a plane's shot is cut to a third on a car.
		Assert.Equal(20 - damage * 0.3333f, afterFirst, 3);
		Assert.False(enemy.gameObject.activeSelf);
		Assert.Equal(1, GameControl.Instance.KillEnemyCount);
		Assert.Equal(10, GameControl.Instance.GetGameGoldenNum());
		Assert.NotNull(GameObject.Find("EnemyCarExplosion(Clone)001"));
		Assert.True(Debug.Errors.Count == 0, string.Join("\n", Debug.Errors));
	}

	[Fact]
	public void TapOnTheMapFiresTheCannonAtThatPoint()
	{
		FightField.Lay(2);
		Base cannonBase = FightScene.Building<Base>("CannonBase");
		EngineHost.Place(cannonBase.gameObject);
		cannonBase.InitBase(new Vector3(0, -200, 0), 1, 105101);
		Vector3 target = new Vector3(200, 200, 0);
		EnemyWeapon enemy = FightField.Enemy(211101, target + new Vector3(30, 0, 0));

		FightField.Tap(target);
		EngineHost.RunSeconds(1.2f);

		Transform gun = cannonBase.Guns.GetChild(0);
		Assert.True(Vector3.Distance(gun.up, (target - gun.position).normalized) < 0.01f);
		GameObject blast = GameObject.Find("CannonExplosion(Clone)001");
		Assert.True(Vector3.Distance(blast.transform.position, target) < 1);
		Assert.True(gun.GetComponent<CannonAttack>().BCooldown);

		// The blast reaches the enemy 30 away: 60% of its damage and a share of the rest by distance.
		float range = BaseData.Instance.GetAttackRange(105101);
		float damage = BaseData.Instance.GetAttack(105101);
		Assert.Equal(100 - ((range - 30) / range * damage * 0.4f + damage * 0.6f), enemy.DamageCal.Hp, 3);
		Assert.True(Debug.Errors.Count == 0, string.Join("\n", Debug.Errors));
	}

	[Fact]
	public void MinersCarryOreHomeUntilTheDepositIsGone()
	{
		FightField.Lay(5, 100051);
		float changed = 0;
		GameControl.ChangeMineCount += (cur, max) => changed = cur;
		FightField.StartFight();
		Assert.Equal(100, GameControl.Instance.GetCurMine());
		Mine deposit = Object.FindObjectOfType<Mine>();
		MineWeaponFactory factory = FightField.MainBase.MineWeaponFactoryScript;

		// The miners drive to the deposit, fill up and drive home.
		for (int frame = 0; frame < 1500 && GameControl.Instance.GetCurMine() < 200; frame++)
			EngineHost.RunFrames(1);
		EngineHost.RunSeconds(3.1f);

		// Both loads are home and the emptied deposit has left the field; nobody goes back to it.
		Assert.Equal(200, GameControl.Instance.GetCurMine());
		Assert.Equal(200, changed);
		Assert.False(deposit.gameObject.activeSelf);
		Assert.Null(factory.TargetMineSup);
		for (int i = 0; i < factory.CurWeaponMaxCount; i++)
			Assert.True(Vector3.Distance(factory.WeaponList[i].Move.FormatGuidPoint.position, factory.WeaponList[i].Move.GuidPoint) < 1);
		Assert.True(Debug.Errors.Count == 0, string.Join("\n", Debug.Errors));
	}
}

// Builders of the FightScene parts beyond FightScene.cs: the level, the enemy units and their
// marks, effects and shots, the build spots with their menus and the main base, the start banner,
// the wave control and the deposits; and the input on the map.
public static class FightField
{
	public static CreatBaseManage Builds;
	public static MainBase MainBase;
	public static StartGameBar Bar;
	public static Transform EnemyPanel;

	// FightScene.Lay for the player's current level and main base, with what the fight's start
	// needs; GameControl holds the level as its set-up would.
	public static void Lay(int level, int mainBaseId = 100001)
	{
		FightScene.Lay();
		PlayerData.Instance.SetCurrentLevel(level);
		PlayerData.Instance.SetMainBaseState(mainBaseId);
		GameControl.Instance.InitCurLevel(level);
		FightScene.Positions.StartPosition = Ring("Start", 900, 8);
		FightScene.Positions.MiddlePosition = Ring("Middle", 500, 8);
		FightScene.Positions.MineSupPosition = Ring("MineSup", 300, 17);

		EnemyPanel = Host.Obj("EnemyPanel").transform;
		EngineHost.Place(EnemyPanel.gameObject);
		EngineHost.Place(Host.Obj("BulletPool"));
		Pool("EnemyMarkPool").AddPrefab(Mark());
		SpawnPool weapons = FightScene.WeaponPool;
		weapons.AddPrefab(Enemy("EnemyCarWeapon"));
		weapons.AddPrefab(EngineHost.NewPrefab("EnemyFormation").AddComponent<EnemyFormation>().transform);
		weapons.AddPrefab(EngineHost.NewPrefab("EnemyShadow").AddComponent<tk2dSprite>().transform);
		weapons.AddPrefab(Miner());
		weapons.AddPrefab(Deposit());
		weapons.AddPrefab(Supply());
		SpawnPool shots = FightScene.BulletPool;
		shots.AddPrefab(Shot<OrdinaryBullet>("EnemyCarBullet"));
		shots.AddPrefab(Shot<OrdinaryBullet>("SelfCarBullet"));
		shots.AddPrefab(Shot<PlaneBossBullet>("PlaneBossBullet"));
		Transform shell = Shot<Cannon>("Cannon");
		Host.Obj("Body", shell);
		shots.AddPrefab(shell);
		SpawnPool effects = PoolManager.Pools["ExplosionPool"];
		foreach (string name in new[] { "BaseExplosion", "SelfCarExplosion", "SelfTankExplosion", "SelfPlaneExplosion", "MineCarExplosion", "EnemyCarExplosion", "EnemyMidExplosion", "BossExplosion", "BaseFire", "MainBaseAddBlood", "NormalBaseAddBlood", "CannonQianYan", "EnemyCarQiangYan", "SelfCarQiangYan" })
			effects.AddPrefab(EngineHost.NewPrefab(name).AddComponent<ExplosionRcycle>().transform);
		foreach (string name in new[] { "Weak", "Filling" })
			effects.AddPrefab(EngineHost.NewPrefab(name).AddComponent<FadeEffect>().transform);
		foreach (string name in new[] { "CannonTarget", "GreenSmallMineParticle", "GreenMiddleMineParticle", "GreenBigMineParticle" })
			effects.AddPrefab(EngineHost.NewPrefab(name).transform);
		GameObject blast = EngineHost.NewPrefab("CannonExplosion");
		FightScene.Shape(blast, 60).isTrigger = true;
		blast.AddComponent<ExplosionRcycle>();
		blast.AddComponent<CannonExplosionDamage>();
		effects.AddPrefab(blast.transform);

		LayBuilds();
		LayStart();
		EngineHost.RunFrames(1);
	}

	// The fight starts as the HUD starts it: GameControl's set-up, then the banner, after which the
	// waves and the main base come.
	public static void StartFight()
	{
		GameControl.Instance.InitGameControl();
		EngineHost.RunSeconds(2.6f);
	}

	// An enemy unit from the pool, standing at pos, as its formation sets it up.
	public static EnemyWeapon Enemy(int id, Vector3 pos)
	{
		EnemyWeapon e = EnemyFactory.Instance.Create(id);
		e.transform.parent = EnemyPanel;
		e.transform.position = pos;
		e.SetData(id);
		e.DamageCal.Selfid = id;
		return e;
	}

	// The active enemies on the field, in the order they came.
	public static List<EnemyWeapon> Enemies()
	{
		List<EnemyWeapon> list = new List<EnemyWeapon>();
		foreach (Transform t in EnemyPanel)
			if (t.gameObject.activeSelf && t.GetComponent<EnemyWeapon>() != null)
				list.Add(t.GetComponent<EnemyWeapon>());
		return list;
	}

	// A hit of the main base's gun on an enemy.
	public static void Hit(EnemyWeapon enemy, float damage)
	{
		enemy.DamageCal.CalculateHp(damage, 100001, MainBase.transform);
	}

	// An own unit with one gun (scope and turret), standing at pos in a formation of its own.
	public static Weapon Unit(int id, Vector3 pos)
	{
		GameObject go = Host.Obj("Unit");
		go.transform.position = pos;
		Weapon w = FightScene.Body<Weapon, WeaponMove>(go);
		w.Heads = Host.Obj("Heads", go.transform).transform;
		Gun<SelfWeaponScope>(w, "Head0");
		EngineHost.Place(go);
		GameObject formation = Host.Obj("UnitFormation");
		w.Move.Formation = formation.AddComponent<WeaponFormation>();
		w.Move.FormatGuidPoint = Host.Obj("GuidPoint", formation.transform).transform;
		w.Move.FormatGuidPoint.position = pos;
		EngineHost.Place(formation);
		w.SetData(id);
		return w;
	}

	// A finger taps the map at a world point.
	public static void Tap(Vector3 point)
	{
		tk2dUIItem map = FightScene.Map.GetComponent<tk2dUIItem>();
		Input.mousePosition = Camera.main.WorldToScreenPoint(point);
		Input.SetMouseButton(0, true);
		map.HostDown();
		EngineHost.RunFrames(2);
		Input.SetMouseButton(0, false);
		EngineHost.RunFrames(2);
		map.HostRelease();
		map.gameObject.SendMessage("OnClick");
	}

	// The build spots of the level, the choose list and the base menu, the base slots and the main
	// base, all under CreatBaseManage; the map taps through it.
	static void LayBuilds()
	{
		GameObject root = Host.Obj("CreatBaseManage");
		Builds = root.AddComponent<CreatBaseManage>();
		Builds.GameMap = FightScene.Map;

		CreatBasePositionManage spots = Host.Add<CreatBasePositionManage>("Positions", root.transform);
		spots.creatBaseManage = Builds;
		Builds.Positions = spots;
		for (int i = 0; i < 6; i++)
		{
			GameObject spot = Host.Obj("Position0" + (i + 1), spots.transform);
			spot.transform.localPosition = new Vector3(-250 + 100 * i, -350, 0);
			spot.AddComponent<BoxCollider>();
			CreatBasePosition p = spot.AddComponent<CreatBasePosition>();
			p.TipsCreate = Host.Obj("TipsCreate", spot.transform);
			Button(spot, spot, "OnClick", "OnDown");
		}

		GameObject list = Host.Obj("BaseChooseList", root.transform);
		Builds.BaseChooseList = list.transform;
		list.AddComponent<CreatMenuAnimator>().MenuBack = Host.Add<tk2dSprite>("MenuBack", root.transform);
		list.AddComponent<CreatBaseItemManage>();
		for (int i = 0; i < 5; i++)
		{
			GameObject item = Host.Obj("BaseItem0" + i, list.transform);
			CreatBaseItem c = item.AddComponent<CreatBaseItem>();
			c.CostMine = Host.Add<tk2dTextMesh>("CostMine", item.transform);
			c.BaseItem = Host.Add<tk2dSprite>("BaseItem", item.transform);
			c.BaseItem.gameObject.AddComponent<BoxCollider>();
			c.Lock = Host.Add<tk2dSprite>("Lock", item.transform);
			Button(item, item, "OnClick", "OnDown");
			item.SetActive(false);
		}

		GameObject menuObj = Host.Obj("BaseMenu", root.transform);
		CreatMenuAnimator menuMotion = menuObj.AddComponent<CreatMenuAnimator>();
		menuMotion.MenuBack = Host.Add<tk2dSprite>("BaseMenuBack", root.transform);
		Builds.BaseMenu = menuMotion;
		CreatBaseMenu menu = menuObj.AddComponent<CreatBaseMenu>();
		menu.creatBaseManage = Builds;
		menu.Upgrade = Host.Add<tk2dSprite>("Upgrade", menuObj.transform);
		menu.Upgrade.gameObject.AddComponent<BoxCollider>();
		Button(menu.Upgrade.gameObject, menuObj, "UpgradeOnClick", "UpgradeOnDown");
		menu.UpgradeSprite = Host.Add<tk2dSprite>("UpgradeSprite", menu.Upgrade.transform);
		menu.MineBack = Host.Obj("MineBack", menu.Upgrade.transform);
		menu.UpgradeCostNum = Host.Add<tk2dTextMesh>("UpgradeCostNum", menu.MineBack.transform);
		menu.Recycle = Host.Obj("Recycle", menuObj.transform);
		menu.Recycle.AddComponent<BoxCollider>();
		Button(menu.Recycle, menuObj, "RecycleOnClick", "RecycleOnDown");
		menu.RecycleGetNum = Host.Add<tk2dTextMesh>("RecycleGetNum", menu.Recycle.transform);
		menu.LockRecycle = Host.Obj("LockRecycle", menu.Recycle.transform);
		menu.Upgrade.gameObject.SetActive(false);
		menu.Recycle.SetActive(false);

		CreatBaseListManage bases = Host.Add<CreatBaseListManage>("BaseList", root.transform);
		bases.creatBaseManage = Builds;
		Builds.BaseList = bases;
		for (int i = 0; i < 6; i++)
		{
			Base b = FightScene.Building<Base>("Base" + i);
			b.transform.parent = bases.transform;
			Button(b.gameObject, b.gameObject, "OnClick", "");
			b.gameObject.SetActive(false);
		}

		MainBase = FightScene.Building<MainBase>("MainBase");
		MainBase.transform.parent = root.transform;
		MainBase.WeaponFactoryScript = MainBase.gameObject.AddComponent<WeaponFactory>();
		MainBase.MineWeaponFactoryScript = MainBase.gameObject.AddComponent<MineWeaponFactory>();
		GameObject head = MainBase.Guns.GetChild(0).gameObject;
		head.AddComponent<WeaponMachieAttack>();
		head.AddComponent<BaseScope>();
		head.AddComponent<SphereCollider>();
		bases.MainBase = MainBase;
		Builds.MainBase = MainBase;

		FightScene.Map.creatBaseManage = Builds;
		Button(FightScene.Map.gameObject, FightScene.Map.gameObject, "OnClick", "OnDown");
		EngineHost.Place(root);
	}

	// The start banner and the wave control.
	static void LayStart()
	{
		GameObject barObj = Host.Obj("StartGameBar");
		Bar = barObj.AddComponent<StartGameBar>();
		Bar.Board = Host.Obj("Board", barObj.transform);
		Bar.TextLabel = Host.Add<tk2dTextMesh>("Level", Bar.Board.transform);
		Bar.Back = Host.Obj("Back", barObj.transform);
		Bar.DI = Host.Obj("DI", Bar.Board.transform).transform;
		Bar.Guan = Host.Obj("Guan", Bar.Board.transform).transform;
		Bar.LevelEffect = Host.Obj("LevelEffect", barObj.transform).transform;
		Host.Add<ParticleSystem>("GK", Bar.LevelEffect);
		Host.Obj("kaishi1", Bar.LevelEffect).SetActive(false);
		Host.Obj("kaishi2", Bar.LevelEffect).SetActive(false);
		Bar.Start = Host.Obj("Start", Bar.Board.transform);
		Bar.End = Host.Obj("End", Bar.Board.transform);
		EngineHost.Place(barObj);

		EnemyControl waves = Host.Add<EnemyControl>("EnemyControl");
		waves.EnemyPanel = EnemyPanel;
		waves.FightNextSection = Host.Obj("FightNextSection", waves.transform);
		EngineHost.Place(waves.gameObject);
	}

	static void Button(GameObject item, GameObject target, string click, string down)
	{
		tk2dUIItem button = item.GetComponent<tk2dUIItem>() ?? item.AddComponent<tk2dUIItem>();
		button.sendMessageTarget = target;
		button.SendMessageOnClickMethodName = click;
		button.SendMessageOnDownMethodName = down;
	}

	static Transform[] Ring(string name, float radius, int count)
	{
		GameObject ring = Host.Obj(name + "Ring");
		Transform[] points = new Transform[count];
		for (int i = 0; i < count; i++)
		{
			points[i] = Host.Obj(name + i, ring.transform).transform;
			float a = Mathf.PI / 2 - 2 * Mathf.PI * i / count;
			points[i].position = new Vector3(radius * Mathf.Cos(a), radius * Mathf.Sin(a), 0);
		}
		EngineHost.Place(ring);
		return points;
	}

	static SpawnPool Pool(string name)
	{
		SpawnPool pool = Host.Add<SpawnPool>(name);
		EngineHost.Place(pool.gameObject);
		return pool;
	}

	static Transform Shot<T>(string name) where T : Component
	{
		GameObject go = EngineHost.NewPrefab(name);
		FightScene.Shape(go, 5).isTrigger = true;
		go.AddComponent<T>();
		Host.Add<tk2dSprite>("Sprite", go.transform);
		return go.transform;
	}

	// A gun head: sprite, muzzle, reach, scope and turret.
	static void Gun<TScope>(Weapon w, string name) where TScope : WeaponScope
	{
		GameObject head = Host.Obj(name, w.Heads);
		head.AddComponent<tk2dSprite>();
		Host.Obj("FirePos", head.transform);
		head.AddComponent<SphereCollider>().isTrigger = true;
		TScope scope = head.AddComponent<TScope>();
		scope.WeaponScript = w;
		scope.Attack = head.AddComponent<WeaponNormalAttack>();
	}

	// An enemy unit prefab: body, shield, health bar, gun heads (none yet) and the edge mark.
	public static EnemyWeapon EnemyBody<M>(string name) where M : WeaponMove
	{
		GameObject go = EngineHost.NewPrefab(name);
		go.tag = "EnemyWeapon";
		FightScene.Shape(go, 30);
		EnemyWeapon w = go.AddComponent<EnemyWeapon>();
		w.Move = go.AddComponent<M>();
		w.Move.MyWeapon = w;
		w.Shape = go.AddComponent<WeaponShape>();
		w.Shape.WeaponSprite = go.AddComponent<tk2dSprite>();
		w.Shape.AnimController = go.AddComponent<tk2dSpriteAnimator>();
		w.Shield = Host.Obj("Shield", go.transform);
		EnemyWeaponDamageCal cal = go.AddComponent<EnemyWeaponDamageCal>();
		cal.WeaponBlood = Host.Obj("Blood", go.transform);
		cal.Bloodtk2dClippedSprite = Host.Add<tk2dClippedSprite>("Bar", cal.WeaponBlood.transform);
		w.DamageCal = cal;
		w.WeaponBlood = cal.WeaponBlood;
		w.Heads = Host.Obj("GunHeads", go.transform).transform;
		w.Shape.Heads = w.Heads;
		go.AddComponent<EnemyMarkMove>();
		return w;
	}

	// An enemy car: the body with one gun.
	static Transform Enemy(string name)
	{
		EnemyWeapon w = EnemyBody<EnemyStraightMove>(name);
		Gun<EnemyWeaponScope>(w, "Head0");
		return w.transform;
	}

	static Transform Mark()
	{
		GameObject go = EngineHost.NewPrefab("EnemyMark");
		EnemyMark mark = go.AddComponent<EnemyMark>();
		mark.EnemySprite = Host.Add<tk2dSprite>("Enemy", go.transform);
		mark.ShapeTran = Host.Obj("Shape", go.transform).transform;
		mark.CircleSprite = Host.Add<tk2dSprite>("Circle", mark.ShapeTran);
		mark.TriangleSprite = Host.Add<tk2dSprite>("Triangle", mark.ShapeTran);
		return go.transform;
	}

	static Transform Miner()
	{
		GameObject go = EngineHost.NewPrefab("MineWeapon");
		MineWeapon w = FightScene.Body<MineWeapon, MineWeaponMove>(go);
		go.collider.isTrigger = true;
		w.LittleMine = Host.Add<tk2dSprite>("LittleMine", go.transform).transform;
		w.ParticleEffect = Host.Add<ParticleSystem>("Particle", go.transform);
		return go.transform;
	}

	static Transform Deposit()
	{
		GameObject go = EngineHost.NewPrefab("Mine");
		go.tag = "Mine";
		FightScene.Shape(go, 25).isTrigger = true;
		Mine mine = go.AddComponent<Mine>();
		mine.ShapeSprite = go.AddComponent<tk2dSprite>();
		mine.SelectedEffectSprite = Host.Add<tk2dSprite>("Selected", go.transform).gameObject;
		mine.SelectedEffectSprite.AddComponent<MeshRenderer>();
		mine.WeaponBlood = Host.Obj("Blood", go.transform);
		SupplyDamageCal cal = go.AddComponent<SupplyDamageCal>();
		cal.MineScript = mine;
		cal.WeaponBlood = mine.WeaponBlood;
		cal.Bloodtk2dClippedSprite = Host.Add<tk2dClippedSprite>("Bar", mine.WeaponBlood.transform);
		mine.DamageCal = cal;
		return go.transform;
	}

	static Transform Supply()
	{
		GameObject go = EngineHost.NewPrefab("Supply");
		go.tag = "Supply";
		FightScene.Shape(go, 25).isTrigger = true;
		Supply sup = go.AddComponent<Supply>();
		sup.MyMove = go.AddComponent<Move>();
		sup.MySprite = go.AddComponent<tk2dSprite>();
		sup.SelectedEffectSprite = Host.Add<tk2dSprite>("Selected", go.transform).gameObject;
		sup.SelectedEffectSprite.AddComponent<MeshRenderer>();
		sup.ShadowTrans = Host.Add<tk2dSprite>("Shadow", go.transform).transform;
		sup.WeaponBlood = Host.Obj("Blood", go.transform);
		SupplyDamageCal cal = go.AddComponent<SupplyDamageCal>();
		cal.SupplyScript = sup;
		cal.WeaponBlood = sup.WeaponBlood;
		cal.Bloodtk2dClippedSprite = Host.Add<tk2dClippedSprite>("Bar", sup.WeaponBlood.transform);
		sup.DamageCal = cal;
		return go.transform;
	}
}
