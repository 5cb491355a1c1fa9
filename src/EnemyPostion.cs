/*
 * Holds spawn, path and formation anchor transforms set in the inspector; the static Instance
 * finds the scene's component on first use and caches it.
 */
using UnityEngine;

public class EnemyPostion : MonoBehaviour
{
    public Transform[] StartPosition;
    public Transform[] MiddlePosition;
    public Transform[] MineSupPosition;
    public Transform[] InitFormationPos;
    public Transform[] BaseWeaponStartPos;

    static EnemyPostion _instance = null;
    public static EnemyPostion Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<EnemyPostion>();
            }
            return _instance;
        }
    }
}
