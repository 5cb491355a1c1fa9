/*
 * Common enemy movement: it heads to its formation guide point, stops when asked to move to a
 * target, and ignores rival requests.
 */
using UnityEngine;
public class EnemyComMove : EnemyWeaponMove
{
    public virtual void MoveToFormatGuidPoint()
    {
        MoveToGuidPoint(FormatGuidPoint.position, null);
    }
    public override void MoveToTarget(Transform TargetTrans, float Scope)
    {
        StopMove();
    }

    public override void MoveToRival(Transform Target)
    {

    }
}
