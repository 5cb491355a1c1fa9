/*
 * Movement for enemies that go straight to their guide point and stop when a target is found;
 * MoveAgain always restarts a point move, and MoveToRival does nothing.
 */
using UnityEngine;

public class EnemyStraightMove : EnemyWeaponMove
{
    public override void MoveToFormatGuidPoint()
    {
        //尝试转移到目标点
        MoveToGuidPoint(FormatGuidPoint.position, null);//点移动


    }

    public override void MoveToTarget(Transform TargetTrans, float Scope)
    {
        // Weapon type 2 stops only for a target tagged Base and keeps moving past any other
        // target.
        if (IDTool.GetWeaponType(WeaponId) == 2)
        {
            if (TargetTrans.tag.CompareTo("Base") == 0)
            {
                StopMove();//停止移动
            }
        }
        else
        {
            StopMove();//停止移动
        }

    }

    public override void MoveToRival(Transform Target)
    {
    }

    public override void MoveAgain()
    {
        MoveToGuidPoint(FormatGuidPoint.position, null);//点移动
    }
}
