/*
 * Lazy singleton over Data/EnemyFormationData, read by exact row ID with no step mapping,
 * returning a float interval, a formation string and an align flag per row.
 */
using System;
using System.Globalization;
using UnityEngine;

public class EnemyFormationData : IData
{
    private static EnemyFormationData _Instance;
    private EnemyFormationData()
    {
        InitData("Data/EnemyFormationData");
    }

    public static EnemyFormationData Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new EnemyFormationData();
            }

            return _Instance;
        }
    }

    public float GetInterval(int ID)
    {
        return Single.Parse(GetProperty("Interval", ID), CultureInfo.InvariantCulture);
    }
    public string GetFormation(int ID)
    {
        return GetProperty("Formation", ID);
    }
    public bool GetAlign(int ID)
    {
        // Only the exact text "1" gives true. An empty cell or any other text gives false.
        string align = GetProperty("Align", ID);
        if (align == "1")
        {
            return true;
        }
        return false;
    }
}
