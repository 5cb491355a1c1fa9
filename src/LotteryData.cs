/*
 * Loads the lottery gift table from the Data/LotteryData resource into one lazily created
 * instance. It reads fields of a row by its id and groups row ids into four gift pools by their
 * Class text.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class LotteryData : IData
{
    private LotteryData()
    {
        InitData("Data/LotteryData");
    }
    private static LotteryData _Instance = null;
    /// <summary>
    /// Built on first access, so the table is loaded only once and the same instance is reused
    /// afterwards.
    /// </summary>
    public static LotteryData Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new LotteryData();
            }
            return _Instance;
        }
    }

    public string GetGiftClass(int Id)
    {
        return GetProperty("Class", Id);
    }
    public int GetGiftIndex(int Id)
    {
        // int.Parse throws a FormatException if the Index cell is empty or not a whole number.
        return int.Parse(GetProperty("Index", Id));
    }
    public string GetGiftName(int Id)
    {
        return GetProperty("GiftName", Id);
    }
    public int GetGiftId(int Id)
    {
        return int.Parse(GetProperty("GiftId", Id));
    }
    public List<int> GetGLCommonGiftPool()
    {
        return GetGiftPool("GLCommon");
    }
    public List<int> GetGLSpecialGiftPool()
    {
        return GetGiftPool("GLSpecial");
    }
    public List<int> GetJLCommonGiftPool()
    {
        return GetGiftPool("JLCommon");
    }
    public List<int> GetJLSpecialGiftPool()
    {
        return GetGiftPool("JLSpecial");
    }
    /// <summary>
    /// Scans row ids 1 through GetDataRow() inclusive and keeps those whose Class equals name; for
    /// example, if only rows 2 and 5 have Class GLSpecial, the GLSpecial pool is [2, 5], and a name
    /// with no match yields an empty list.
    /// </summary>
    private List<int> GetGiftPool(string name)
    {
        List<int> res = new List<int>();
        for (int i = 1; i <= GetDataRow(); ++i)
        {
            if (GetGiftClass(i).CompareTo(name) == 0)
            {
                res.Add(i);
            }
        }
        return res;
    }
}
