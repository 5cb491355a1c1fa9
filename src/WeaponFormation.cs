using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

/// <summary>
/// The formation of one factory's units. It owns their guide points, faces along
/// FormationDirection, and is chosen by the player to take the next map tap.
/// </summary>
public class WeaponFormation : MonoBehaviour
{
	[HideInInspector]
	public bool IsPlane;
	[HideInInspector]
	public List<Vector3> PlanePatrolPath = new List<Vector3>();
	[HideInInspector]
	public List<Weapon> WeaponList = new List<Weapon>();
	[HideInInspector]
	public IWeaponFactory Factory;

	/// <summary>
	/// Distance between guide points when the scene has no SelfFormation layout for the count.
	/// </summary>
	private float Interval = 40f;

	private List<Transform> PointList = new List<Transform>();
	private LinesGL Line;
	private MapMoveManager MoveManager;

	public Vector3 FormationDirection
	{
		get { return transform.up; }
	}

	/// <summary>
	/// Chosen while the factory's platform is in the list the map sends on a tap, so a tap that
	/// empties that list also clears the choice.
	/// </summary>
	public bool IsChoose
	{
		get { return MoveManager != null && MoveManager.DrawingBasePlatform.Contains(Factory.Platform); }
	}

	/// <summary>
	/// Gives each working unit of the factory a guide point. Called again after an upgrade, when
	/// the number of working units may have grown.
	/// </summary>
	public void Init(IWeaponFactory factory)
	{
		Factory = factory;
		if (Line == null)
		{
			Line = GameObject.Find("tk2dCamera").GetComponent<LinesGL>();
			MoveManager = GameObject.Find("GameMap").GetComponent<MapMoveManager>();
		}

		WeaponList.Clear();
		for (int i = 0; i < factory.CurWeaponMaxCount; i++)
		{
			WeaponList.Add(factory.WeaponList[i]);
		}

		List<Vector3> posList = null;
		if (SelfFormation.Instance != null)
		{
			posList = SelfFormation.Instance.GetFormationPosList(WeaponList.Count, IDTool.GetWeaponType(factory.WeaponID));
		}

		for (int i = 0; i < WeaponList.Count; i++)
		{
			if (i >= PointList.Count)
			{
				Transform GuidPoint = PoolManager.Pools["WeaponPool"].Spawn("GuidPoint");
				GuidPoint.parent = transform;
				PointList.Add(GuidPoint);
			}

			if (posList != null && i < posList.Count)
			{
				PointList[i].localPosition = posList[i];
			}
			else
			{
				// Rows of three centred on the formation, each row behind the one before.
				PointList[i].localPosition = new Vector3((i % 3 - 1) * Interval, -(i / 3) * Interval, 0);
			}
			WeaponList[i].Move.FormatGuidPoint = PointList[i];
		}
	}

	/// <summary>
	/// Moves the formation to the last point of the path, facing from the first point to it.
	/// </summary>
	public void PointFormationPos(List<Vector3> path)
	{
		Vector3 dir = path[path.Count - 1] - path[0];
		dir.z = 0;
		transform.position = path[path.Count - 1];
		transform.up = dir.normalized;

		if (IsPlane)
		{
			PlanePatrolRoad PlanePath = GameObject.Find("PlanePatrolRoad").GetComponent<PlanePatrolRoad>();
			PlanePatrolPath = PlanePath.PutAndGetPath(transform.position, transform.up);
		}
	}

	/// <summary>
	/// Moves the formation along the path temporarily and records where the guide point falls, so
	/// every unit keeps its slot. The formation's pose is restored afterward.
	/// </summary>
	public List<Vector3> DealDiffPath(List<Vector3> OriPath, Transform PointTransform)
	{
		return EnemyFormation.DealDiffPath(transform, OriPath, PointTransform);
	}

	/// <summary>
	/// 点击编队：选中或取消选中
	/// </summary>
	public void OnClick()
	{
		SetChoose(!IsChoose);
		WeaponFormationManage.Instance.ChooseChanged(this);
	}

	public void ClearFormationState()
	{
		SetChoose(false);
	}

	private void SetChoose(bool choose)
	{
		for (int i = 0; i < WeaponList.Count; i++)
		{
			WeaponList[i].IsSelect = choose;
			if (choose)
			{
				WeaponList[i].ShowSelectedEffect();
			}
			else
			{
				WeaponList[i].HideSelectedEffect();
			}
		}

		if (!choose)
		{
			MoveManager.DrawingBasePlatform.Remove(Factory.Platform);
		}
		else if (!IsChoose)
		{
			MoveManager.DrawingBasePlatform.Add(Factory.Platform);
		}

		Line.SetSelect(Factory.Platform.PathIndex, choose);
		Line.ShowCirclePoint();
		LinesGL.ShowLine(true);
	}

	/// <summary>
	/// A hit unit brings the whole group to its attacker; units moving on the player's order do
	/// not turn (WeaponMove.MoveToRival).
	/// </summary>
	public void LeadToAttack(Transform Attacker)
	{
		for (int i = 0; i < WeaponList.Count; i++)
		{
			if (WeaponList[i].gameObject.activeSelf && !WeaponList[i].IsDead)
			{
				WeaponList[i].Move.MoveToRival(Attacker);
			}
		}
	}

	/// <summary>
	/// A unit has lost its last target: if another unit of the group still fights, the group
	/// joins it; otherwise each unit has gone back to its order.
	/// </summary>
	public void CheckFormationEnemy()
	{
		for (int i = 0; i < WeaponList.Count; i++)
		{
			if (!WeaponList[i].gameObject.activeSelf || WeaponList[i].IsDead)
			{
				continue;
			}
			for (int j = 0; j < WeaponList[i].ScopeList.Count; j++)
			{
				GameObject Target = WeaponList[i].ScopeList[j].GetCurTarget();
				if (Target != null && Target.activeSelf)
				{
					LeadToAttack(Target.transform);
					return;
				}
			}
		}
	}
}
