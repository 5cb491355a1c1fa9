/*
 * Tracks player targets in range of one enemy gun. On trigger entry it accepts only objects tagged
 * SelfWeapon, Base, Supply or Mine, reads each one's id from the matching component and asks
 * WeaponDectect for a priority level, where lower is preferred and int.MaxValue means the object
 * cannot be attacked. Accepted objects join TargetList, and a better one becomes Target and
 * restarts DealTank. On exit, SetTargetInList prunes the list and picks the best target again, or
 * stops attacking and resumes movement when none remain.
 */
using UnityEngine;

//敌方侦查器
public class EnemyWeaponScope : WeaponScope
{
    private void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("SelfWeapon") && !other.CompareTag("Base")
                && !other.CompareTag("Supply") && !other.CompareTag("Mine"))
        {
            return;//不是己方武器
        }
        //首先获得攻击目标的类型ID
        if (other.CompareTag("Base"))
        {
            BeWeaponId = other.transform.GetComponent<IBase>().BaseId;
        }
        else if (other.CompareTag("Supply"))
        {
            BeWeaponId = other.transform.GetComponent<Supply>().Id;
        }
        else if (other.CompareTag("Mine"))
        {
            BeWeaponId = other.transform.GetComponent<Mine>().Id;
        }
        else
        {
            BeWeaponId = other.transform.GetComponent<Weapon>().Id;
        }
        //利用侦察校正器进行侦察校正
        int level = WeaponDectect.GetInstance().Dectect(
            WeaponId, BeWeaponId);//传递侦察者武器类型与攻击目标
        // A new object replaces the current Target only with a strictly lower level; an equal
        // level keeps the existing Target.
        if (level < int.MaxValue) //表示可进行进一步的攻击
        {
            TargetList.Add(other.gameObject);
            if (level < TargetLevel)
            {
                TargetLevel = level;
                Target = other.gameObject; //校正的全局最终值
                StopAllCoroutines();//解决中断消耗攻击的bug
                // StartCoroutine cannot run on an inactive object, so the coroutine starts only
                // when the gun is active in the hierarchy.
                if (transform.gameObject.activeInHierarchy)
                {
                    StartCoroutine(DealTank());
                }
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (TargetList.Contains(other.gameObject))
        {
            TargetList.Remove(other.gameObject);
            //重新设置当前最近的Target
            SetTargetInList();
        }
    }



    public override void SetTargetInList()
    {
        // Target is rebuilt from scratch; BeWeaponId is overwritten while scanning and set to the
        // winner's id afterwards.
        TargetLevel = int.MaxValue; //先重置等级
        int NowIndex = 0;
        int NowId = BeWeaponId;
        Target = null; //重置为空
        // i advances only when an entry is kept, because RemoveAt shifts the next entry into slot
        // i; destroyed or inactive targets are dropped here, and ties keep the earliest entry.
        for (int i = 0; i < TargetList.Count;)
        {
            GameObject temp = TargetList[i];//加入到列表的目标
            if (temp == null || !temp.activeSelf)
            {
                TargetList.RemoveAt(i); //去除列表中当前防御塔选中的死亡目标
            }
            else
            {
                if (temp.CompareTag("Base"))
                {
                    BeWeaponId = temp.transform.GetComponent<IBase>().BaseId;
                }
                else if (temp.CompareTag("Supply"))
                {
                    BeWeaponId = temp.transform.GetComponent<Supply>().Id;
                }
                else if (temp.CompareTag("Mine"))
                {
                    BeWeaponId = temp.transform.GetComponent<Mine>().Id;
                }
                else
                {
                    BeWeaponId = temp.transform.GetComponent<Weapon>().Id;
                }
                int level = WeaponDectect.GetInstance().Dectect(
                    WeaponId, BeWeaponId); //传递侦察者与被侦察者的类型
                if (level < TargetLevel)
                {
                    TargetLevel = level;
                    NowIndex = i;
                    NowId = BeWeaponId;
                }
                ++i;
            }
        }//循环结束.如果当前目标已经移除攻击范围
        // With no targets left, the gun stops, turns forward and drops its DealTank coroutine, and
        // the unit resumes moving if it has a Move component.
        if (TargetList.Count == 0)//目标列表为空
        {
            Target = null;
            TargetLevel = int.MaxValue;
            Attack.StopAttack();
            Attack.RotateGunToForward();
            StopAllCoroutines();
            if (null != WeaponScript.Move)
            {
                WeaponScript.Move.MoveAgain();
            }
        }
        else
        {
            Target = TargetList[NowIndex];//赋值
            BeWeaponId = NowId;


            // Units of total type 2124 that had halted resume moving when the best remaining
            // target is not a base.
            if (IDTool.GetTotalType(WeaponId) == 2124 && WeaponScript.Move.IsStopMoving()
                && !IDTool.IsBase(BeWeaponId))
            {
                WeaponScript.Move.MoveAgain();
            }
        }
    }
}
