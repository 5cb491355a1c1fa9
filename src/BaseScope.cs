/*
 * A base's targeting trigger. When an enemy Weapon enters the attached collider, WeaponDectect
 * gives its threat level. Any object with a level below int.MaxValue is kept in TargetList, and
 * the lowest level becomes Target. While a target is held, the DealTank coroutine polls every
 * Interval seconds and calls Attack.MachieAttack when the target is within Range. SetTargetInList
 * re-picks from the list whenever the target leaves or becomes inactive. SetData resets this state
 * and derives Range, and Recycle clears it and stops the loop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class BaseScope : MonoBehaviour {
    public float Range;
    public WeaponMachieAttack Attack;
    public IBase BaseScript;

    GameObject Target;
    float Interval = 0.1f;

    int BaseId;
    int BeAttackId;
    /// <summary>
    /// Threat level of the current Target. Lower values win, and int.MaxValue means no target is
    /// held.
    /// </summary>
    int TargetLevel = int.MaxValue;

    List<GameObject> TargetList = new List<GameObject>();

    /// <summary>
    /// 设置数据
    /// </summary>
    /// <param name="baseId">Base ID.</param>
    public void SetData(int baseId)
    {
        this.BaseId = baseId;
        Target = null;
        TargetLevel = int.MaxValue;
        TargetList.Clear();

        SphereCollider Coll = GetComponent<SphereCollider>();
        // Range is the trigger sphere radius plus 300, so a radius of 200 gives 500. DealTank
        // checks distance against this value, not against the collider.
        Range = Coll.radius + 300f;
    }

    public GameObject GetCurTarget()
    {
        return Target;
    }

    public int GetBaseId()
    {
        return BaseId;
    }
    void OnTriggerEnter(Collider other)
    {
        if (null == other.transform.GetComponent<Weapon>() || !IDTool.IsEnemy(other.transform.GetComponent<Weapon>().Id))
        {
            return;
        }
        BeAttackId = other.transform.GetComponent<Weapon>().Id;
        // A level of int.MaxValue from Dectect means the object is not a target, so it is neither
        // listed nor attacked.
        int ThreatLevel = WeaponDectect.GetInstance().Dectect(BaseId, BeAttackId);
        if (ThreatLevel < int.MaxValue)
        {
            TargetList.Add(other.gameObject);
            if (ThreatLevel < TargetLevel)
            {
                TargetLevel = ThreatLevel;
                Target = other.gameObject;
                // Stopping before restarting keeps a single DealTank loop running whenever a
                // better target arrives.
                StopAllCoroutines();
                if (this.transform.gameObject.activeInHierarchy)
                {
                    StartCoroutine(DealTank()); //开启协程  
                }
            }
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

    /// <summary>
    /// 处理 坦克
    /// </summary>
    IEnumerator DealTank()
    {
        while (true)
        {
            // A destroyed base stops firing and clears its targets, which ends this loop.
            if (BaseScript.IsDestroy)
            {
                Attack.StopAttack();
                Recycle();
                yield break;
            }
            // A destroyed or deactivated target is removed and replaced. If the list then empties,
            // SetTargetInList stops this coroutine.
            if (null == Target || !Target.activeSelf)
            {
                if (TargetList.Contains(Target))
                {
                    TargetList.Remove(Target);
                }
                Attack.StopAttack();
                SetTargetInList();
            }
            else
            {
                if (null == Attack)
                {
                    Attack = this.transform.GetComponent<WeaponMachieAttack>();
                }
                Vector3 TargetPos = Target.transform.position;
                float Distance = Vector3.Distance(this.transform.position, TargetPos);
                if (Distance < Range)
                {
                    Attack.MachieAttack(this);
                }
            }
            yield return new WaitForSeconds(Interval);
        }
    }

    void SetTargetInList()
    {
        TargetLevel = int.MaxValue;
        int index = 0;
        Target = null;
        for (int i = 0; i < TargetList.Count; i++)
        {
            GameObject Obj = TargetList[i];
            if (Obj == null || !Obj.activeSelf)
            {
                // Removing the entry and decrementing i keeps the loop on the element that shifted
                // into slot i.
                TargetList.RemoveAt(i);
                i--;
                continue;
            }
            BeAttackId = Obj.transform.GetComponent<Weapon>().Id;
            int ThreatLevel = WeaponDectect.GetInstance().Dectect(BaseId, BeAttackId);
            if (ThreatLevel < TargetLevel)
            {
                TargetLevel = ThreatLevel;
                index = i;
            }
        }
        if (TargetList.Count == 0)
        {
            Target = null;
            TargetLevel = int.MaxValue;
            Attack.StopAttack();
            StopAllCoroutines();
        }
        else
        {
            // index stays valid because any removals made after it was recorded are at later
            // positions.
            Target = TargetList[index];
        }
    }
    //重置
    public void Recycle()
    {
        TargetList.Clear();
        Target = null;
        TargetLevel = int.MaxValue;
        StopAllCoroutines();
    }
}
