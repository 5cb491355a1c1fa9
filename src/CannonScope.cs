/*
 * Picks and fires at targets for one cannon of a base. Enemies without shields that enter the
 * SphereCollider trigger join TargetList. Every two seconds, CheckIsExistBoss also adds unshielded
 * bosses that are within 1500 units of the world origin, wherever they are relative to the cannon.
 * SetTargetInList chooses the first boss in the list, or else the nearest target. The DealTank
 * coroutine checks every 0.5 seconds and fires through Attack when the attack is ready. Each time
 * a target is added, DealTank is restarted. It ends once the owning base is marked destroyed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CannonScope : MonoBehaviour
{
    /// <summary>
    /// 加农炮的射击范围(半径)
    /// </summary>
    public float Range;

    /// <summary>
    /// Assigned by Base; DealTank watches its IsDestroy to stop and clean up.
    /// </summary>
    public IBase BaseScript;

    public CannonAttack Attack;

    /// <summary>
    /// 目标坦克
    /// </summary>
    GameObject Target;

    /// <summary>
    /// 遍历检测攻击目标时间间隔
    /// </summary>
    float Interval = 0.5f;



    /// <summary>
    /// 最近的目标与自身距离
    /// </summary>
    float MinDistance = int.MaxValue;

    /// <summary>
    /// 敌人小弟武器类脚本控制
    /// </summary>
    EnemyWeapon EnemyWeaponScript;

    List<GameObject> TargetList = new List<GameObject>();

    /// <summary>
    /// 基地id
    /// </summary>
    int BaseId;

    /// <summary>
    /// 攻击索引id
    /// </summary>
    int BeAttackId;

    /// <summary>
    /// 攻击BOSS的范围，不在这个范围内，boss不会被炮塔类基地攻击
    /// </summary>
    float AttackBossDistance = int.MaxValue;

    #region  由5.2号版本引入的btoss攻击的增加
    /// <summary>
    /// 检测有无boss
    /// </summary>
    void CheckIsExistBoss()
    {
        // This scans every active EnemyWeapon in the scene on each two-second call.
        EnemyWeapon[] weapon = FindObjectsOfType(typeof(EnemyWeapon)) as EnemyWeapon[];
        for (int i = 0; i < weapon.Length; i++)
        {
            if (IsEnemyBoss(weapon[i]))
            {
                if (!weapon[i].HaveShield && !TargetList.Contains(weapon[i].gameObject) && Vector3.Distance(weapon[i].transform.position, Vector3.zero) < AttackBossDistance)
                {
                    TargetList.Add(weapon[i].gameObject);
                }
            }
        }
        SetTargetInList();
        // Stopping first keeps only one DealTank loop running.
        StopAllCoroutines();
        StartCoroutine(DealTank());
    }

    bool IsEnemyBoss(EnemyWeapon weapon)
    {
        if (IDTool.IsEnemyBoss(weapon.Id))
            return true;
        else
            return false;
    }
    #endregion


    /// <summary>
    /// Needs a SphereCollider on this object, which Base adds before calling this. The collider
    /// radius is the detection range, and Range adds 200 units of margin for firing. For example, a
    /// radius of 600 lets the cannon keep firing out to 800 units.
    /// </summary>
    public void SetData(int baseId)
    {
        BaseId = baseId;
        Target = null;
        MinDistance = int.MaxValue;
        TargetList.Clear();

        //攻击半径采用球形检测的范围
        SphereCollider col = this.GetComponent<SphereCollider>();
        col.radius = BaseData.Instance.GetCannonAttackRange(baseId);
        //波动一点范围
        Range = col.radius + 200;


        AttackBossDistance = 1500;
        // Starts the boss scan right away and repeats it every two seconds until Recycle cancels
        // it.
        InvokeRepeating("CheckIsExistBoss", 0, 2);
    }

    void OnTriggerEnter(Collider other)
    {
        // Anything without an EnemyWeapon, or whose Id is not an enemy, is ignored.
        if (null == other.transform.GetComponent<EnemyWeapon>() || !IDTool.IsEnemy(other.transform.GetComponent<EnemyWeapon>().Id))
            return;
        EnemyWeaponScript = other.transform.GetComponent<EnemyWeapon>();
        if (!EnemyWeaponScript.HaveShield) //没有装盾牌才打
        {
            TargetList.Add(other.gameObject);
            SetTargetInList();
            StopAllCoroutines();

            StartCoroutine(DealTank());
        }

    }

    void OnTriggerExit(Collider other)
    {
        if (TargetList.Contains(other.gameObject))
        {
            TargetList.Remove(other.gameObject);
            SetTargetInList();

        }
    }

    IEnumerator DealTank()
    {
        while (true)
        {
            if (BaseScript.IsDestroy)
            {
                Recycle();
                yield break;
            }

            // A destroyed or inactive target is dropped and a new one is chosen. Firing waits for
            // the next tick.
            if (null == Target || !Target.activeInHierarchy)
            {
                if (TargetList.Contains(Target))
                {
                    TargetList.Remove(Target);
                }
                SetTargetInList();
            }
            else
            {
                float dis = Vector3.Distance(this.transform.position, Target.transform.position);
                EnemyWeapon weapon = Target.GetComponent<EnemyWeapon>();
                // Bosses are fired at whatever their distance; other targets only within Range.
                if (IsEnemyBoss(weapon) || dis < Range) //如果是boss或者在武器的攻击范围内
                {
                    if (Attack.IsAttack())
                    {
                        Vector3 targetpos = Target.transform.position;
                        if (IsEnemyBoss(weapon))
                        {
                            float predis = 0;
                            if (weapon.Move != null)
                            {
                                // This leads the shot by distance times speed over (1000 plus
                                // speed). Example: dis 1000 and MoveSpeed 100 give about 90.9
                                // units, and the aim point moves that far against this cannon's
                                // own up direction.
                                predis = dis * weapon.Move.MoveSpeed / (1000 + weapon.Move.MoveSpeed);
                            }
                            targetpos -= predis * transform.up;
                        }

                        Attack.Fire(targetpos);
                    }
                }
            }

            yield return new WaitForSeconds(Interval);
        }
    }

    /// <summary>
    /// 设置炮台范围内的最近敌人坦克目标
    /// </summary>
    void SetTargetInList()
    {
        // The list is scanned in order. Entries that are null or inactive are removed in place,
        // with i stepped back so no entry is skipped. The first boss found wins outright,
        // otherwise the smallest distance wins.
        MinDistance = int.MaxValue;
        int index = 0;
        Target = null;
        for (int i = 0; i < TargetList.Count; i++)
        {
            GameObject tempGo = TargetList[i];
            if (null == tempGo || !tempGo.activeSelf)
            {
                TargetList.RemoveAt(i);
                i--;
                continue;
            }

            EnemyWeapon weapon = tempGo.GetComponent<EnemyWeapon>();
            if (IsEnemyBoss(weapon))
            {
                index = i;
                break;
            }

            float tempDistance = Vector3.Distance(this.transform.position, tempGo.transform.position);
            if (tempDistance < MinDistance)
            {
                MinDistance = tempDistance;
                index = i;
            }
        }

        // With nothing left, every coroutine stops, including DealTank; a new entry or the next
        // boss scan restarts it.
        if (TargetList.Count == 0)
        {
            Target = null;
            MinDistance = int.MaxValue;
            StopAllCoroutines();
        }
        else
        {
            Target = TargetList[index];
        }

    }

    /// <summary>
    /// Unlike SetTargetInList, this also cancels the repeating boss scan.
    /// </summary>
    public void Recycle()
    {
        TargetList.Clear();
        Target = null;
        MinDistance = int.MaxValue;
        StopAllCoroutines();

        CancelInvoke("CheckIsExistBoss");
    }
}
