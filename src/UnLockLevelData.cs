/// <summary>
/// A singleton reader over the "Data/UnLockLevel" table that gives the levels at which skills,
/// lottery and hard mode unlock. Each value is in row 0 of its column and is parsed with int.Parse,
/// so an empty or non-numeric cell throws.
/// </summary>
public class UnLockLevelData : IData
{
    private static UnLockLevelData _Instance;
    private UnLockLevelData()
    {
        InitData("Data/UnLockLevel");
    }

    public static UnLockLevelData Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new UnLockLevelData();
            }
            return _Instance;
        }
    }

    /// <summary>
    /// 获取技能解锁的等级
    /// </summary>
    public int GetSkillUnLockLevel()
    {
        return int.Parse(GetProperty("Skill", 0));
    }

    /// <summary>
    ///获取占卜解锁的等级
    /// </summary>
    public int GetLotteryUnLockLevel()
    {
        return int.Parse(GetProperty("Lottery", 0));
    }

    public int GetHardModelUnLockLevel()
    {
        return int.Parse(GetProperty("HardModel", 0));
    }
}
