/*
 * Movement for mining workers: speed comes from MiningData plus a skill bonus, and destinations
 * are the factory or a mine or supply. Chasing a target runs as two alternating coroutines, so the
 * worker re-aims at the target's current position about once a second.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class MineWeaponMove : WeaponMove
{
    private void Start()
    {
    }

    public override void SetData(int weaponId)
    {
        WeaponId = weaponId;

        if (MyTransform == null)
        {
            MyTransform = GetComponent<Transform>();
        }

        MoveSpeed = MiningData.Instance.GetMoveSpeed(WeaponId);

        AddSkillAttribute();

        IsStop = false;
    }

    /// <summary>
    /// 正常返回自己格子位置
    /// </summary>
    public override void MoveToFormatGuidPoint()
    {
        MineWeapon Mine = (MineWeapon)MyWeapon;
        // While its worker has an active target, a return to formation becomes a trip to that
        // target instead.
        if (Mine.MineSupTrans != null && Mine.MineSupTrans.gameObject.activeSelf )
        {
            MoveToMineSup(Mine.MineSupTrans);
        }
        else
        {
            MoveToGuidPoint(FormatGuidPoint.position, null);
        }
    }

    /// <summary>
    /// 回搬运基地
    /// </summary>
    public void MoveToBase()
    {
        IWeaponFactory Factory = MyWeapon.Factory;
        Transform FactoryTran = Factory.transform;
        float OffsetX = 10f + 30 * Random.value;
        float OffsetY = 10f + 30 * Random.value;
        OffsetX *= Random.value > 0.5 ? 1 : -1;
        OffsetY *= Random.value > 0.5 ? 1 : -1;
        Vector3 OffsetV3 = new Vector3(OffsetX, OffsetY, 0);
        MoveToGuidPoint(FactoryTran.position, null);
    }

    public void MoveToMineSup(Transform Target)
    {
        // Unity cannot start a coroutine on an inactive object, so an inactive worker is not
        // moved.
        if (gameObject.activeInHierarchy)
            StartCoroutine(IEMoveTo(Target));
    }

    IEnumerator IEMoveTo(Transform Target)
    {
        while (true)
        {
            // When the target vanishes, the worker falls back to MoveToFormatGuidPoint, which uses
            // the weapon's stored target if that is active and its formation slot otherwise.
            if (Target == null || !Target.gameObject.activeSelf)
            {
                MoveToFormatGuidPoint();
            }
            else
            {
                float OffsetX = 10f + 20 * Random.value;
                float OffsetY = 10f + 20 * Random.value;
                OffsetX *= Random.value > 0.5 ? 1 : -1;
                OffsetY *= Random.value > 0.5 ? 1 : -1;
                Vector3 OffsetV3 = new Vector3(OffsetX, OffsetY, 0);
                MoveToGuidPoint(Target.position, null);
                // MoveToGuidPoint stops this loop, so the next pass is scheduled afresh.
                StartCoroutine(IEAimLater(Target));
                yield break;
            }

            yield return new WaitForSeconds(1);

        }
    }

    private IEnumerator IEAimLater(Transform Target)
    {
        // Waits one second, then aims again at the target's position at that moment.
        yield return new WaitForSeconds(1);
        StartCoroutine(IEMoveTo(Target));
    }

    /// <summary>
    /// Left empty, so a mining worker ignores its attacker.
    /// </summary>
    public override void MovoToAttacker(Transform AttackerTrans)
    {
        
    }

}
