/*
 * Turns enemy ids into pooled enemy objects. Instance lazily creates a GameObject holding the one
 * factory. Create reduces an id to its type class through IDTool, looks up that class's prefab
 * name in WeaponPrefabTB, and spawns the prefab from the WeaponPool pool. Recycle returns an
 * object to the same pool.
 */
using UnityEngine;
using System.Collections;

public class EnemyFactory : MonoBehaviour
{
    private static EnemyFactory _Instance=null;

    private Hashtable WeaponPrefabTB;

    public static EnemyFactory Instance
    {
        get
        {
            if (null == _Instance)
            {
                GameObject go = new GameObject("EnemyFactory");
                _Instance = go.AddComponent<EnemyFactory>();
            }
            return _Instance;
        }
    }

    /// <summary>
    /// The table is filled when the instance is constructed, and several type classes share one
    /// prefab; for example, 11 to 13 all map to EnemyCarWeapon.
    /// </summary>
    private EnemyFactory()
    {
        WeaponPrefabTB = new Hashtable();
        //Car
        WeaponPrefabTB.Add(11, "EnemyCarWeapon");
        WeaponPrefabTB.Add(12, "EnemyCarWeapon");
        WeaponPrefabTB.Add(13, "EnemyCarWeapon");
        WeaponPrefabTB.Add(14, "EnemyCarBoss");
        //Tank
        WeaponPrefabTB.Add(21, "EnemyTankWeapon");
        WeaponPrefabTB.Add(22, "EnemyTankWeapon");
        WeaponPrefabTB.Add(23, "EnemyTankWeapon");
        WeaponPrefabTB.Add(24, "EnemyTankBoss");
        WeaponPrefabTB.Add(31, "EnemyPlaneWeapon");
        WeaponPrefabTB.Add(32, "EnemyPlaneBig");
        WeaponPrefabTB.Add(33, "EnemyPlaneBig");  
        WeaponPrefabTB.Add(34, "EnemyPlaneWeapon");
        //Boss
        WeaponPrefabTB.Add(41, "EnemySelfExplosionBoss");
        WeaponPrefabTB.Add(51, "EnemyShotGunBoss");
        WeaponPrefabTB.Add(61, "EnemyLaserBoss");
        WeaponPrefabTB.Add(71, "EnemyTransport");
        WeaponPrefabTB.Add(81, "EnemyComBoss");
        WeaponPrefabTB.Add(91, "EnemyBomber");
        
    }

    public EnemyWeapon Create(int EnemyID)
    {
        int WeaponType = IDTool.GetWeaponTypeClass(EnemyID);
        // A class with no entry gives null from the Hashtable, so Create logs the error and
        // returns null instead of spawning.
        object WeaponEntry = WeaponPrefabTB[WeaponType];
        string WeaponName = null != WeaponEntry ? WeaponEntry.ToString() : null;
		if(null == WeaponName || WeaponName == string.Empty){
			LogCat.LogError("error ID");
			return null;
		}
		Transform WeaponObj = PathologicalGames.PoolManager.Pools["WeaponPool"].Spawn(WeaponName);
        EnemyWeapon EnemyScript = WeaponObj.GetComponent<EnemyWeapon>();
        return EnemyScript;
    }

    public void Recycle(Transform Weapon)
    {
        PathologicalGames.PoolManager.Pools["WeaponPool"].Despawn(Weapon);
    }
}
