/*
 * Lazy singleton over Data/LevelData describing each level: name, spawn positions and types,
 * enemy, boss and gift types, waves, wave intervals, and mine supply and UFO entries. Every lookup
 * goes through the overridden GetProperty, which shifts the row ID by 1000 when PlayerData's mode
 * is Difficult, so the same level number selects a second block of rows. Wave data are ':'- and
 * '|'-encoded strings that the getters split into small structs. The list getters log parse errors
 * through LogCat and return whatever they built before the error.
 */
using System;
using System.Collections.Generic;

public class LevelData : IData
{
    private static LevelData _Instance;
    /// <summary>
    /// Level whose intervals are held in WaveIntervals. It is compared on every GetWaveInterval
    /// call.
    /// </summary>
    private int CurLevel;
    private float[] WaveIntervals;
    private LevelData()
    {
        InitData("Data/LevelData");

    }
    public static LevelData Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new LevelData();
            }
            return _Instance;
        }
    }
    protected override string GetProperty(string name, int id)
    {
        // Example: level 5 reads row 5 normally and row 1005 in Difficult mode.
        if (PlayerData.Instance.GameModel == PlayerData.PlayGameModel.Difficult)
        {
            id += 1000;
        }
        return base.GetProperty(name, id);
    }

    #region 关卡布局描述
    public string GetLevelName(int ID)
    {
        return GetProperty("LevelName", ID);
    }
    public int[] GetLevelCreatePos(int ID)
    {
        return ConvertTool.StringToAnyTypeArray<int>(GetProperty("CreatePos", ID), '|');
    }
    public int[] GetLevelCreateType(int ID)
    {
        return ConvertTool.StringToAnyTypeArray<int>(GetProperty("CreateType", ID), '|');
    }
    public int[] GetLevelCreateTypeTimes(int ID)
    {
        return ConvertTool.StringToAnyTypeArray<int>(GetProperty("CreateTypeTimes", ID), '|');
    }
    public int[] GetEnemyType(int ID)
    {
        return ConvertTool.StringToAnyTypeArray<int>(GetProperty("EnemyType", ID), '|');
    }
    public int[] GetBossType(int ID)
    {
        return ConvertTool.StringToAnyTypeArray<int>(GetProperty("BossType", ID), '|');
    }
    public int[] GetGiftType(int ID)
    {
        return ConvertTool.StringToAnyTypeArray<int>(GetProperty("GiftType", ID), '|');
    }
    public string GetFirstGiftType(int ID)
    {
        return GetProperty("FirstGiftType", ID);
    }
    public string GetLevelDescription(int ID)
    {
        return GetProperty("LevelDescription", ID);
    }
    public string GetMine(int ID)
    {
        return GetProperty("Mine", ID);
    }
    public string GetUFO(int ID)
    {
        return GetProperty("UFO", ID);
    }
    #endregion

    #region 每个编队的描述
    /// <summary>
    /// 获取波次的数量
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    public int GetWaveCount(int ID)
    {
        return Int32.Parse(GetProperty("WaveCount", ID));
    }
    /// <summary>
    /// 获取对应波次的Format列表
    /// </summary>
    /// <param name="ID"></param>
    /// <param name="WaveNO"></param>
    /// <returns></returns>
    public string GetWave(int ID, int WaveNO)
    {
        // The wave number forms the column name, so WaveNO 2 reads column Wave2.
        return GetProperty("Wave" + WaveNO, ID);
    }
    /// <summary>
    /// 获取怪物之间的时间间隔
    /// </summary>
    /// <param name="Level"></param>
    /// <param name="Wave"></param>
    /// <returns></returns>
    public float GetWaveInterval(int Level, int Wave)
    {
        // Rebuilds the cache when the level differs from CurLevel or no array is cached; otherwise
        // the stored array answers.
        if (Level != CurLevel || WaveIntervals == null || WaveIntervals.Length == 0)
        {
            try
            {
                string IntervalSTr = GetWaveIntervalStr(Level);
                // Intervals are separated by ':', and only WaveCount - 1 entries are read, leaving
                // the last slot 0. Example: "5:8" with 3 waves gives [5, 8, 0].
                string[] Intervals = IntervalSTr.Split(':');
                int WaveCount = GetWaveCount(Level);
                WaveIntervals = new float[WaveCount];
                for (int i = 0; i < WaveCount - 1; i++)
                {
                    WaveIntervals[i] = Int32.Parse(Intervals[i]);
                }
            }
            catch
            {
                // After a parse error the array keeps the values read so far, with zeros after
                // them. If the wave count itself fails to parse, the previous array stays in use.
                LogCat.LogError("Read time Interval Error");
            }
        }
        // Wave is 1-based, so Wave 1 reads index 0.
        float a = WaveIntervals[Wave - 1];

        return a;
    }
    private string GetWaveIntervalStr(int Level)
    {
        return GetProperty("WaveInterval", Level);
    }
    /// <summary>
    /// One enemy group of a wave, decoded from Pos:FormatIndex:PathPointCount:IsAttack.
    /// </summary>
    public struct WaveInfo
    {
        public int Pos;
        public int FormatIndex;
        public int PathPointCount;
        public int IsAttack;
    }
    /// <summary>
    /// 拆解后得到怪物的位置与FormatId列表,共包含三个信息 
    /// </summary>
    /// <param name="ID"></param>
    /// <param name="WaveNO"></param>
    /// <returns></returns>
    public List<WaveInfo> GetWaveInfo(int ID, int WaveNO)
    {
        List<WaveInfo> ListInfo = new List<WaveInfo>();
        try
        {
            string Info = GetProperty("Wave" + WaveNO, ID);
            // Example: "3:2:5:1|4:2:5:0" yields two WaveInfo entries, the first with Pos 3,
            // FormatIndex 2, PathPointCount 5 and IsAttack 1. An entry with fewer than four
            // numbers stops the loop, and the entries before it are returned.
            string[] Formats = Info.Split('|');
            int len = Formats.Length;
            for (int i = 0; i < len; i++)
            {
                int[] items = ConvertTool.StringToAnyTypeArray<int>(Formats[i], ':');
                WaveInfo struct_;
                struct_.Pos = items[0];
                struct_.FormatIndex = items[1];
                struct_.PathPointCount = items[2];
                struct_.IsAttack = items[3];
                ListInfo.Add(struct_);
            }
        }
        catch
        {
            LogCat.LogError("Wave Information is not right");
        }
        return ListInfo;
    }
    /// <summary>
    /// 能量块的编号，初始位置，出现的波次
    /// </summary>
    public struct MineSupUnit
    {
        public int Id;
        /// <summary>
        /// 初始化生成的位置
        /// </summary>
        public int PosIndex;
        //wave  出现的波次
        public int Wave;
    }
    public List<MineSupUnit> GetMineSupInfo(int ID, int WaveNO)
    {
        List<MineSupUnit> ListInfo = new List<MineSupUnit>();
        try
        {
            string Info = GetProperty("MineSup", ID);
            // An empty MineSup cell returns null rather than an empty list, so callers must check
            // for null.
            if (Info == string.Empty)
            {
                return null;
            }
            string[] Formats = Info.Split('|');
            for (int i = 0; i < Formats.Length; i++)
            {

                // Entries have the form Id:PosIndex:Wave, and only those whose third number equals
                // WaveNO are kept. Example: "7:2:1|8:3:2" with WaveNO 2 gives one unit with Id 8
                // and PosIndex 3.
                string[] items = Formats[i].Split(':');
                int len = Int32.Parse(items[2]);
                if (len == WaveNO)
                {
                    MineSupUnit struct_;
                    struct_.Id = Int32.Parse(items[0]);
                    struct_.PosIndex = Int32.Parse(items[1]);
                    struct_.Wave = Int32.Parse(items[2]);
                    ListInfo.Add(struct_);
                }
            }
        }
        catch
        {
            LogCat.LogError("Mine  Information is not right");
        }
        return ListInfo;
    }
    public struct UFOUnit
    {
        public int Id;
        public int PosIndex;
        //表示Path上走多少时间后出现
        public int PathCount;
        //波次
        public int Wave;
    }
    public List<UFOUnit> GetUFOInfo(int ID, int WaveNO)
    {
        List<UFOUnit> ListInfo = new List<UFOUnit>();
        try
        {
            string Info = GetProperty("UFO", ID);
            string[] Formats = Info.Split('|');
            for (int i = 0; i < Formats.Length; i++)
            {
                // Entries have the form Id:PosIndex:PathCount:Wave and are filtered on the fourth
                // number. An empty UFO cell splits into one empty entry whose parse fails and is
                // logged, so the result is an empty list.
                string[] items = Formats[i].Split(':');
                int len = Int32.Parse(items[3]);
                if (len == WaveNO)
                {
                    UFOUnit struct_;
                    struct_.Id = Int32.Parse(items[0]);
                    struct_.PosIndex = Int32.Parse(items[1]);
                    struct_.PathCount = Int32.Parse(items[2]);
                    struct_.Wave = Int32.Parse(items[3]);
                    ListInfo.Add(struct_);
                }
            }
        }
        catch
        {
            LogCat.LogError("UFO Infomation is not right");
        }
        return ListInfo;
    }
    #endregion
}
