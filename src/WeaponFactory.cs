using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Factory for the fighting units of car, tank and plane bases and of the main base. It launches
/// them from the base's start point into their formation, and sends them on every later path.
/// </summary>
public class WeaponFactory : IWeaponFactory
{
	private EnemyPostion PosCon;

	override public void SetData(int baseId)
	{
		WeaponID = IDTool.GetAttackerId(baseId);
		// Ten units are always pooled. CurWeaponMaxCount from base data decides how many work, and
		// it must stay at 10 or below.
		WeaponMaxCount = 10;
		CurWeaponMaxCount = BaseData.Instance.GetAttackerNum(baseId);
		SetPrefabName();

		Platform = GetComponent<BasePlatform>();
		Platform.Factory = this;
		IsFirstLaunch = true;
	}

	override public void FirstLaunch()
	{
		base.FirstLaunch();

		Platform.Init();
		Platform.FirstLaunch();
	}

	override public void Upgrade(int nextLevelBaseId)
	{
		// The old count marks where the newly unlocked units start in WeaponList.
		int OldCount = CurWeaponMaxCount;

		WeaponID = IDTool.GetAttackerId(nextLevelBaseId);
		CurWeaponMaxCount = BaseData.Instance.GetAttackerNum(nextLevelBaseId);

		Formation.Init(this);

		// Units already launched keep their state; dead ones take the new id when they respawn.
		for (int i = 0; i < OldCount; ++i)
		{
			WeaponList[i].Upgrade(WeaponID);
		}

		// Newly unlocked units appear at the start point and go to their guide points.
		for (int i = OldCount; i < CurWeaponMaxCount; ++i)
		{
			WeaponList[i].SetData(WeaponID);
			PlaceAtStart(WeaponList[i]);
			WeaponList[i].Move.MoveToFormatGuidPoint();
		}
	}

	/// <summary>
	/// Two points move the formation and send the units to their guide points. More points is a
	/// drawn path that each unit follows from its own offset.
	/// </summary>
	override public void LaunchWeapon(List<Vector3> Path)
	{
		this.Path = Path;

		if (this.Path.Count == 2)
		{
			Formation.PointFormationPos(this.Path);
			Formation.gameObject.SetActive(true);
		}
		else if (this.Path.Count > 2)
		{
			Formation.gameObject.SetActive(false);
		}
		else
		{
			LogCat.LogError("Path is not right");
			return;
		}

		if (IsFirstLaunch)
		{
			IsFirstLaunch = false;
			for (int i = 0; i < CurWeaponMaxCount; ++i)
			{
				PlaceAtStart(WeaponList[i]);
			}
		}

		for (int i = 0; i < CurWeaponMaxCount; ++i)
		{
			Weapon weapon = WeaponList[i];
			// Dead units rejoin the formation when they respawn.
			if (!weapon.gameObject.activeSelf || weapon.IsDead)
			{
				continue;
			}

			if (this.Path.Count == 2)
			{
				weapon.Move.MoveToFormatGuidPoint();
			}
			else
			{
				weapon.Move.MoveByPath(Formation.DealDiffPath(this.Path, weapon.Move.FormatGuidPoint));
			}
		}
	}

	private void PlaceAtStart(Weapon weapon)
	{
		if (PosCon == null)
		{
			PosCon = FindObjectOfType<EnemyPostion>();
		}
		weapon.gameObject.SetActive(true);
		Vector3 v3 = PosCon.BaseWeaponStartPos[FormatPosIndex].position;
		v3.z = 0f;
		weapon.transform.position = v3;
		weapon.transform.up = Formation.FormationDirection;
	}
}
