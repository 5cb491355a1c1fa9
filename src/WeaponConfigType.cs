/// <summary>
/// Weapon types (thousands digit) of own units that get a damage skill: the car ("战车") and the
/// plane.
/// </summary>
public enum WeaponConfigType
{
	TankType = 1,
	PlanType = 3
}
