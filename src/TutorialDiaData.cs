using UnityEngine;
/// <summary>
/// 引导新手对话数据管理类
/// </summary>
public class TutorialDiaData : IData
{
    /// <summary>
    /// Created on first access, so the table is loaded once and then reused.
    /// </summary>
    static TutorialDiaData _Instance;
    /// <summary>
    /// 构造方法
    /// </summary>
    private TutorialDiaData()
    {
        InitData("Data/TutorialDialogueData");
    }

    /// <summary>
    /// 用于单例访问的属性
    /// </summary>
    public static TutorialDiaData Instance
    {
        get
        {
            if (_Instance == null)
            {
               
                _Instance = new TutorialDiaData();
            }
            return _Instance;
        }
    }

    /// <summary>
    /// 获取引导对话内容
    /// </summary>
    /// <param name="ID"></param>
    /// <returns></returns>
    public string GetWorld(int ID)
    {
        // Rows are looked up by ID as given, with no step id conversion.
        string answer = GetProperty("Content", ID);
        return answer;
    }


}
