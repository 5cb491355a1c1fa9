/*
 * Lazy singleton over Data/JewelShopData that returns the Type, Num and Cost cells for an exact
 * row ID as raw strings. GetCostNum reads the Cost column.
 */
using System;
using UnityEngine;

public class JewelShopData : IData
{
    private static JewelShopData _Instance;
    private JewelShopData()
    {
        InitData("Data/JewelShopData");
    }

    public static JewelShopData Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new JewelShopData();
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

    public string GetCostNum(int ID)
    {
        return GetProperty("Cost", ID);
    }
}
