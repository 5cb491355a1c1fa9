/*
 * Moves an enemy plane first to its guide point and then along a patrol path, and turns it toward
 * targets that come within range.
 */
using UnityEngine;
using System.Collections.Generic;

public class EnemyPlaneMove : EnemyWeaponMove
{
    public override void MoveToFormatGuidPoint()
    {
        MoveToGuidPoint(FormatGuidPoint.position, new MoveCallBack(MoveByPatrolPath));
    }

    /// <summary>
    /// Asks the scene's PlanePatrolRoad object for a path that starts at the plane's current
    /// position and heading, then follows it.
    /// </summary>
    private void MoveByPatrolPath()
    {
        GameObject obj = GameObject.Find("PlanePatrolRoad");
        PlanePatrolRoad patrolRoad = obj.GetComponent<PlanePatrolRoad>();
        List<Vector3> path = patrolRoad.PutAndGetPath(transform.position, transform.up);
        MoveByPath(path);
    }

    public override void MoveToTarget(Transform TargetTrans, float Scope)
    {
        float distance = Vector3.Distance(MyTransform.position, TargetTrans.position);
        // Targets farther away than Scope are ignored, and the current movement goes on.
        if (distance > Scope)
        {
            return;
        }
        StopMove();//停止移动
        float tempf = Random.value * 20 + 50;// 随机取值在50~70 
        Vector3 offset = new Vector3(tempf, tempf, 0);
        StartMoveForward();//开始向前移动
        RotateTo(TargetTrans.position + offset);//设置旋转时的目标点(目标位置+随机偏移值(向右上偏移) )(目标偏移量)
    }
}
