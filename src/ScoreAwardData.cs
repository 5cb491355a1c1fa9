/*
 * A singleton reader over the "Data/ScoreAwardData" table that returns per-level reward and
 * scoring values. Each getter reads one column for the given level row through GetProperty and
 * parses the cell. A missing or non-numeric cell therefore throws from int.Parse or float.Parse.
 */
using System;
using System.Globalization;

public class ScoreAwardData : IData
{
    private static ScoreAwardData _instance;
    private ScoreAwardData()
    {
        InitData("Data/ScoreAwardData");
    }

    public static ScoreAwardData Instance {
        get {
            if (_instance == null) {
                _instance = new ScoreAwardData();
            }
            return _instance;
        }
    }

    /// <summary>
    /// 根据级别返回分值奖励金币
    /// </summary>
    public int GetAwardGolden(int StarNum, int Level) {
        // The column name is built from the star count, so StarNum 3 reads the column
        // "AwardGolden3".
        return int.Parse(GetProperty("AwardGolden" + StarNum, Level));
    }

    /// <summary>
    /// 根据级别返回分值奖励钻石
    /// </summary>
    public int GetAwardJewel(int Level)
    {
        return int.Parse(GetProperty("AwardJewel", Level));
    }

    /// <summary>
    /// 根据级别返回基准目标数
    /// </summary>
    public int GetBaseCount(int Level)
    {
        return int.Parse(GetProperty("BaseCount", Level));
    }

    /// <summary>
    /// 根据级别返回目标是否击中的权重
    /// </summary>
    public float GetKillRate(int Level)
    {
        // The invariant culture makes "0.5" parse as one half whatever the device locale is.
        return float.Parse(GetProperty("KillRate", Level), CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// 根据级别主底座生命值奖励比重
    /// </summary>
    public float GetMainBaseBloodRate(int Level)
    {
        return float.Parse(GetProperty("MainBaseBloodRate", Level), CultureInfo.InvariantCulture);
    }

	/// <summary>
	/// 根据级别返回礼包奖励
	/// </summary>
    public string GetAwardGift(int Index, int Level)
    {
        // This value is returned unparsed, and Index 2 reads the column "AwardGift2".
        return GetProperty("AwardGift"+Index, Level);
    }
}
