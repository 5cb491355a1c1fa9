/*
 * Drives fight scenes through the host's frame loop. Each test starts level 1 and builds bases or
 * an enemy by hand. It moves time with EngineHost.RunSeconds or RunFrames and feeds touches
 * through Input and tk2dUIItem. It then checks unit positions, selections, shot directions and
 * enemy hit points. Both helpers put the object into the scene with EngineHost.Place before its
 * init call (InitBase, SetData).
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The fight's own classes at work: unit factories and formations, the HUD's unit buttons, the laser
// base, the main base's gun and the planes' missiles.
public class FightClassesTests
{
	/// <summary>
	/// For example, BuildBase(101101, 2, pos) makes an object named Base2 and inits it as base
	/// 101101 in slot 2; the first test reads InitFormationPos[2] for that slot.
	/// </summary>
	static Base BuildBase(int baseId, int posIndex, Vector3 pos)
	{
		Base b = FightScene.Building<Base>("Base" + posIndex);
		EngineHost.Place(b.gameObject);
		b.InitBase(pos, posIndex, baseId);
		return b;
	}

	// An enemy unit standing at pos, as the damage code sees it.
	static Weapon Enemy(int id, Vector3 pos)
	{
		GameObject go = Host.Obj("Enemy");
		go.tag = "EnemyWeapon";
		go.transform.position = pos;
		FightScene.Shape(go, 30);
		Weapon w = go.AddComponent<Weapon>();
		w.Id = id;
		// The damage component gets a Blood child holding a Bar clipped sprite before SetData is
		// called.
		EnemyWeaponDamageCal cal = go.AddComponent<EnemyWeaponDamageCal>();
		cal.WeaponBlood = Host.Obj("Blood", go.transform);
		cal.Bloodtk2dClippedSprite = Host.Add<tk2dClippedSprite>("Bar", cal.WeaponBlood.transform);
		w.DamageCal = cal;
		EngineHost.Place(go);
		cal.SetData(id, 0);
		return w;
	}

	[Fact]
	public void UnitBaseLaunchesItsUnitsIntoTheirFormation()
	{
		Host.Fight(1, door: true);
		Base carBase = BuildBase(101101, 2, new Vector3(0, -200, 0));

		EngineHost.RunSeconds(12);

		// Units past GetAttackerNum(101101) in the factory's list must stay inactive; the launched
		// ones must end within 80 units of slot 2's formation spot, and a failure reports the
		// unit's position.
		Vector3 spot = FightScene.Positions.InitFormationPos[2].position;
		List<Weapon> units = carBase.GetComponent<WeaponFactory>().WeaponList;
		for (int i = 0; i < units.Count; i++)
		{
			bool working = i < BaseData.Instance.GetAttackerNum(101101);
			Assert.Equal(working, units[i].gameObject.activeSelf);
			if (working)
				Assert.True(Vector3.Distance(units[i].transform.position, spot) < 80, units[i].transform.position.ToString());
		}
	}

	[Fact]
	public void CarButtonChoosesOnlyTheCarFormations()
	{
		Host.Fight(1, door: true);
		Base carBase = BuildBase(101101, 0, new Vector3(-100, -200, 0));
		Base tankBase = BuildBase(102101, 1, new Vector3(100, -200, 0));
		GameUIDataManage hud = FightScene.UI.GameUIbox.GetComponent<GameUIDataManage>();
		// Child 0 is hidden first, so the assert below shows that the press turned it back on.
		hud.SelfCar.GetChild(0).gameObject.SetActive(false);
		tk2dUIItem carButton = hud.SelfCar.FindChild("SelfCarBtn").GetComponent<tk2dUIItem>();

		carButton.HostPress();

		// Only the car base's platform is in the drawing list, and only the car units get
		// selected.
		Assert.Equal(new List<BasePlatform> { carBase.GetComponent<BasePlatform>() }, FightScene.Map.DrawingBasePlatform);
		Assert.True(hud.SelfCar.GetChild(0).gameObject.activeSelf);
		Assert.True(carBase.GetComponent<WeaponFactory>().WeaponList[0].IsSelect);
		Assert.False(tankBase.GetComponent<WeaponFactory>().WeaponList[0].IsSelect);
	}

	[Fact]
	public void LaserBaseFiresWhereItIsDragged()
	{
		Host.Fight(1, door: true);
		Base laserBase = BuildBase(106151, 5, new Vector3(150, -200, 0));
		LaserPlatform platform = laserBase.GetComponent<LaserPlatform>();
		bool launched = false;
		platform.LaunchEventCall += () => launched = true;
		Weapon enemy = Enemy(218101, new Vector3(0, 10, 0));

		// The press starts on the base and the drag ends on the enemy, each position mapped
		// through Camera.main's world-to-screen conversion; the release comes in the last frame.
		Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(150, -200, 0));
		Input.SetMouseButton(0, true);
		laserBase.GetComponent<tk2dUIItem>().HostDown();
		EngineHost.RunFrames(2);
		Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(0, 10, 0));
		EngineHost.RunFrames(2);
		Input.SetMouseButton(0, false);
		EngineHost.RunFrames(1);

		Assert.Same(platform, FightScene.Map.LaserPlatformScript);
		Assert.True(launched);
		Laser laser = Object.FindObjectOfType<Laser>();
		// The laser points from the base at (150, -200) to the drag end (0, 10): (0 - 150, 10 +
		// 200) = (-150, 210), normalized.
		Assert.True(Vector3.Distance(laser.transform.up, new Vector3(-150, 210, 0).normalized) < 0.01f);
		EngineHost.RunFrames(1);
		// After one more frame the enemy has lost exactly one hit of base 106151's attack.
		Assert.Equal(enemy.DamageCal.Maxhp - BaseData.Instance.GetAttack(106151), enemy.DamageCal.Hp);
	}

	[Fact]
	public void MainBaseGunShootsAnEnemyInRange()
	{
		Host.Fight(1, door: true);
		MainBase mainBase = FightScene.MainBase;
		GameObject head = mainBase.Guns.GetChild(0).gameObject;
		WeaponMachieAttack gun = head.GetComponent<WeaponMachieAttack>();
		mainBase.InitBase(Vector3.zero, 0, 100001);
		Weapon enemy = Enemy(218101, new Vector3(100, 250, 0));

		EngineHost.RunSeconds(0.3f);

		MachineGun shot = Object.FindObjectOfType<MachineGun>();
		// The shot points from the first gun head to the enemy at (100, 250); 0.5 s later the
		// enemy has taken exactly one gun.Damage.
		Assert.True(Vector3.Distance(shot.transform.up, (enemy.transform.position - head.transform.position).normalized) < 0.01f);
		EngineHost.RunSeconds(0.5f);
		Assert.Equal(enemy.DamageCal.Maxhp - gun.Damage, enemy.DamageCal.Hp);
	}

	[Fact]
	public void PlaneFiresItsParkedMissileAtAnEnemy()
	{
		Host.Fight(1, door: true);
		Base planeBase = BuildBase(103101, 2, new Vector3(0, -200, 0));
		EngineHost.RunSeconds(1);
		Weapon plane = planeBase.GetComponent<WeaponFactory>().WeaponList[0];
		Weapon enemy = Enemy(213101, plane.transform.position + new Vector3(0, 100, 0));
		Transform firePos = plane.Heads.GetChild(0).GetChild(0);
		MissileBullet missile = firePos.GetChild(0).GetComponent<MissileBullet>();

		EngineHost.RunFrames(1);

		// An empty fire point after one frame means the parked missile has left its parent.
		Assert.Equal(0, firePos.childCount);
		// It flies until it meets the enemy; the base's other planes fire too.
		for (int frame = 0; frame < 50 && enemy.DamageCal.Hp == enemy.DamageCal.Maxhp; frame++)
			EngineHost.RunFrames(1);
		float damage = plane.Heads.GetChild(0).GetComponent<WeaponMissieAttack>().Damage;
		float lost = enemy.DamageCal.Maxhp - enemy.DamageCal.Hp;
		// The loss must be a whole multiple of one missile's damage, for example 40 for two hits
		// of 20.
		Assert.True(lost > 0 && lost % damage == 0, lost.ToString());
	}
}
