/*
 * Moves an enemy tank to its guide point, halts whenever a target is reported and ignores rivals.
 */
using UnityEngine;

public class EnemyTankMove : EnemyWeaponMove
{
    public virtual void MoveToFormatGuidPoint()
    {
        //尝试转移到目标点
        MoveToGuidPoint(FormatGuidPoint.position, null);//点移动
    }

    public override void MoveToTarget(Transform TargetTrans, float Scope)
    {
        StopMove();//停止移动
    }

    public override void MoveToRival(Transform Target)
    {
    }

}
