/*
 * Plane movement that flies to its formation point, then patrols a path, and veers toward targets
 * in range.
 */
using UnityEngine;

public class PlaneMove : WeaponMove
{
    public override void SetData(int weaponId)
    {
        base.SetData(weaponId);
        // Random.value is 0..1, so speed shifts by -10..+10; a base of 50 becomes 40..60.
        MoveSpeed += -10 + Random.value * 20;
    }

    public override void MoveToFormatGuidPoint()
    {
        MoveToGuidPoint(FormatGuidPoint.position, MoveByPatrolPath);
        IsMoveByControl = true;
    }

    private void MoveByPatrolPath()
    {
        MoveByPath(Formation.PlanePatrolPath);
    }

    public override void MoveToTarget(Transform TargetTrans, float Scope)
    {
        if (IsMoveByControl)
        {
            return;
        }
        float Distance = Vector3.Distance(MyTransform.position, TargetTrans.position);
        if (Distance > Scope)
        {
            return;
        }
        // Aims 50..70 units off the target on both axes, so the plane passes diagonally beside it.
        float Value = Random.value * 20F + 50;
        Vector3 LeftRight = new Vector3(Value, Value, 0);
        StartMoveForward();
        RotateTo(TargetTrans.position + LeftRight);
    }

    public override void MoveAgain()
    {
        MoveByPatrolPath();
    }
}
