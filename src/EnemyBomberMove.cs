/*
 * Enemy bomber movement: it moves straight forward when sent to its formation point and ignores
 * target, rival and move-again requests.
 */
using UnityEngine;

public class EnemyBomberMove : EnemyWeaponMove
{
    public override void MoveToFormatGuidPoint()
    {
        StartMoveForward();
    }
    public override void MoveToTarget(Transform TargetTrans, float Scope)
    {
    }

    public override void MoveToRival(Transform Target)
    {

    }
    public override void MoveAgain()
    {
    }
}
