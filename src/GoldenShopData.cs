/*
 * Lazy singleton over Data/GoldenShopData that returns the Type, Num, ChangeType and NeedNum cells
 * for an exact row ID as unparsed strings. A missing row or column yields an empty string.
 */
using System;
using UnityEngine;

public class GoldenShopData : IData
{
    private static GoldenShopData _Instance;
    private GoldenShopData()
    {
        InitData("Data/GoldenShopData");
    }

    public static GoldenShopData Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new GoldenShopData();
            }
            return _Instance;
        }
    }

    public string GetShopType(int ID)
    {
        return GetProperty("Type", ID);
    }

    public string GetNum(int ID)
    {
        return GetProperty("Num", ID);
    }

    public string GetChangeType(int ID)
    {
        return GetProperty("ChangeType", ID);
    }
    public string GetNeedNum(int ID)
    {
        return GetProperty("NeedNum", ID);
    }
}
