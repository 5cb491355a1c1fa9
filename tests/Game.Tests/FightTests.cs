using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The fight at work: waves launched from the level's data, building and recycling on a build spot,
// combat through bullets and the damage table, cannons fired by a tap, mining, and the combined boss.
public class FightTests
{
	[Fact]
	public void WavesComeFromTheLevelAndTheLevelEndsWhenTheFieldIsClear()
	{
		Host.Fight(11);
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
		Assert.True(FightScene.Bar.End.activeSelf);
		Assert.True(Debug.Errors.Count == 0, string.Join("\n", Debug.Errors));
	}

	[Fact]
	public void TheMainBaseGunShootsTheEnemiesDrivingAtIt()
	{
		FightField.LeaveOutLessons(Host.Fight(1));
		FightField.StartFight();
		EngineHost.RunSeconds(0.1f);
		EnemyWeapon first = FightField.Enemies()[0];
		float full = first.DamageCal.Hp;
		// A first-level enemy has a fifth of its table HP, and its bar shows it full.
		Assert.Equal(first.DamageCal.Maxhp, full);
		for (int frame = 0; frame < 1500 && first.DamageCal.Hp == full; frame++)
			EngineHost.RunFrames(1);

		// The gun's scope saw it come into reach (300 and its own 30); the shot met it and killed it.
		Assert.True(first.DamageCal.Hp < full);
		Assert.True(Vector3.Distance(first.transform.position, FightScene.MainBase.transform.position) < 330 + 100);
		Assert.Equal(1, GameControl.Instance.KillEnemyCount);
		Assert.True(Debug.Errors.Count == 0, string.Join("\n", Debug.Errors));
	}

	[Fact]
	public void BaseIsBuiltOnASpotForItsMineAndRecycledForPartOfIt()
	{
		Host.Fight(6);
		FightField.StartFight();
		Assert.Equal(100, GameControl.Instance.GetCurMine());
		CreatBasePosition spot = FightScene.Builds.Positions.transform.GetChild(2).GetComponent<CreatBasePosition>();

		spot.GetComponent<tk2dUIItem>().HostPress();
		EngineHost.RunSeconds(0.6f);
		CreatBaseItem carItem = FightScene.Builds.BaseChooseList.GetChild(0).GetComponent<CreatBaseItem>();
		Assert.Equal("50", carItem.CostMine.text);
		carItem.BaseItem.GetComponent<tk2dUIItem>().HostPress();
		EngineHost.RunSeconds(0.2f);

		Base built = FightScene.Builds.BaseList.transform.GetChild(0).GetComponent<Base>();
		Assert.Equal(50, GameControl.Instance.GetCurMine());
		Assert.False(spot.gameObject.activeSelf);
		Assert.True(built.gameObject.activeSelf);
		Assert.Equal(101101, built.BaseId);
		Assert.Equal(spot.transform.localPosition, built.transform.localPosition);

		built.GetComponent<tk2dUIItem>().HostPress();
		EngineHost.RunSeconds(0.6f);
		CreatBaseMenu menu = FightScene.Builds.BaseMenu.GetComponent<CreatBaseMenu>();
		Assert.Equal("25", menu.RecycleGetNum.text);
		menu.Recycle.GetComponent<tk2dUIItem>().HostPress();

		Assert.Equal(75, GameControl.Instance.GetCurMine());
		Assert.False(built.gameObject.activeSelf);
		Assert.True(spot.gameObject.activeSelf);
		Assert.True(Debug.Errors.Count == 0, string.Join("\n", Debug.Errors));
	}

	// Built through the menu, a cannon fires by itself at an enemy in its reach; an item short
	// of ore takes no tap.
	[Fact]
	public void BuiltCannonFiresByItselfAndAnItemShortOfOreDoesNotBuild()
	{
		Host.Fight(8);
		FightField.StartFight();
		Assert.Equal("", Program.Tap("Position01"));
		EngineHost.RunSeconds(0.6f);
		Assert.Equal("", Program.Tap("BaseItem05/BaseItem"));
		EngineHost.RunSeconds(0.2f);
		Base cannon = FightScene.Builds.BaseList.transform.GetChild(0).GetComponent<Base>();
		Assert.Equal(5, IDTool.GetWeaponType(cannon.BaseId));
		Assert.Equal(50, GameControl.Instance.GetCurMine());

		GameControl.Instance.ReduceCurMine(10);
		Assert.Equal("", Program.Tap("Position02"));
		EngineHost.RunSeconds(0.6f);
		Assert.Equal("(the tap does nothing: the button is off) ", Program.Tap("BaseItem01/BaseItem"));
		EngineHost.RunSeconds(0.2f);
		Assert.Equal(40, GameControl.Instance.GetCurMine());
		Assert.True(FightScene.Builds.Positions.transform.GetChild(1).gameObject.activeSelf);

		EnemyWeapon enemy = FightField.Enemy(211101, cannon.transform.position + new Vector3(-200, 0, 0));
		for (int frame = 0; frame < 200 && GameObject.Find("CannonExplosion(Clone)001") == null; frame++)
			EngineHost.RunFrames(1);
		Assert.True(Vector3.Distance(GameObject.Find("CannonExplosion(Clone)001").transform.position, enemy.transform.position) < 60);
		Assert.True(Debug.Errors.Count == 0, string.Join("\n", Debug.Errors));
	}

	[Fact]
	public void PlaneShotsAreCutByTheDamageTableAndTheKillPaysItsGold()
	{
		Host.Fight(1, door: true);
		EnemyWeapon enemy = FightField.Enemy(211101, new Vector3(400, 150, 0));
		Weapon plane = FightField.Unit(113101, new Vector3(400, 0, 0));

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
		Host.Fight(2, door: true);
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

	// In the overview (MapScale), a press on the map pans the camera to its point and zooms back in.
	[Fact]
	public void APressOnTheOverviewZoomsBackInAtItsPoint()
	{
		Host.Fight(8);
		tk2dCamera view = FightScene.Map.Tk2dCamera;
		Assert.Equal("", Program.Tap("MapScale"));
		EngineHost.RunSeconds(1f);
		Assert.Equal(0.5f, view.ZoomFactor);
		Assert.Equal("", Program.Tap("MapScaleCollider@600,300"));
		EngineHost.RunSeconds(1f);
		Assert.Equal(1f, view.ZoomFactor);
		Assert.Equal(new Vector3(240, -340, -10), view.transform.position);
		Assert.Null(GameObject.Find("MapScaleCollider"));
		Assert.Empty(Debug.Errors);
	}

	[Fact]
	public void MinersCarryOreHomeUntilTheDepositIsGone()
	{
		FightField.LeaveOutLessons(Host.Fight(5, 100051));
		float changed = 0;
		GameControl.ChangeMineCount += (cur, max) => changed = cur;
		FightField.StartFight();
		Assert.Equal(100, GameControl.Instance.GetCurMine());
		Mine deposit = Object.FindObjectOfType<Mine>();
		MineWeaponFactory factory = FightScene.MainBase.MineWeaponFactoryScript;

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

	// A car launched along a path halts for an own unit in its reach; once the unit is gone it
	// goes on along its path, not back to its formation's slot.
	[Fact]
	public void PathLaunchedCarGoesOnAlongItsPathWhenItsTargetDies()
	{
		Host.Fight(11, door: true);
		EnemyFormation formation = PathologicalGames.PoolManager.Pools["WeaponPool"].Spawn("EnemyFormation").GetComponent<EnemyFormation>();
		formation.transform.position = new Vector3(600, 700, 0);
		formation.StartCoroutine(formation.CreateWeaponFormation(1));
		EngineHost.RunFrames(2);
		EnemyWeapon car = formation.WeaponList[0];
		formation.LaunchByPath(new List<Vector3> { new Vector3(600, 600, 0), new Vector3(600, 100, 0), new Vector3(600, -400, 0) });
		Weapon unit = FightField.Unit(111101, new Vector3(600, 250, 0));
		WeaponScope scope = car.Heads.GetChild(0).GetComponent<WeaponScope>();
		for (int frame = 0; frame < 1500 && scope.Target != unit.gameObject; frame++)
			EngineHost.RunFrames(1);
		Assert.Same(unit.gameObject, scope.Target);

		unit.Recycle(true);
		EngineHost.RunSeconds(1);
		float y = car.transform.position.y;
		EngineHost.RunSeconds(2);
		Assert.True(car.transform.position.y < y - 20, y + " " + car.transform.position);
		Assert.True(Debug.Errors.Count == 0, string.Join("\n", Debug.Errors));
	}

	// Level 10's third wave brings the combined boss (218101): its three escort planes (213101)
	// fly in, turn round its centre and merge into its ship, which then takes part. A lone enemy
	// plane comes from the pool too.
	[Fact]
	public void TheCombinedBossMergesItsEscortsIntoItsShip()
	{
		Host.Fight(10);
		FightField.StartFight();
		EngineHost.RunSeconds(10.5f);
		EnemyConBoss boss = Object.FindObjectOfType<EnemyConBoss>();
		Assert.All(boss.ChildrenWeapon, e => Assert.Equal(213101, e.Id));
		Assert.False(boss.EnemyPlaneBoss.gameObject.activeSelf);
		EnemyWeapon plane = FightField.Enemy(213101, new Vector3(0, -800, 0));
		Assert.Equal("EnemyPlaneWeapon(Clone)001", plane.name);

		for (int frame = 0; frame < 2000 && boss.BossWeapon.IsDead; frame++)
			EngineHost.RunFrames(1);
		Assert.False(boss.BossWeapon.IsDead);
		Assert.True(boss.EnemyPlaneBoss.gameObject.activeSelf);
		Assert.False(boss.Children.gameObject.activeSelf);
		Assert.Equal(218101, boss.BossWeapon.Id);
		Assert.True(Debug.Errors.Count == 0, string.Join("\n", Debug.Errors));
	}
}

// What the fight tests do on the FightScene (example/FightScene.cs): the start, the enemies on the
// field, hits, an own unit put down by hand and a tap on the map.
public static class FightField
{
	// The fight starts as the HUD started it: the banner, after which the waves and the main base come.
	public static void StartFight()
	{
		EngineHost.RunSeconds(2.6f);
	}

	// The level's lessons, which GameTutorial starts on a wave, left out: they stop the time until
	// their taps.
	public static void LeaveOutLessons(GameUIControl ui)
	{
		EnemyControl.WaveCallFunc -= ui.Tutorial.WaveLaunch;
	}

	// An enemy unit from the pool, standing at pos, as its formation sets it up.
	public static EnemyWeapon Enemy(int id, Vector3 pos)
	{
		EnemyWeapon e = EnemyFactory.Instance.Create(id);
		e.transform.parent = FightScene.EnemyPanel;
		e.transform.position = pos;
		e.SetData(id);
		e.DamageCal.Selfid = id;
		// Its order is to hold this spot: when its target leaves, it drives back there.
		e.Move.FormatGuidPoint = Host.Obj("Guide").transform;
		e.Move.FormatGuidPoint.position = pos;
		return e;
	}

	// The active enemies on the field, in the order they came.
	public static List<EnemyWeapon> Enemies()
	{
		List<EnemyWeapon> list = new List<EnemyWeapon>();
		foreach (Transform t in FightScene.EnemyPanel)
			if (t.gameObject.activeSelf && t.GetComponent<EnemyWeapon>() != null)
				list.Add(t.GetComponent<EnemyWeapon>());
		return list;
	}

	// A hit of the main base's gun on an enemy.
	public static void Hit(EnemyWeapon enemy, float damage)
	{
		enemy.DamageCal.CalculateHp(damage, 100001, FightScene.MainBase.transform);
	}

	// An own unit with one gun (scope and turret), standing at pos in a formation of its own.
	public static Weapon Unit(int id, Vector3 pos)
	{
		GameObject go = Host.Obj("Unit");
		Weapon w = FightScene.Body<Weapon, WeaponMove>(go);
		w.Heads = Host.Obj("Heads", go.transform).transform;
		FightScene.Gun<SelfWeaponScope>(w, "Head0");
		go.transform.position = pos;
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
}
