/*
 * Default enemy movement: a guide-point move records MoveType.ByPoint so that MoveAgain repeats
 * it, and any other recorded type makes MoveAgain replay the stored Path.
 */
using UnityEngine;

public class EnemyWeaponMove : WeaponMove
{
    public override void MoveToFormatGuidPoint()
    {
        //尝试转移到目标点
        MoveToGuidPoint(FormatGuidPoint.position, null);//点移动
        MyMoveType = MoveType.ByPoint;
    }

    public override void MoveAgain()
    {
        if (MyMoveType == MoveType.ByPoint)
        {
            MoveToGuidPoint(FormatGuidPoint.position, null);//点移动
            return;
        }
        MoveByPath(Path);
    }
}
