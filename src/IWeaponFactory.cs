/*
 * Base component for weapon factories. A subclass sets WeaponID, WeaponMaxCount and the prefab
 * name. InitFactory then spawns that many units from the "WeaponPool" pool, keeps them hidden in
 * WeaponList and binds them to a WeaponFormation registered with WeaponFormationManage. Launching,
 * upgrading and recycling are virtual hooks that subclasses fill in. DestoryAllWeapon and
 * DisapperAllWeapon both tear down the formation and despawn every unit: the first recycles units
 * that are still active, the second only stops their actions.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

public class IWeaponFactory : MonoBehaviour
{
    /// <summary>
    /// Factory的枚举类型
    /// </summary>
    public enum WeaponType
    { 
        CarWeapon,
        FireWeapon,
        PlaneWeapon,
        MineWeapon
    };
    /// <summary>
    /// Formation的位置序号
    /// </summary>
    public int FormatPosIndex;

    //程序赋数据






    /// <summary>
    /// 武器ID
    /// </summary>
    [HideInInspector]
    public int WeaponID;

    /// <summary>
    /// 武器最大生成数
    /// </summary>
    [HideInInspector]
    public int CurWeaponMaxCount;

    /// <summary>
    /// 所属Platform
    /// </summary>
    [HideInInspector]
    public BasePlatform Platform;

    /// <summary>
    /// Number of units InitFactory spawns into WeaponList; subclasses set it before calling
    /// InitFactory and set CurWeaponMaxCount separately.
    /// </summary>
    protected int WeaponMaxCount;

    /// <summary>
    /// 所属Formation
    /// </summary>
    protected WeaponFormation Formation;

    /// <summary>
    /// Factory自己的枚举类型
    /// </summary>
    protected WeaponType MyWeaponType;

    /// <summary>
    /// 武器预制件名
    /// </summary>
    protected string WeaponPrefabName;

    /// <summary>
    /// Pool
    /// </summary>
    protected SpawnPool Pool;

    /// <summary>
    /// 武器列表
    /// </summary>
    [HideInInspector]
    public List<Weapon> WeaponList = new List<Weapon>();
    

    /// <summary>
    /// A subclass clears this on its first LaunchWeapon, so units are placed at the start position
    /// only once.
    /// </summary>
    protected bool IsFirstLaunch = true;
    protected List<Vector3> Path;

    //程序赋数据End




    //虚函数
    virtual public void SetData(int baseId) { }
    virtual public void FirstLaunch() { }
    virtual public void LaunchWeapon(List<Vector3> Path) { }
    
    /// <summary>
    /// 初始化武器工厂
    /// </summary>
    public void InitFactory()
    {
        // Clearing first means a repeated call rebuilds the list rather than appending to it.
        WeaponList.Clear();
        Pool = PoolManager.Pools["WeaponPool"];

        for (int i = 0; i < WeaponMaxCount; ++i)
        {
            // Units are spawned up front and deactivated at once, so they stay hidden until a
            // launch activates them.
            Transform weaponTF = Pool.Spawn(WeaponPrefabName);
            weaponTF.gameObject.SetActive(false);

            Weapon weapon = weaponTF.GetComponent<Weapon>();
            weapon.Factory = this;
            weapon.SetData(WeaponID);
            WeaponList.Add(weapon);
        }
      
        // The formation is detached from the pool's hierarchy so it moves in world space on its
        // own.
        Transform formTF = Pool.Spawn("Formation");
        formTF.parent = null;
        Formation = formTF.GetComponent<WeaponFormation>();

        // Only plane factories get a plane formation; every other type gets IsPlane false.
        if (MyWeaponType == WeaponType.PlaneWeapon)
        {
            Formation.IsPlane = true;
        }
        else
        {
            Formation.IsPlane = false;
        }

        Formation.Init(this);

        // Every unit's movement component points at the same formation object.
        for (int i = 0; i < WeaponList.Count; ++i)
        {
            WeaponMove move =WeaponList[i].Move;
            move.Formation = Formation;
        }

        WeaponFormationManage.Instance.Regist(Formation);
    }


     virtual public void Upgrade(int nextLevelBaseId)
    {

      
    }

    /// <summary>
    /// 回收能回收的Weapon，武器全部属性还原
    /// </summary>
    virtual public void RecycleWeapon() { }

    /// <summary>
    /// 销毁编队，销毁Weapon，武器全部属性还原
    /// </summary>
    virtual public void DestoryAllWeapon()
    {
        if (null != Formation)
        {
            // The formation is unregistered and deselected before it is despawned, so the manager
            // holds no formation that is back in the pool.
            WeaponFormationManage.Instance.Remove(Formation);

            if (Formation.IsChoose)
            {
                Formation.ClearFormationState();
            }

            Pool.Despawn(Formation.transform);
        }

        for (int i = 0; i < WeaponList.Count; ++i)
        {
            // Only units still in the scene are recycled, but every unit is despawned either way
            // and the list is then emptied.
            if (WeaponList[i].gameObject.activeInHierarchy)
            {
                WeaponList[i].Recycle(true);
            }

            Pool.Despawn(WeaponList[i].transform);
        }

        WeaponList.Clear();

        if (Platform != null)
        {
            Platform.Clean();
        }
    
    }
    
    virtual public void DisapperAllWeapon()
    {
        if (Formation != null)
        {
            WeaponFormationManage.Instance.Remove(Formation);

            if (Formation.IsChoose)
            {
                Formation.ClearFormationState();
            }

            Pool.Despawn(Formation.transform);
        }

        for (int i = 0; i < WeaponList.Count; ++i)
        {
            // Unlike DestoryAllWeapon, no unit is recycled here; each one just has its actions
            // stopped before it is despawned.
            WeaponList[i].StopAllAction();
            Pool.Despawn(WeaponList[i].transform);
        }

        WeaponList.Clear();

        if (Platform != null)
        {
            Platform.Clean();
        }

    }


    protected void SetPrefabName() 
    {
        // Type codes 1 to 4 select the enum value and a prefab of the same name; any other code
        // leaves both fields unchanged. This has to run before InitFactory, which spawns
        // WeaponPrefabName.
        switch (IDTool.GetWeaponType(WeaponID))
        {
            case 1:
                MyWeaponType = WeaponType.CarWeapon;
                WeaponPrefabName = "CarWeapon";
                break;
            case 2:
                MyWeaponType = WeaponType.FireWeapon;
                WeaponPrefabName = "FireWeapon";
                break;
            case 3:
                MyWeaponType = WeaponType.PlaneWeapon;
                WeaponPrefabName = "PlaneWeapon";
                break;
            case 4:
                MyWeaponType = WeaponType.MineWeapon;
                WeaponPrefabName = "MineWeapon";
                break;
        }
    }
}
