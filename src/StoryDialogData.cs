/*
 * A singleton reader over the "Data/StoryDialogData" table that returns each dialog's id, display
 * delay, sprite names, actor ids and text lines. The list columns hold '|'-separated values, which
 * ConvertTool splits into arrays. The delay read from the table is also kept in DelayTime, and
 * callers can overwrite it.
 */
using System.Globalization;
public class StoryDialogData : IData
{
    /// <summary>
    /// This is the shared backing value for DelayTime, and GetStoryDialogDelayTimeByDataTable
    /// updates it only when the cell is non-empty.
    /// </summary>
    private float TempDelayTime;
    private static StoryDialogData _Instance;
    private StoryDialogData()
    {
         InitData("Data/StoryDialogData");
    }

    public float DelayTime
    {
        get
        {
            return TempDelayTime;
        }
        set
        {
            TempDelayTime = value;
        }
    }

    public static StoryDialogData Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new StoryDialogData();
            }
            return _Instance;
        }
    }
    /// <summary>
    /// 根据当前对话ID返回对话
    /// </summary>
    public int GetStoryDialogId(int id)
    {
        return int.Parse(GetProperty("Id", id));
    }
    /// <summary>
    /// 通过数据表中的的字段获取要显示的时间
    /// </summary>
    /// <param name="id">当前对话ID</param>
    public float GetStoryDialogDelayTimeByDataTable(int id)
    {
        // An empty or null delay cell returns 0 and leaves the stored DelayTime unchanged.
        if (string.IsNullOrEmpty(GetProperty("DelayTime", id)))
        {
            return 0;
        }
        TempDelayTime = float.Parse(GetProperty("DelayTime", id), CultureInfo.InvariantCulture);
        return TempDelayTime;
    }

    /// <summary>
    ///获取对话中各个精灵的名字
    /// </summary>
    public string[] GetStoryDialogSpriteName(int id)
    {
        // A cell such as "a|b" gives a two-element array, and the actor and content columns split
        // the same way.
        return ConvertTool.StringToAnyTypeArray<string>(GetProperty("Sprite", id), '|');
    }

    /// <summary>
    /// 获取当前对话的所有角色
    /// </summary>
    public int[] GetStroyDialogActorID(int id)
    {
        return ConvertTool.StringToAnyTypeArray<int>(GetProperty("ActorId", id),'|');
    }

    /// <summary>
    /// 获取对话中的文字
    /// </summary>
    public string[] GetStoryDialogTextStr(int id)
    { 
        return ConvertTool.StringToAnyTypeArray<string>(GetProperty("Content",id),'|');
    }
}
