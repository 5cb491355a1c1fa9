/*
 * Rates how strongly one weapon should target another. A lower rating means a higher priority, and
 * int.MaxValue means never. Ids are mapped to a column through SelfIds and to a row through
 * EnemyIds. One lazily created instance holds the tables.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class WeaponDectect
{
    /// <summary>
    /// Sentinel for no targeting; callers compare against int.MaxValue directly.
    /// </summary>
    private const int F = int.MaxValue;
    int[,] SelfAttackRelate = { 
                                  { 1, 2, 2, F, 1, 1, 1, 1, 1, 1, 1, F },//000XooBornets
                                  { 2, 1, 3, F, 1, 1, 1, 1, 1, 1, 1, F },//001SR -88
                                  { 3, F, 1, F, 1, 1, 1, 1, 1, 1, 1, F },//002VG-1
                                  { 4, 5, 5, F, 1, 1, 1, 1, 1, 1, 1, F },//003ZT-66
                                  { 5, 4, 6, F, 1, 1, 1, 1, 1, 1, 1, F },//004M-450
                                  { 6, F, 4, F, 1, 1, 1, 1, 1, 1, 1, F },//005D-100
                                  { 7, 7, 7, F, 1, 1, 1, 1, 1, 1, 1, F },//006Mustang
                                  { 8, 8, 8, F, 1, 1, 1, 1, 1, 1, 1, F },//007RJT-032
                                  { 9, 9, 9, F, 1, 1, 1, 1, 1, 1, 1, F },//008Blitz
                                  { 10, 10, 10, F, 1, 1, 1, 1, 1, 1, 1, F },//009Thunder
                                  { 11, 11, 11, F, 1, 1, 1, 1, 1, 1, 1, F },//010Focus
                                  { 1, 1, 1, F, 1, 3, 3, 3, 3, 1, 1, F },	//099Center
                                	
                            };

    int[,] EnemyAttackRelate = 
                                {
 { 8,9,10,11,1,2,3,4,5,6,7,       F},	//2111Bucket 
 { 10,8,9,11,1,2,3,4,5,6,7,       F},	//2112Can
 { 9,10,8,11,1,2,3,4,5,6,7,       F},	//2113Jam
 { 8,9,10,11,1,2,3,4,5,6,7,       F},	//2114IceBox
 { 8,9,10,11,1,2,3,4,5,6,7,       F},	//2124Chest
 {F,F,F,F,   1,2,3,4,5,6,7,       F},	//2134Drawer
 {F,F,F,F,   1,1,1,1,1,1,1,       F},	//2141P-1000
 { 1,1,1,F,   1,1,1,1,1,1,1,2 },		//2151Edward
 {F,F,F,F,   1,2,3,4,5,6,7,8},			//2161Lajos
 {F,F,F,F,   F,F,F,F,F,F,F,F},			//2171Alpaca
 {F,F,F,   2,3,1,1,1,1,1,1,1},			//2181Nutcracker
 {F,F,F,F,   2,1,1,1,1,1,1,1},			//2191Helper
                                	
                                };

    HashSet<int> SelfSet = new HashSet<int>();
    HashSet<int> EnemySet = new HashSet<int>();
    Hashtable SelfNum = new Hashtable();
    Hashtable EnemyNum = new Hashtable();

    /// <summary>
    /// Position in this array is the column index of both tables, stored in SelfNum by InitData.
    /// </summary>
    int[] SelfIds = { 111, 112, 113, 114, 100, 101, 102, 103, 104, 105, 106, 116 };

    /// <summary>
    /// Position here is the row index of both tables, stored in EnemyNum.
    /// </summary>
    int[] EnemyIds = { 211, 212, 213, 2114, 2124, 2134, 2141, 2151, 2161, 2171, 2181, 2191 };

    private static WeaponDectect _WeaponDetect = null;

    public static WeaponDectect GetInstance()
    {
        if (_WeaponDetect == null)
        {
            _WeaponDetect = new WeaponDectect();
        }

        return _WeaponDetect;
    }
    private WeaponDectect()
    {
        InitData();
    }

    public int Dectect(int my_id, int other_id)
    {
        // Ids outside 1..300000 are never rated.
        if (my_id <= 0 || my_id > 300000 || other_id <= 0 || other_id > 300000)
            return F;
        if (IDTool.IsSelf(my_id))
        {
            // Own weapons never rate each other.
            if (IDTool.IsSelf(other_id))
                return F;
            // Integer division takes the id's leading digits as a SelfIds key, e.g. 112345 / 1000
            // = 112, column 1.
            int i = my_id / 1000;
            int j = IDTool.GetTotalType(other_id);
            // The type key is tried first and the id / 1000 prefix is the fallback; a key in
            // neither map unboxes null and throws NullReferenceException.
            if (!EnemyNum.Contains(j))
                j = other_id / 1000;
            // Row comes from the other weapon's EnemyIds position and column from this weapon's
            // SelfIds position.
            return SelfAttackRelate[(int)EnemyNum[j], (int)SelfNum[i]];
        }

        if (IDTool.IsEnemy(other_id))
            return F;

        int a = other_id / 1000;
        int b = IDTool.GetTotalType(my_id);
        if (!EnemyNum.Contains(b))
            b = my_id / 1000;

        // For an enemy attacker, the row is its own EnemyIds position and the column is the
        // target's SelfIds position.
        return EnemyAttackRelate[(int)EnemyNum[b], (int)SelfNum[a]];

    }

    private void InitData()
    {
        for (int i = 0; i < SelfIds.Length; i++)
        {
            SelfSet.Add(SelfIds[i]);
            // Hashtable.Add throws on a duplicate key, so each id may appear only once per array.
            SelfNum.Add(SelfIds[i], i);
        }
        for (int i = 0; i < EnemyIds.Length; i++)
        {
            EnemySet.Add(EnemyIds[i]);
            EnemyNum.Add(EnemyIds[i], i);
        }
    }
}
