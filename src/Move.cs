/*
 * Drives an object across the XY plane by moving forward along its local up axis while turning
 * toward a guide point. Two coroutines pick guide points. One heads for a single point and fires a
 * callback on arrival; the other loops back and forth along a path. Both call RotateTo and
 * StartMoveForward, and Update applies the resulting translation and turn each frame. IsStop ends
 * both loops. Starting a route first stops all coroutines, so two routes never run together.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Move : MonoBehaviour
{
    public delegate void MoveCallBack();

    public Weapon MyWeapon;
    public float MoveSpeed = 50;
    public Vector3 GuidPoint;
    /// <summary>
    /// Holds the caller's path followed by the same points reversed, so walking the index forward
    /// with wraparound ping-pongs along the route.
    /// </summary>
    protected List<Vector3> MovePath = new List<Vector3>();
    protected int GuidPointIndex;
    /// <summary>
    /// While true, both route coroutines leave their loops and MoveToGuidPoint refuses new orders.
    /// </summary>
    public bool IsStop;
    protected bool IsMoveByControl;

    [HideInInspector]
    public Transform MyTransform;
    private MoveCallBack MoveBackFun;

    //////////////////////////////move relate/////////////////////////////////
    protected bool IsMoveForward;
    //////////////////////////////对象转向////////////////////////////////////
    private float RotateAngle;
    private float RotateCal;
    private bool IsRotateto;
    private float RotateSpeed = 1;
    private Vector3 GuidDirection;

    private float change;

    void OnEnable()
    {
        MyTransform = transform;
    }

    protected void Update()
    {
        MoveForward();
        RotateToUpdate();
    }

    public void StopMove()
    {
        StopAllCoroutines();
        StopMoveForward();
        StopRotate();
    }

    public virtual void MoveToGuidPoint(Vector3 Target, MoveCallBack Func = null)
    {
        // Stops any running route, including a MoveByPath loop, before the early return, so a
        // stopped or inactive object also loses its current route.
        StopAllCoroutines();
        if (IsStop || !this.gameObject.activeSelf)
        {
            return;
        }
        if (Func != null)
        {
            MoveBackFun = null;
            MoveBackFun += Func;
        }
        else
        {
            MoveBackFun = null;
        }
        GuidPoint = Target;
        StartCoroutine(MoveToGuidPoint());
    }

    protected virtual IEnumerator MoveToGuidPoint()
    {
        int times = 0;
        while (!IsStop)
        {
            float Distance = Vector3.Distance(MyTransform.position, GuidPoint);
            // Time to cover the distance at the current speed, used as the wait before re-aiming;
            // e.g. 200 units at speed 50 gives 4 seconds.
            float MoveTime = Distance / MoveSpeed;
            // Re-aims at most twice; on the third pass, or once within 20 units, the move counts
            // as arrived even if the point was not reached.
            if (Distance > 20 && times < 2)
            {
                StartMoveForward();
                RotateTo(GuidPoint);
                times ++;
                yield return new WaitForSeconds(MoveTime);
            }
            else
            {
                times = 0;
                StopRotate();
                StopMoveForward();
                IsMoveByControl = false;
                if (MoveBackFun != null)
                {
                    MoveBackFun();
                    MoveBackFun = null;
                }
                yield break;
            }
        }
    }

    public virtual void MoveByPath(List<Vector3> Path)
    {
        if (Path == null || Path.Count < 3)
        {
            LogCat.LogError("Error in Paramer, null Path");
            return;
        }

        StopAllCoroutines();
        MovePath.Clear();
        MovePath.AddRange(Path);
        // Reverses to append the return leg, then restores the caller's list; e.g. A,B,C becomes
        // A,B,C,C,B,A.
        Path.Reverse();
        MovePath.AddRange(Path);
        Path.Reverse();
        // Starts from the point after the nearest one; nearest C at index 2 gives index 3, its
        // duplicate on the return leg, which is passed as soon as it is within 50 units.
        GuidPointIndex = FindNearestPoint();
        GuidPointIndex ++;
        GuidPoint = MovePath[GuidPointIndex];
        StartCoroutine(MoveByPath());
    }

    protected virtual IEnumerator MoveByPath()
    {
        int time = 0;
        while (!IsStop)
        {
            float Distance = Vector3.Distance(MyTransform.position, GuidPoint);
            float MoveTime = Distance / MoveSpeed;
            if (Distance > 50 && time < 2)
            {
                StartMoveForward();
                RotateTo(GuidPoint);
                time++;
                yield return new WaitForSeconds(MoveTime);
            }
            else
            {
                time = 0;
                // Modulo wraps from the last return point back to index 0, so patrolling continues
                // until IsStop is set.
                GuidPointIndex = (GuidPointIndex + 1) % MovePath.Count;
                GuidPoint = MovePath[GuidPointIndex];
                yield return null;
            }
        }
    }

    private int FindNearestPoint()
    {
        int index = 0;
        float MaxValue = 100000000;
        // Scans only the first half, the caller's points, so the result indexes the forward leg;
        // on ties the earlier point wins.
        for (int i = 0; i < MovePath.Count / 2; i++)
        {
            float Distance = Vector3.Distance(MyTransform.position, MovePath[i]);
            if (Distance < MaxValue)
            {
                MaxValue = Distance;
                index = i;
            }
        }
        return index;
    }

    //====================================移动相关================================================
    protected void StartMoveForward()
    {
        IsMoveForward = true;
        if (MyWeapon != null && null != MyWeapon.Shape)
            MyWeapon.Shape.PlayAnim();
    }

    protected void MoveForward()
    {
        if (!IsMoveForward)
        {
            return;
        }

        MyTransform.Translate(Vector3.up * MoveSpeed * Time.deltaTime * GameControl.TimeScale);
    }

    protected void StopMoveForward()
    {
        IsMoveForward = false;
        if (MyWeapon != null && null != MyWeapon.Shape)
            MyWeapon.Shape.StopAnim();
    }

    //======================================转向相关==============================================
    protected void StopRotate()
    {
        IsRotateto = false;
    }
    /// <summary>
    /// 获得旋转的角度
    /// </summary>
    public float RotateTo(Vector3 Target)
    {
        Vector3 tmp = Target - MyTransform.localPosition;
        tmp.z = 0F;
        tmp = tmp.normalized;
        GuidDirection = tmp;

        float angle = angle_360(MyTransform.up, tmp);
        // Maps 0..360 to -180..180 so the turn takes the short way; 270 becomes -90.
        if(angle > 180)
        {
            angle -= 360;
        }

        RotateAngle = angle;
        RotateCal = 0;
        if (Mathf.Abs(RotateAngle) > 100)
        {
            RotateSpeed = 1;
        }
        else
        {
            RotateSpeed = 2.5f;
        }
        IsRotateto = true;

        return RotateAngle;
    }

    protected void RotateToUpdate()
    {
        if (IsRotateto == false || Time.timeScale == 0F)
        {
            return;
        }

        // Each frame turns a fixed fraction of the whole angle, so a turn lasts about
        // 1/RotateSpeed seconds whatever its size: at time scale 1, 150 degrees at speed 1 takes
        // about 1 s, and 60 degrees at speed 2.5 takes about 0.4 s.
        change = RotateAngle * RotateSpeed * Time.deltaTime * GameControl.TimeScale;
        RotateCal += change;
        MyTransform.Rotate(new Vector3(0, 0, change));

        // Ends once the accumulated turn reaches the target, then snaps up to the exact direction
        // to remove the last frame's overshoot.
        if (Mathf.Abs(RotateCal) >= Mathf.Abs(RotateAngle))
        {
            IsRotateto = false;
            RotateCal = 0;
            MyTransform.up = GuidDirection;
        }
    }

    protected float angle_360(Vector3 from_, Vector3 to_)
    {
        Vector3 v3 = Vector3.Cross(from_, to_);
        if (v3.z > 0)
        {
            return Vector3.Angle(from_, to_);
        }
        else
        {
            // Clockwise and parallel cases land here. Identical vectors give 360, which RotateTo
            // maps back to 0; opposite vectors give 180.
            return 360 - Vector3.Angle(from_, to_);
        }
    }

    public bool IsStopMoving()
    {
        if (IsMoveForward || IsRotateto)
        {
            return false;
        }
        return true;
    }
}
