/// <summary>
/// Weapon type constants. WEAPON_TYPE_* are compared with IDTool.GetWeaponType (the thousands
/// digit), E_* with IDTool.GetTotalType (id / 100).
/// </summary>
public static class TypeDefine
{
	public const int WEAPON_TYPE_CAR = 1;
	public const int WEAPON_TYPE_TANK = 2;
	public const int WEAPON_TYPE_PLANE = 3;
	/// <summary>
	/// Own miners; their body comes from MiningData.
	/// </summary>
	public const int WEAPON_TYPE_BUILDING = 4;
	/// <summary>
	/// Flying units whose heads carry missiles. Only types below it play the body animation.
	/// </summary>
	public const int WEAPON_TYPE_BULLET = 3;
	/// <summary>
	/// Transport.
	/// </summary>
	public const int WEAPON_TYPE_BULLET_COMMENT = 7;
	/// <summary>
	/// Combined boss.
	/// </summary>
	public const int WEAPON_TYPE_SNIPER = 8;

	public const int E_CAR_MG = 2111;
	public const int E_CAR_BUILDER = 2112;
	public const int E_CAR_ARM = 2113;
	public const int E_TANK_MG = 2121;
	public const int E_TANK_SNI = 2122;
	public const int E_TANK_ARM = 2123;
	public const int E_PLANE = 2131;
	public const int E_PLANE_TANK = 2132;
	public const int E_PLANE_BOMB = 2133;
}
