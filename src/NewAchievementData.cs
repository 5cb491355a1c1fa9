/*
 * Gives read access to the achievement table loaded from Data/NewAchievementData through one
 * lazily created instance. Each getter reads one named column for the given ID. Numeric columns go
 * through int.Parse, and text columns come back unchanged.
 */
using UnityEngine;

public class NewAchievementData : IData
{
    private NewAchievementData()
    {
        InitData("Data/NewAchievementData");
    }


    static NewAchievementData _Instance;
    /// <summary>
    /// Built on first read of Instance, so the table loads only when first needed and is then
    /// shared by every caller.
    /// </summary>
    public static NewAchievementData Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new NewAchievementData();
            }
            return _Instance;
        }
    }




    public string GetAchievementName(int ID)
    {
        return GetProperty("AchieveName", ID);
    }

    public int GetAchievementCheckType(int ID)
    {
        // int.Parse throws a FormatException when the cell is empty or not a whole number, which
        // applies to each numeric getter here.
        return int.Parse(GetProperty("CheckType", ID));
    }

    public int GetAchievementCheckTypeIndex(int ID)
    {
        return int.Parse(GetProperty("CheckTypeIndex", ID));
    }

    public int GetAchievementGroup(int ID)
    {
        return int.Parse(GetProperty("Group", ID));
    }

    public int GetAchievementStep(int ID)
    {
        return int.Parse(GetProperty("Step", ID));
    }

    public int GetAchievementLevel(int ID)
    {
        return int.Parse(GetProperty("Level", ID));
    }

    public string GetAchievementDescription(int ID)
    {
        return GetProperty("Desc", ID);
    }

    public int GetAchievementTargetNum(int ID)
    {
        return int.Parse(GetProperty("TargetNum", ID));
    }

    public int GetAchievementAwardType(int ID)
    {
        return int.Parse(GetProperty("AwardType", ID));
    }

    /// <summary>
    /// Unlike AwardType, this value is returned as unparsed text, so callers decide how to read its
    /// contents.
    /// </summary>
    public string GetAwardNum(int ID)
    {
        return GetProperty("AwardNum", ID);
    }
}
