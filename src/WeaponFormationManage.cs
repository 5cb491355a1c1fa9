using System.Collections.Generic;

/// <summary>
/// Registry of the player's live formations. The HUD buttons choose the formations of one type
/// through it, and it tells the HUD which types are on the field and which are chosen.
/// </summary>
public class WeaponFormationManage
{
	/// <summary>
	/// 编队类型，由工厂的武器类型决定：1 战车，2 坦克，3 飞机，4 矿车
	/// </summary>
	public enum FormationType
	{
		CarFormation,
		TankFormation,
		PlaneFormation,
		MineCarFormation
	}

	public delegate void SelectFormationHandler(FormationType type, bool isAllChoose);
	public delegate void CheckFormationHandler(bool hasCar, bool hasTank, bool hasPlane);

	/// <summary>
	/// 选择改变：该类型的编队是否已全选
	/// </summary>
	public static event SelectFormationHandler SelectFormationEvent;

	/// <summary>
	/// 注册或移除编队：场上有哪些兵种
	/// </summary>
	public static event CheckFormationHandler CheckFormationEvent;

	private static WeaponFormationManage instance;

	public static WeaponFormationManage Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new WeaponFormationManage();
			}
			return instance;
		}
	}

	private List<WeaponFormation> FormationList = new List<WeaponFormation>();

	public void Regist(WeaponFormation formation)
	{
		if (!FormationList.Contains(formation))
		{
			FormationList.Add(formation);
		}
		CheckFormation();
	}

	public void Remove(WeaponFormation formation)
	{
		FormationList.Remove(formation);
		CheckFormation();
	}

	public void Clear()
	{
		FormationList.Clear();
	}

	/// <summary>
	/// Chooses every formation of the type and clears all others. When every formation of the type
	/// is already chosen, it clears them instead. Returns true when the type is now chosen.
	/// </summary>
	public bool SelectOnlyOneFormationType(FormationType type)
	{
		bool hasType;
		bool select = !IsAllChoose(type, out hasType) && hasType;

		for (int i = 0; i < FormationList.Count; i++)
		{
			WeaponFormation formation = FormationList[i];
			if (select && GetFormationType(formation) == type)
			{
				if (!formation.IsChoose)
				{
					formation.OnClick();
				}
			}
			else if (formation.IsChoose)
			{
				formation.ClearFormationState();
			}
		}

		SendSelectEvent(FormationType.CarFormation);
		SendSelectEvent(FormationType.TankFormation);
		SendSelectEvent(FormationType.PlaneFormation);
		SendSelectEvent(FormationType.MineCarFormation);
		return select;
	}

	/// <summary>
	/// A formation was chosen or cleared by a tap on it or on one of its units.
	/// </summary>
	public void ChooseChanged(WeaponFormation formation)
	{
		SendSelectEvent(GetFormationType(formation));
	}

	private void SendSelectEvent(FormationType type)
	{
		if (SelectFormationEvent != null)
		{
			bool hasType;
			bool isAllChoose = IsAllChoose(type, out hasType);
			SelectFormationEvent(type, isAllChoose && hasType);
		}
	}

	private bool IsAllChoose(FormationType type, out bool hasType)
	{
		hasType = false;
		bool isAllChoose = true;
		for (int i = 0; i < FormationList.Count; i++)
		{
			if (GetFormationType(FormationList[i]) == type)
			{
				hasType = true;
				if (!FormationList[i].IsChoose)
				{
					isAllChoose = false;
				}
			}
		}
		return isAllChoose;
	}

	private void CheckFormation()
	{
		bool hasCar = false;
		bool hasTank = false;
		bool hasPlane = false;
		for (int i = 0; i < FormationList.Count; i++)
		{
			FormationType type = GetFormationType(FormationList[i]);
			hasCar |= type == FormationType.CarFormation;
			hasTank |= type == FormationType.TankFormation;
			hasPlane |= type == FormationType.PlaneFormation;
		}
		if (CheckFormationEvent != null)
		{
			CheckFormationEvent(hasCar, hasTank, hasPlane);
		}
	}

	private FormationType GetFormationType(WeaponFormation formation)
	{
		switch (IDTool.GetWeaponType(formation.Factory.WeaponID))
		{
			case TypeDefine.WEAPON_TYPE_TANK:
				return FormationType.TankFormation;
			case TypeDefine.WEAPON_TYPE_PLANE:
				return FormationType.PlaneFormation;
			case TypeDefine.WEAPON_TYPE_BUILDING:
				return FormationType.MineCarFormation;
			default:
				return FormationType.CarFormation;
		}
	}
}
