/*
 * Drives a transport through a repeating cycle: fly to the nearest middle anchor, land, spawn an
 * enemy formation aimed at the world origin, take off after three seconds and fly on to the next
 * anchor, wrapping after eight. Move callbacks, coroutines and an Invoke link the steps, and
 * HOTween animates the landing and take-off offsets, rotation and shadow scale.
 * MoveToFormatGuidPoint must start the cycle, because it sets Shape and, through FindFirstPoint,
 * PosCon and PosIndex. OnDisable stops the coroutines and the pending take-off.
 */
using System.Collections;
using UnityEngine;
using Holoville.HOTween;

public class WeaponTransportMove : EnemyWeaponMove
{
    //找到当前最近地点
    //取得下一个地点
    //达到目标地点
    private EnemyPostion PosCon;
    private int PosIndex;
    private WeaponShape Shape;

    public override void MoveToFormatGuidPoint()
    {
        Transform point = FindFirstPoint();
        Shape = GetComponent<WeaponShape>();
        Shape.ShowShadow(0.4f, 40);
        MoveToGuidPoint(point.position, new MoveCallBack(Landing));
    }

    /// <summary>
    /// Linear scan for the closest middle anchor; ties keep the lower index.
    /// </summary>
    private Transform FindFirstPoint()
    {
        PosCon = GameObject.Find("EnemyPosition").GetComponent<EnemyPostion>();
        float tempf = float.MaxValue;
        int index = 0;
        for (int i = 0; i < PosCon.MiddlePosition.Length; i++)
        {
            float temp = Vector3.Distance(transform.position, PosCon.MiddlePosition[i].position);
            if (temp < tempf)
            {
                index = i;
                tempf = temp;
            }
        }

        PosIndex = index;

        return PosCon.MiddlePosition[index];
    }

    private void MoveToNextPoint()
    {
        // PosIndex keeps counting up and only the array index wraps modulo 8, e.g. PosIndex 7
        // moves on to anchor 0.
        Transform point = PosCon.MiddlePosition[++PosIndex % 8];

        MoveToGuidPoint(point.position, new MoveCallBack(Landing));
    }

    private void TakeOff()
    {
        StartCoroutine("IETakeOff");
    }

    IEnumerator IETakeOff()
    {
        // Take-off reverses the landing move, with (-40, 40) undoing landing's (40, -40); the
        // rotations are absolute, -20 here against 20 on landing.
        HOTween.To(transform, 2, new TweenParms().Prop("position", transform.position + new Vector3(-40, 40, 0)));
        HOTween.To(Shape.ShadowTrans, 2, new TweenParms().Prop("localScale", new Vector3(0.4f, 0.4f, 0)));
        HOTween.To(transform, 2, new TweenParms().Prop("rotation", Quaternion.Euler(0, 0, -20)));
        HOTween.To(Shape.ShadowTrans, 2, new TweenParms().Prop("rotation", Quaternion.Euler(0, 0, -20)));

        yield return new WaitForSeconds(2);
        Shape.ShowShadow(0.4f, 40);
        MoveToNextPoint();
    }

    private void Landing()
    {
        StartCoroutine("IELanding");
    }

    private void OnDisable()
    {
        if (Shape != null)
        {
            Shape.HideShadow();
        }
        StopAllCoroutines();
        CancelInvoke("TakeOff");
    }

    IEnumerator IELanding()
    {
        Shape.HideShadow();//关闭阴影的缩放和旋转
        Shape.ShadowTrans.gameObject.SetActive(true);
        // The shadow is reparented to the transport's parent, so it no longer moves with the
        // transport during the landing tween.
        Shape.ShadowTrans.parent = transform.parent;
        yield return new WaitForSeconds(0.5f);
        HOTween.To(transform, 2, new TweenParms().Prop("position", transform.position + new Vector3(40, -40, 0)));
        HOTween.To(Shape.ShadowTrans, 2, new TweenParms().Prop("localScale", new Vector3(0.8f, 0.8f, 0)));
        HOTween.To(transform, 2, new TweenParms().Prop("rotation", Quaternion.Euler(0, 0, 20)));
        HOTween.To(Shape.ShadowTrans, 2, new TweenParms().Prop("rotation", Quaternion.Euler(0, 0, 20)));
        // Waits until the 2-second tweens have finished before launching.
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(LaunchEnemy());
    }

    IEnumerator LaunchEnemy()
    {
        Transform FormationObj = PathologicalGames.PoolManager.Pools["WeaponPool"].Spawn("EnemyFormation");
        FormationObj.position = transform.position;
        // The formation faces the world origin in the xy plane.
        Vector3 Dir = Vector3.zero - transform.position;
        Dir.z = 0;
        Dir = Dir.normalized;
        FormationObj.up = Dir;
        EnemyFormation Formation = FormationObj.GetComponent<EnemyFormation>();

        // The formation id is parsed from the head sprite name string, and int.Parse throws if
        // that string is not an integer.
        string Str = AttackerData.Instance.GetAttackerHeadSpriteName(MyWeapon.Id);
        int FormationID = int.Parse(Str);
        // Waits until the formation is fully created before launching it toward the origin.
        yield return StartCoroutine(Formation.CreateWeaponFormation(FormationID));
        Formation.LaunchToPoint(Vector3.zero);

        // Take-off follows three seconds later; OnDisable cancels it by name.
        Invoke("TakeOff", 3);
    }
}
