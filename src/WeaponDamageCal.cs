/*
 * Base component for HP bookkeeping. SetData loads max HP from AttackerData or MiningData,
 * depending on the ID, and fills Hp. CalculateHpByTime spreads damage over a duration as 0.2 s
 * ticks in a coroutine, passing each tick to the virtual CalculateHp, which is empty here. GetKey
 * maps an ID to a small index; Awake builds two multiplier tables of 8x6 and 6x8.
 */
using System.Collections;
using UnityEngine;

public class WeaponDamageCal : MonoBehaviour
{
    public int Selfid;			//自己的id（注意：自己的id显示在当前对象的HP状态栏）
    public float Hp;			//当前生命值
    public float Maxhp;			//最大生命值
    protected bool IsDead;		//看是否死亡
    protected bool StartTinming;//要求开始计时
    protected float AccumulateTime;//累计计时
    protected float[,] SelfDamageRelate;//武器对自己克制关系
    protected float[,] EnemyDamageRelate;//武器对敌人克制关系
    protected float ReduceDamagePercent = 1;//减伤
    private float EachTimeDamage;//每次伤害时间
    private int RepeatTimes;//重复次数
    protected float DuringTime = 2;//生命栏显示时间
    /// <summary>
    /// Serves both as the tick length for spread damage and as the threshold below which damage
    /// lands at once.
    /// </summary>
    private float DeltaTime = 0.2f;//时间增量
    public void Awake()
    {
        //克制关系表赋值
        SelfDamageRelate = new float[,] { {1,1,0.3333f,0,1,0}, 
                                          {0.3333f,1,1,0,1,0}, 
                                          {1,0.3333f,1,0,1,0}, 
                                          {1,1,0.3333f,0,1,0}, 
                                          {0.3333f,1,1,0,1,0},
                                          {1,0.3333f,1,0,1,0}, 
                                          {1,1,1,1,1,0}, 
                                          {1,1,1,1,1,0} };
        EnemyDamageRelate = new float[,] { {1,1,0.3333f,1,1,0,1,0}, 
                                           {0.3333f,1,1,1,1,0,1,0}, 
                                           {1,0.3333f,1,1,1,0,1,0}, 
                                           {1,1,1,1,1,1,1,0}, 
                                           {1,1,1,1,1,1,1,0}, 
                                           {1,1,1,1,1,1,1,1} };
    }
    public virtual void SetData(int Id, float AddRotio = 0)        //设置数据
    { 
        Selfid = Id; 
        IsDead = false;
        if (IDTool.IsAttackerData(Id))
        {
            Maxhp = AttackerData.Instance.GetHP(Selfid);
            // AddRotio scales only attacker HP: a base of 500 with 0.2 becomes 600. Mining entries
            // ignore it.
            Maxhp += Maxhp * AddRotio;
            Hp = Maxhp;
        }else
        {
            Maxhp = MiningData.Instance.GetHP(Selfid);
            Hp = Maxhp;
        }
        ShowBlood();
    }
    public void ShowBloodGameObject()   //显示血条
    {
        StartTinming = true;
        // Calling this again restarts the timer from 0.
        AccumulateTime = 0;
    }
    public virtual void ShowBlood() { }
    public virtual void Recycle() { }
    public void CalculateHpByTime(float damage, int attacker_id, Transform AttackTransform,float time)    //伤害时间化
    {
        // Inactive objects take no damage; StartCoroutine would also fail on an inactive object.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        if (time < DeltaTime)        //如果时间小于时间增量
        {
            CalculateHp(damage, attacker_id, AttackTransform);
        }else                        //否则
        {
            // Example: 10 damage over 0.9 s gives 4 ticks of 2.5. The leftover 0.1 s is dropped,
            // but the total damage is kept.
            RepeatTimes = (int)(time / DeltaTime);
            EachTimeDamage = damage / RepeatTimes;
            // The tick count and amount are passed as arguments, so a later call overwriting these
            // fields does not change a running sequence.
            StartCoroutine(RepeatCalculateHp(RepeatTimes, EachTimeDamage, attacker_id, AttackTransform));
        }
    }
    IEnumerator RepeatCalculateHp(int repeatTimes,float eachTimeDamage, int attacker_id, Transform AttackTransform)
    {
        for (int i = 0; i < repeatTimes; i++)
        {
            CalculateHp(eachTimeDamage, attacker_id, AttackTransform);
            // The first tick lands immediately and the rest follow at 0.2 s intervals of scaled
            // time. Disabling the object stops the sequence.
            yield return new WaitForSeconds(DeltaTime);
        }
    }
    public virtual void CalculateHp(float damage, int attacker_id, Transform AttackTransform) { }    //伤害计算
    protected int GetKey(int id)                //获得数
    {
        // Enemy types map as follows: 2111-2113 to 0, 2121-2123 to 1, 2131-2133 to 2, and 2114,
        // 2124 and 2134 to 3, 4 and 5. The listed types from 2141 to 2191 map to 6. Any other
        // enemy type falls through to -1.
        if (IDTool.IsEnemy(id))                 //如果是敌人的
        {
            if (IDTool.GetTotalType(id) >= 2111 && IDTool.GetTotalType(id) <= 2113)      //坦克
                return 0;
            if (IDTool.GetTotalType(id) >= 2121 && IDTool.GetTotalType(id) <= 2123)      //坦克
                return 1;
            if (IDTool.GetTotalType(id) >= 2131 && IDTool.GetTotalType(id) <= 2133)      //坦克
                return 2;
            if (IDTool.GetTotalType(id) == 2114)      //火箭兵
                return 3;
            if (IDTool.GetTotalType(id) == 2124)      //火箭兵
                return 4;
            if (IDTool.GetTotalType(id) == 2134)      //火箭兵
                return 5;
            if (IDTool.GetTotalType(id) == 2141)      //直升机
                return 6;
            if (IDTool.GetTotalType(id) == 2151)      //直升机
                return 6;
            if (IDTool.GetTotalType(id) == 2161)      //直升机
                return 6;
            if (IDTool.GetTotalType(id) == 2171)      //直升机
                return 6;
            if (IDTool.GetTotalType(id) == 2181)      //直升机
                return 6;
            if (IDTool.GetTotalType(id) == 2191)      //直升机
                return 6;
        }
        else if (IDTool.IsSelf(id))                     //如果是自己的
        {
            // The four own tank ranges map to 0 to 3, any base to 4 and everything else to 5, so
            // an own ID never yields -1.
            if (IDTool.GetTotalType(id) >= 1111 && IDTool.GetTotalType(id) <= 1115)      //坦克
                return 0;
            if (IDTool.GetTotalType(id) >= 1121 && IDTool.GetTotalType(id) <= 1125)      //坦克
                return 1;
            if (IDTool.GetTotalType(id) >= 1131 && IDTool.GetTotalType(id) <= 1135)      //坦克
                return 2;
            if (IDTool.GetTotalType(id) >= 1141 && IDTool.GetTotalType(id) <= 1145)      //坦克
                return 3;
            if (IDTool.IsBase(id))                       //对于建筑物
                return 4;
            return 5;                                    //剩下的全为冰冻
        }
        // Reached for IDs that are neither enemy nor own, or for unmatched enemy types; -1 cannot
        // be used as a table index.
        return -1;
    }
}
