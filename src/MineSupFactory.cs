/*
 * Lazily created singleton that spawns the mines and supply packs for a level wave from the
 * "WeaponPool" pool at the scene's EnemyPosition slots. It tracks them in two lists and despawns
 * them when they are recycled. PosTran remembers which object took each slot, so a new spawn can
 * move to a free slot when its configured one is still occupied.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;


public class MineSupFactory
{
    private MineSupFactory()
    {
    }

    private static MineSupFactory _Instance = null;
    public static MineSupFactory Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new MineSupFactory();
            }
            return _Instance;
        }
    }

    private EnemyPostion PositionCon;
    private List<LevelData.MineSupUnit> MineSupList;
    private List<Supply> SupplyList = new List<Supply>();
    private List<Mine> MineList = new List<Mine>();
    /// <summary>
    /// One entry per spawn slot, indexed like EnemyPostion.MineSupPosition; an entry is overwritten
    /// when its slot is reused, not cleared.
    /// </summary>
    private Transform[] PosTran = new Transform[17];

    /// <summary>
    /// 创建一批挖矿、补给包
    /// </summary>
    /// <param name="Level"></param>
    /// <param name="Wave"></param>
    public void Create(int Level, int Wave)
    {
        // A missing or empty wave entry returns here, before the scene is searched for
        // EnemyPosition.
        MineSupList = LevelData.Instance.GetMineSupInfo(Level, Wave);

        if (MineSupList == null || MineSupList.Count == 0)
        {
            return;
        }
        // Looked up by name once and cached for later waves.
        if (PositionCon == null)
        {
            PositionCon = GameObject.Find("EnemyPosition").GetComponent<EnemyPostion>();
        }
        for (int i = 0; i < MineSupList.Count; i++)
        {
            LevelData.MineSupUnit mu = MineSupList[i];
            // Class type 1 is a mine and 2 a supply; entries of any other class are skipped.
            int Type = IDTool.GetClassType(mu.Id);
            if (Type == 1)
            {
                CreateMine(mu.Id, mu.PosIndex);
            }
            else if (Type == 2)
            {
                CreateSup(mu.Id, mu.PosIndex);
            }
        }
    }

    private void CreateMine(int ID, int index)
    {
        Transform MineTran = PoolManager.Pools["WeaponPool"].Spawn("Mine");
        int NewIndex = GetIdeaPosIndex(index);
        Vector3 Pos = PositionCon.MineSupPosition[NewIndex].position;
        MineTran.position = Pos;
        PosTran[NewIndex] = MineTran;

        Mine mine = MineTran.GetComponent<Mine>();
        mine.SetData(ID);
        MineList.Add(mine);

    }

    private void CreateSup(int ID, int index)
    {
        Transform SupTran = PoolManager.Pools["WeaponPool"].Spawn("Supply");

        int NewIndex = GetIdeaPosIndex(index);
        Vector3 Pos = PositionCon.MineSupPosition[NewIndex].position;
        SupTran.position = Pos;
        PosTran[NewIndex] = SupTran;

        Supply sup = SupTran.GetComponent<Supply>();
        sup.SetData(ID);
        SupplyList.Add(sup);
    }
    /// <summary>
    /// 出了点兼容的问题，因为 有的关卡可以配16个，但是当场景中没有补给的时候，补给只能创建8个，
    /// 会不会影响效果？占个位置还，不可以用；
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    private int GetIdeaPosIndex(int index)
    {
        // A slot is free when it was never used or its object is inactive. If the configured slot
        // is taken, the first free slot among indices 0 to 7 is used, or 0 if all eight are taken.
        // For example, a wave asking for slot 5 while slot 5's mine is still active, with slot 0
        // free, spawns at slot 0.
        if (PosTran[index] == null || !PosTran[index].gameObject.activeInHierarchy)
        {
            return index;
        }
        else
        {
            for (int i = 0; i < 8; i++)
            {
                if (PosTran[i] == null || !PosTran[i].gameObject.activeInHierarchy)
                {
                    return i;
                }
            }
        }
        return 0;
    }

    public void ClearSelectEffect()
    {

        if (MineList.Count != 0)
        {
            for (int i = 0; i < MineList.Count; i++)
            {
                MineList[i].HideSelectEffect();
            }
        }

        if (SupplyList.Count != 0)
        {
            for (int j = 0; j < SupplyList.Count; j++)
            {
                SupplyList[j].HideSelectEffect();
            }
        }

    }

    public void RecycleMine(Mine mine)
    {
        // The mine is despawned, deactivated and dropped from the list, so ClearSelectEffect no
        // longer touches it.
        PoolManager.Pools["WeaponPool"].Despawn(mine.transform);
        mine.gameObject.SetActive(false);
        MineList.Remove(mine);
    }
    public void RecycleSupply(Supply supply)
    {
        PoolManager.Pools["WeaponPool"].Despawn(supply.transform);
        supply.gameObject.SetActive(false);
        SupplyList.Remove(supply);
    }
    /// <summary>
    /// 每次进入战斗场景清理一下列表
    /// </summary>
    public void Clear()
    {
        // Only forgets the tracked objects; nothing is despawned and PosTran keeps its entries.
        MineList.Clear();
        SupplyList.Clear();
    }
}
