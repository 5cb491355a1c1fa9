/*
 * A singleton reader over the "Data/TipData" table that returns the unparsed "Content" text for a
 * tip row id, loading the table the first time Instance is read.
 */
using System;

public class TipData : IData
{
    private static TipData _Instance;
    private TipData()
    {
        InitData("Data/TipData");
    }

    public static TipData Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new TipData();
            }
            return _Instance;
        }
    }

    /// <summary>
    /// 根据id获取文本提示
    /// </summary>
    public String GetContent(int Id)
    {
        return GetProperty("Content", Id);
    }
}
