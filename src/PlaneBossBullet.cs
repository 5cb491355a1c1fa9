/// <summary>
/// Shot of every attacker that is neither car nor tank (WeaponNormalAttack); it flies and hits as
/// an OrdinaryBullet.
/// </summary>
public class PlaneBossBullet : OrdinaryBullet
{
}
