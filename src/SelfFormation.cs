/*
 * Reads formation slot positions from child transforms under this scene object, chosen by unit
 * type and unit count. Callers reach it through the lazily found singleton; a layout missing from
 * the hierarchy yields null.
 */
using System.Collections.Generic;
using UnityEngine;




public class SelfFormation : MonoBehaviour {
    private static SelfFormation _instance;

    SelfFormation() { }

    public static SelfFormation Instance
    {
        get
        {
            if (_instance == null)
            {
                // The first access searches the scene, and later accesses reuse the cached
                // reference.
                _instance = (SelfFormation)FindObjectOfType(typeof(SelfFormation));
            }
            return _instance;
        }
    }

    /// <summary>
    /// 获取自己的阵型(缺陷，没有考虑野猪、COS巨炮、野猪三者混合的问题，如果还需要增加野猪到当前车队中，是会超出自己的阵型的)
    /// </summary>
    /// <param name="WeaponCount">单位数量</param>
    /// <param name="WeaponType">单位类型</param>
    /// <returns></returns>
    public List<Vector3> GetFormationPosList(int WeaponCount, int WeaponType) {
        string folderName = string.Empty;
        // Types 2 and 4 both use the Tank folder, and any other value uses Car.
        if (WeaponType == 2)
        {
            folderName = "Tank";
        }
        else if (WeaponType == 4)
        {
            folderName = "Tank";
        }
        else
        {
            folderName = "Car";
        }
        string fatherFolderName = "SelfForMat" + WeaponCount;
        // For example, count 3 with type 2 looks up "Tank/SelfForMat3".
        Transform posFolder = transform.Find(folderName + "/" + fatherFolderName);
        if (posFolder == null) {
            return null;//如果没有该阵型，则返回null,按原先的阵型方式进行固定开炮
        }
        List<Vector3> selfFormationPosList = new List<Vector3>();
        foreach (Transform posItem in posFolder) {
            // Positions are relative to the slot folder and follow the children's order.
            selfFormationPosList.Add(posItem.localPosition);
        }
        return selfFormationPosList;

    }

}
