/*
 * Sets up and removes an enemy unit. SetData turns shield variants into the plain id, scales
 * health for level 1, passes the id to movement, shape and each gun head, and starts the edge
 * marker for units that own one. Recycle counts the kill and then, by type, despawns the parent
 * container, hands the unit to BulletPool for a self-explosion or bomber blast, or plays an
 * explosion, despawns it and pays any gold award. RecycleByBorder removes a unit that left the
 * field without counting a kill.
 */
using UnityEngine;
using System.Globalization;

public class EnemyWeapon : Weapon
{
    public EnemyFormation Formation;
    [HideInInspector]
    public bool IsComBossChild = false;
    static int Sta = 1;

    public override void SetData(int weaponId)
    {
        // Shield ids are converted before anything else reads weaponId, so every later lookup uses
        // the id without the shield; the scale string is parsed with the invariant culture so a
        // decimal point reads the same in any locale.
        if (IDTool.IsShield(weaponId))
        {
            Shield.SetActive(true);
            weaponId = IDTool.GetNotShieldID(weaponId);
            Shield.transform.localScale = Vector3.one * float.Parse(AttackerData.Instance.GetShiedScale(weaponId), CultureInfo.InvariantCulture);
            HaveShield = true;
        }
        else
        {
            Shield.SetActive(false);
            HaveShield = false;
        }
        DamageCal.SetData(weaponId, 0);
        // Level 1 enemies get a fifth of their normal health, e.g. 500 becomes 100.
        if (GameControl.Instance.GetCurLevel() == 1)
        {
            DamageCal.Hp *= 0.2f;
            DamageCal.Maxhp *= 0.2f;
        }
        Id = weaponId;
        
        if (Move != null)
        {
            Move.SetData(Id);
        }
        Shape.SetData(Id);
        // Child i of Heads is paired with gun position i, so Heads needs at least as many children
        // as the data lists gun positions.
        if (Heads != null && AttackerData.Instance.GetGunPos(Id) != null)
        {
            gunsCount = AttackerData.Instance.GetGunPos(Id).Length;
            for (int i = 0; i < gunsCount; i++)
            {
                Heads.GetChild(i).GetComponent<WeaponScope>().SetData(Id);

                //攻击
                Heads.GetChild(i).GetComponent<WeaponAttack>().SetData(Id);
            }
        }
        else
        {
            gunsCount = 0;
        }
        IsDead = false;

        // Combined-boss children and total type 2181 get no marker of their own; Recycle uses the
        // marker on their parent container instead.
        if (!IsComBossChild && IDTool.GetTotalType(Id) != 2181)
        {
            GetComponent<EnemyMarkMove>().Init(Id);
        }
    }

    public override void Recycle(bool IsDestory = false)
    {
        // In this branch the container is despawned rather than the unit: the grandparent for a
        // combined-boss child and the parent for type 2181, with the fixed explosion id 218101.
        if (IsComBossChild || IDTool.GetTotalType(Id) == 2181)
        {
            //父节点回收
            Transform temp;
            if (IsComBossChild)
            {
                temp = transform.parent.parent;
            }
            else
            {
                temp = transform.parent;
            }

            // If the container is already inactive, nothing is counted or despawned.
            if (!temp.gameObject.activeSelf)
            {
                return;
            }

            temp.GetComponent<EnemyMarkMove>().Recycle();
            //游戏当前状态控制
            GameControl.Instance.KillEnemyCount++;
            ExplosionPool.Instances.PlaceExplosion(transform.position, ExplosionPool.Instances.GetNameById(218101), 218101);
            
            PathologicalGames.PoolManager.Pools["WeaponPool"].Despawn(temp);
        }
        else
        {
            // Actions stop first, so the unit does nothing more while it is counted and returned.
            StopAllAction();

            GetComponent<EnemyMarkMove>().Recycle();
            //游戏当前状态控制
            GameControl.Instance.KillEnemyCount++;
            if (IDTool.IsEnemyBoss(Id))
            {
                GameControl.Instance.KillBossEnemyCount++;
            }
            // Self-exploding (type 4) and bomber (type 9) units hand this object to BulletPool and
            // are not despawned here. Transports (2171) are counted, then recycled like the rest.
            if (IDTool.GetTotalType(Id) == 2171)
            {
                //运输机杀敌数
                GameControl.Instance.KillTransportEnemyCount++;
            }
            if (IDTool.GetWeaponType(Id) == 4)
            {
                SelfExplosionRecycle();
            }
            else if (IDTool.GetWeaponType(Id) == 9)
            {
                BomberExplosionRecycle();
            }
            else
            {
                //爆炸池
                ExplosionPool.Instances.PlaceExplosion(transform.position, ExplosionPool.Instances.GetNameById(Id), Id);

                //对象池
                PathologicalGames.PoolManager.Pools["WeaponPool"].Despawn(transform);

                // The award is read after the despawn; the count is parsed with int.Parse, which
                // throws if it is not a plain integer.
                string awardType = AttackerData.Instance.GetEnemyRecycleAwardType(Id);
                string awardCount = AttackerData.Instance.GetEnemyRecycleAwardNum(Id);
                //金币奖励 (0 = gold)
                if (awardType == "0")
                    GameControl.Instance.AddGameGolden(int.Parse(awardCount));
            }
        }
    }

    /// <summary>
    /// 自爆外部回收
    /// </summary>
    private void SelfExplosionRecycle()
    {
        // Expects a child named GunHeads whose first child carries WeaponExplosionAttack; that
        // component goes to BulletPool as the WeaponAttack, together with this unit's object.
        Transform tempGunHead = this.transform.FindChild("GunHeads").GetChild(0);
        WeaponAttack attack = tempGunHead.GetComponent<WeaponExplosionAttack>();
        BulletPool.Instace.PlaceSelfExplosion(Id, this.gameObject, this.transform.position, attack);
        //杀敌
        GameControl.Instance.KillSelfExplosionEnemyCount++;
    }

    /// <summary>
    /// 轰炸机外部回收
    /// </summary>
    private void BomberExplosionRecycle()
    {
        // Same hand-off as SelfExplosionRecycle, with the BomberAttack component and the bomber
        // kill counter.
        Transform tempGunHead = this.transform.FindChild("GunHeads").GetChild(0);
        WeaponAttack attack = tempGunHead.GetComponent<BomberAttack>();
        BulletPool.Instace.PlaceSelfExplosion(Id, this.gameObject, this.transform.position, attack);
        //杀敌
        GameControl.Instance.KillBomberEnemyCount++;
    }

    /// <summary>
    /// For units that leave through the border: the same cleanup as a kill, but counted in
    /// EnemyAwayCount, with no explosion and no award.
    /// </summary>
    public void RecycleByBorder()
    {
        StopAllAction();

        GetComponent<EnemyMarkMove>().Recycle();
        //移除对象池
        PathologicalGames.PoolManager.Pools["WeaponPool"].Despawn(transform);
        GameControl.Instance.EnemyAwayCount++;
    }
}
