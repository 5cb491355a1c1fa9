/*
 * Spawns gold and jewel pickups from the "WeaponPool" pool around a position, through a lazily
 * created singleton that is not a MonoBehaviour. Each spawned item runs GoldJewel.PlayAnimation,
 * which despawns it when the animation ends, so the factory keeps no references.
 */
using UnityEngine;
using PathologicalGames;
public class GoldJewelFactory
{
    private static GoldJewelFactory _Instance;

    public static GoldJewelFactory Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new GoldJewelFactory();
            }
            return GoldJewelFactory._Instance;
        }
    }
    private GoldJewelFactory()
    {

    }

    /// <summary>
    /// 放金币
    /// </summary>
    public void PlaceGold(int Count, Vector3 Pos)
    {
        // A Count of zero or less spawns nothing.
        for (int i = 0; i < Count; i++)
        {
            LogCat.Log("p gold");
            Transform transGold = PoolManager.Pools["WeaponPool"].Spawn("Gold");
            transGold.gameObject.SetActive(true);
            // Random.value lies in [0, 1], so each axis offset lies in [-30, 30]; a value of 0.25
            // gives -15.
            Vector3 tempVec = new Vector3(UnityEngine.Random.value * 60 - 30, UnityEngine.Random.value * 60 - 30, 0.0f);
            transGold.position = Pos + tempVec;
            transGold.GetComponent<GoldJewel>().PlayAnimation();
        }
    }
    /// <summary>
    /// 放珠宝
    /// </summary>
    public void PlaceJewel(int Count, Vector3 Pos)
    {
        for (int i = 0; i < Count; i++)
        {
            LogCat.Log("p jewel");
            Transform transJewel = PoolManager.Pools["WeaponPool"].Spawn("Jewel");
            transJewel.gameObject.SetActive(true);
            Vector3 tempVec = new Vector3(UnityEngine.Random.value * 60 - 30, UnityEngine.Random.value * 60 - 30, 0.0f);
            transJewel.position = Pos + tempVec;
            transJewel.GetComponent<GoldJewel>().PlayAnimation();
        }
    }
}
