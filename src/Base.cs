/*
 * Builds, upgrades and tears down one base according to the weapon type that IDTool.GetWeaponType
 * returns for BaseId. Type 5 gives each of the first CannonCount children of Guns a CannonAttack,
 * a CannonScope and a SphereCollider, and registers the attack with CannonManager. Type 6 adds a
 * LaserPlatform that is driven by the tk2d UI item's OnDown delegate. Any other type uses a weapon
 * factory (MineWeaponFactory for type 4, WeaponFactory otherwise) plus per-head attack and scope
 * components. UpgradePlatform, Recycle and Destory branch on the same type values and look up the
 * components SetPlatform added, so the four methods must stay in step.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;
using System.Collections.Generic;

public class Base : IBase
{
    /// <summary>
    /// Shown for two seconds by PlayParticle after SetPlatform and after every UpgradePlatform.
    /// </summary>
    public GameObject ParticleObj;
    public ParticleSystem ParticleEffect;
    /// <summary>
    /// 炮台底座冷却零件，用来判断冷却时间显示进度
    /// </summary>
    public Transform CooldownTras;

    /// <summary>
    /// 武器发射的液体队伍
    /// </summary>
    IWeaponFactory weaponFactory;

    /// <summary>
    /// 超级炮类型武器对象
    /// </summary>
    LaserPlatform laserPlatform;

    /// <summary>
    /// 炮塔的数量
    /// </summary>
    int CannonCount;

    /// <summary>
    /// 发射武器射击的头的数量
    /// </summary>
    int HeadCount;

    /// <summary>
    /// The SendMessage name is set first so cannon and factory bases answer a press through
    /// BaseOnDown; the laser branch clears it again and uses a delegate instead.
    /// </summary>
    protected override void SetPlatform()
    {
        //绑定点击函数
        tk2duiItem.SendMessageOnDownMethodName = "BaseOnDown";

        if (IDTool.GetWeaponType(BaseId) == 5)//加农炮类型
        {
            // One Guns child per attacker: children 0 to CannonCount-1 are used, so Guns needs at
            // least that many children. Recycle and Destory loop over this same count.
            CannonCount = BaseData.Instance.GetAttackerNum(BaseId);

            for (int i = 0; i < CannonCount; i++)
            {
                CannonAttack attck = Guns.GetChild(i).gameObject.AddComponent<CannonAttack>();
                attck.SetData(BaseId);

                CannonScope script = Guns.GetChild(i).gameObject.AddComponent<CannonScope>();




                // The collider is added before script.SetData because CannonScope.SetData reads
                // this SphereCollider to set its radius and Range.
                SphereCollider col = Guns.GetChild(i).gameObject.AddComponent<SphereCollider>();


                script.SetData(BaseId);
                script.BaseScript = this;
                script.Attack = attck;

                // Recycle and Destory remove each attack from CannonManager before destroying it.
                CannonManager.Instacne.AddCannonAttack(attck);
            }


        }
        else if (IDTool.GetWeaponType(BaseId) == 6)//激光炮类型
        {
            laserPlatform = this.gameObject.AddComponent<LaserPlatform>();
            // The laser answers presses through this delegate. Recycle, Destory and OnDisable each
            // remove it again.
            tk2duiItem.OnDown += laserPlatform.OnDown;

            // With the message name cleared, only the delegate reacts to a press.
            tk2duiItem.SendMessageOnDownMethodName = string.Empty;
            // The laser always uses Guns child 4; UpgradePlatform, Recycle and Destory use the
            // same index.
            Guns.GetChild(4).gameObject.SetActive(true);
            laserPlatform.SetData(BaseId, Guns.GetChild(4));
        }
        else
        {
            if (IDTool.GetWeaponType(BaseId) == 4)
            {
                weaponFactory = this.gameObject.AddComponent<MineWeaponFactory>();
                // This base's mine allowance is added to the global maximum. UpgradePlatform
                // adjusts it by the difference, and Recycle and Destory subtract it.
                CarryMineNum = BaseData.Instance.GetCarryMine(BaseId);
                GameControl.Instance.AddMaxMine(CarryMineNum);
            }
            else
            {
                weaponFactory = this.gameObject.AddComponent<WeaponFactory>();
            }

            ///vector3[]  武器发射的起始方向
            if (BaseData.Instance.GetGunPos(BaseId) != null)
            {
                // One head per gun position. When there are no positions, HeadCount is 0, so no
                // heads get components but the factory is still set up and launched.
                HeadCount = BaseData.Instance.GetGunPos(BaseId).Length;
            }
            else
            {
                HeadCount = 0;
            }

            for (int i = 0; i < HeadCount; i++)
            {
                WeaponMachieAttack attack = Guns.GetChild(i).gameObject.AddComponent<WeaponMachieAttack>();
                BaseScope script = Guns.GetChild(i).gameObject.AddComponent<BaseScope>();

                SphereCollider col = Guns.GetChild(i).gameObject.AddComponent<SphereCollider>();

                attack.SetData(BaseId);
                script.BaseScript = this;
                script.Attack = attack;
                script.SetData(BaseId);
                // The radius is set on the collider just added at the line above; isTrigger is set
                // so the scope receives trigger events.
                Guns.GetChild(i).GetComponent<SphereCollider>().radius = 300;
                col.isTrigger = true;
            }
            weaponFactory.SetData(BaseId);
            weaponFactory.InitFactory();

            // FormatPosIndex is assigned before FirstLaunch, so the first launch sees this base's
            // position index (BasePlatform.FirstLaunch uses it to pick a formation target).
            weaponFactory.FormatPosIndex = PositionIndex;
            weaponFactory.FirstLaunch();
        }

        // Runs for every weapon type.
        StartCoroutine(PlayParticle());
    }

    IEnumerator DelayFirstLaunch()
    {
        yield return new WaitForSeconds(2);
        weaponFactory.FirstLaunch();
    }

    /// <summary>
    /// Play(true) and Stop(true) also act on child particle systems. The object is hidden again
    /// after two seconds.
    /// </summary>
    IEnumerator PlayParticle()
    {
        ParticleObj.SetActive(true);
        ParticleEffect.Play(true);
        yield return new WaitForSeconds(2);
        ParticleObj.SetActive(false);
        ParticleEffect.Stop(true);
    }

    /// <summary>
    /// 底座贴图创建出来默认半透明后恢复为实体
    /// </summary>
    protected override void SetShape()
    {
        base.SetShape();

        // HOTween.From animates each sprite from fully transparent back to its current colour over
        // two seconds.
        foreach (tk2dSprite spr in this.transform.GetComponentsInChildren<tk2dSprite>())
        {
            HOTween.From(spr, 2f, new TweenParms().Prop("color", new Color(1, 1, 1, 0)));
        }

        ShadowSprit.color = new Color(0, 0, 0, 0.4f);

        // GetComponentsInChildren also returns this object's own collider, so the base cannot be
        // pressed while it fades in. RevertCollider turns every collider back on after the same
        // two seconds.
        foreach (Collider collider in this.transform.GetComponentsInChildren<Collider>())
        {
            collider.enabled = false;
        }


        StartCoroutine(RevertCollider());

        //只擦头的升级提示位置
        UpgradeTips.transform.localPosition = new Vector3(0, BodySprite.GetBounds().size.y / 2 + 20);
    }

    IEnumerator RevertCollider()
    {
        yield return new WaitForSeconds(2);
        foreach (Collider collider in this.transform.GetComponentsInChildren<Collider>())
        {
            collider.enabled = true;
        }
    }

    /// <summary>
    /// 升级函数
    /// </summary>
    protected override void UpgradePlatform()
    {

        // The type is read again from the new BaseId. Example: a cannon base going from 2 to 3
        // attackers reconfigures children 0 and 1 and gives child 2 new components, which are
        // registered with CannonManager. Children beyond the new count are left as they are.
        if (IDTool.GetWeaponType(BaseId) == 5)//加农炮类型
        {
            CannonCount = BaseData.Instance.GetAttackerNum(BaseId);

            for (int i = 0; i < CannonCount; i++)
            {
                CannonAttack attck = Guns.GetChild(i).gameObject.GetComponent<CannonAttack>();

                CannonScope script = Guns.GetChild(i).gameObject.GetComponent<CannonScope>();

                SphereCollider col = Guns.GetChild(i).gameObject.GetComponent<SphereCollider>();

                // Only the attack is checked. When it is missing, all three components are added
                // together, matching how SetPlatform created them.
                if (null == attck)
                {
                    attck = Guns.GetChild(i).gameObject.AddComponent<CannonAttack>();
                    script = Guns.GetChild(i).gameObject.AddComponent<CannonScope>();

                    col = Guns.GetChild(i).gameObject.AddComponent<SphereCollider>();

                    CannonManager.Instacne.AddCannonAttack(attck);
                }


                attck.SetData(BaseId);
                script.SetData(BaseId);
                script.BaseScript = this;
                script.Attack = attck;
            }
        }
        else if (IDTool.GetWeaponType(BaseId) == 6)//激光炮类型
        {
            // laserPlatform comes from SetPlatform; upgrading only passes it the new id.
            laserPlatform.SetData(BaseId, Guns.GetChild(4));
        }
        else
        {
            if (IDTool.GetWeaponType(BaseId) == 4)
            {
                UpgradeCarryMineNum = BaseData.Instance.GetCarryMine(BaseId);
                // Example: CarryMineNum 3 and UpgradeCarryMineNum 5 gives AddMaxMine(2); going
                // from 5 to 3 gives ReduceMaxMine(2). Equal values change nothing.
                if (CarryMineNum != UpgradeCarryMineNum)
                {
                    if (CarryMineNum < UpgradeCarryMineNum)
                    {
                        GameControl.Instance.AddMaxMine(UpgradeCarryMineNum - CarryMineNum);
                    }
                    else
                    {
                        GameControl.Instance.ReduceMaxMine(CarryMineNum - UpgradeCarryMineNum);
                    }
                }

                CarryMineNum = UpgradeCarryMineNum;
            }

            // The factory is upgraded before the heads are rebuilt for the new gun positions.
            weaponFactory.Upgrade(BaseId);

            ///vector3[]  武器发射的起始方向
            if (BaseData.Instance.GetGunPos(BaseId) != null)
            {
                HeadCount = BaseData.Instance.GetGunPos(BaseId).Length;
            }
            else
            {
                HeadCount = 0;
            }

            for (int i = 0; i < HeadCount; i++)
            {
                WeaponMachieAttack attack = Guns.GetChild(i).gameObject.GetComponent<WeaponMachieAttack>();
                BaseScope script = Guns.GetChild(i).gameObject.GetComponent<BaseScope>();

                SphereCollider col = Guns.GetChild(i).gameObject.GetComponent<SphereCollider>();

                // A head with no WeaponMachieAttack is treated as new and gets all three
                // components.
                if (null == Guns.GetChild(i).gameObject.GetComponent<WeaponMachieAttack>())
                {
                    attack = Guns.GetChild(i).gameObject.AddComponent<WeaponMachieAttack>();
                    script = Guns.GetChild(i).gameObject.AddComponent<BaseScope>();

                    col = Guns.GetChild(i).gameObject.AddComponent<SphereCollider>();
                }

                attack.SetData(BaseId);
                script.BaseScript = this;
                script.Attack = attack;
                script.SetData(BaseId);
                Guns.GetChild(i).GetComponent<SphereCollider>().radius = 300;
                col.isTrigger = true;
            }
        }

        StartCoroutine(PlayParticle());
    }

    /// <summary>
    /// The IsDestroy guard makes Recycle and Destory run their teardown once between them.
    /// Deactivating the object first triggers OnDisable, which removes the laser delegate before
    /// the laser branch below removes it again.
    /// </summary>
    public override void Recycle()
    {
        if (IsDestroy)
            return;

        IsDestroy = true;

        BloodTras.gameObject.SetActive(false);
        this.gameObject.collider.enabled = false;
        // Because of this reset, the factory below receives a FormatPosIndex of -1.
        PositionIndex = -1;
        this.gameObject.SetActive(false);

        if (IDTool.GetWeaponType(BaseId) == 5)//加农炮类型
        {
            for (int i = 0; i < CannonCount; i++)
            {
                CannonAttack attck = Guns.GetChild(i).gameObject.GetComponent<CannonAttack>();
                CannonManager.Instacne.RemoveCannonAttack(attck);
                Destroy(attck);
                CannonScope script = Guns.GetChild(i).gameObject.GetComponent<CannonScope>();

                Destroy(script);

                SphereCollider col = Guns.GetChild(i).gameObject.GetComponent<SphereCollider>();
                Destroy(col);
                Guns.GetChild(i).gameObject.gameObject.SetActive(false);
            }
            // Resetting the count keeps later loops over CannonCount from touching removed
            // components.
            CannonCount = 0;
        }
        else if (IDTool.GetWeaponType(BaseId) == 6)//激光炮类型
        {
            tk2duiItem.OnDown -= laserPlatform.OnDown;
            Guns.GetChild(4).gameObject.SetActive(false);
            Destroy(laserPlatform);
        }
        else
        {
            // Recycle calls DisapperAllWeapon and hides each gun child, whereas Destory calls
            // DestoryAllWeapon and leaves the children active.
            weaponFactory.DisapperAllWeapon();
            weaponFactory.FormatPosIndex = PositionIndex;
            Destroy(weaponFactory);

            for (int i = 0; i < HeadCount; i++)
            {
                WeaponMachieAttack attack = Guns.GetChild(i).gameObject.GetComponent<WeaponMachieAttack>();
                BaseScope script = Guns.GetChild(i).gameObject.GetComponent<BaseScope>();

                SphereCollider col = Guns.GetChild(i).gameObject.GetComponent<SphereCollider>();

                Destroy(attack); ;
                Destroy(script);
                Destroy(col);
                Guns.GetChild(i).gameObject.SetActive(false);
            }

            if (IDTool.GetWeaponType(BaseId) == 4)
            {
                // Gives back this base's allowance from the global mine maximum.
                GameControl.Instance.ReduceMaxMine(CarryMineNum);
            }
        }
    }

    /// <summary>
    /// 销毁底座
    /// </summary>
    public override void Destory()
    {
        if (IsDestroy)
            return;

        // base.Destory runs before IsDestroy is set here.
        base.Destory();

        IsDestroy = true;

        AudioManger.Instance.Play("BaseExp");

        BloodTras.gameObject.SetActive(false);
        this.gameObject.collider.enabled = false;
        // The position index is passed to the list manager before it is reset to -1.
        creatBaseListManage.DestoryBase(BaseId, PositionIndex);
        PositionIndex = -1;


        if (IDTool.GetWeaponType(BaseId) == 5)//加农炮类型
        {
            for (int i = 0; i < CannonCount; i++)
            {
                CannonAttack attck = Guns.GetChild(i).gameObject.GetComponent<CannonAttack>();
                CannonManager.Instacne.RemoveCannonAttack(attck);
                Destroy(attck);
                CannonScope script = Guns.GetChild(i).gameObject.GetComponent<CannonScope>();

                Destroy(script);

                SphereCollider col = Guns.GetChild(i).gameObject.GetComponent<SphereCollider>();
                Destroy(col);
            }
            CannonCount = 0;
        }
        else if (IDTool.GetWeaponType(BaseId) == 6)//激光炮类型
        {
            tk2duiItem.OnDown -= laserPlatform.OnDown;
            Guns.GetChild(4).gameObject.SetActive(false);
            Destroy(laserPlatform);
        }
        else
        {
            weaponFactory.DestoryAllWeapon();
            weaponFactory.FormatPosIndex = PositionIndex;
            Destroy(weaponFactory);

            for (int i = 0; i < HeadCount; i++)
            {
                WeaponMachieAttack attack = Guns.GetChild(i).gameObject.GetComponent<WeaponMachieAttack>();
                BaseScope script = Guns.GetChild(i).gameObject.GetComponent<BaseScope>();

                SphereCollider col = Guns.GetChild(i).gameObject.GetComponent<SphereCollider>();

                Destroy(attack); ;
                Destroy(script);
                Destroy(col);
            }

            if (IDTool.GetWeaponType(BaseId) == 4)
            {
                GameControl.Instance.ReduceMaxMine(CarryMineNum);
            }
        }

        // Destory deactivates the object last, so OnDisable runs only after the teardown above.
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Removing a handler that is not subscribed has no effect in C#, so this does nothing harmful
    /// when Recycle or Destory has already unsubscribed.
    /// </summary>
    void OnDisable()
    {
        if (IDTool.GetWeaponType(BaseId) == 6)
        {
            tk2duiItem.OnDown -= laserPlatform.OnDown;
        }
    }
}
