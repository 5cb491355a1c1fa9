/// <summary>
/// A singleton reader over the "Data/WreckageData" table, keyed by wreckage id. The target count
/// and base id columns are parsed as integers, so bad cells throw. The sprite and name are returned
/// as the raw cell strings.
/// </summary>
public class WreckageData:IData
{
    private static WreckageData _Instance;
    private WreckageData()
    {
        InitData("Data/WreckageData");
    }

    public static WreckageData Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new WreckageData();
            }
            return _Instance;
        }
    }

    public int GetTargetNum(int id)
    {
        return int.Parse(GetProperty("TargetNum",id));
    }

    public int GetBaseId(int id)
    {
        return int.Parse(GetProperty("BaseID",id));
    }

    public string GetWreckageSprite(int id)
    {
        return GetProperty("Sprite",id).ToString();
    }

    public string GetWreckageName(int id)
    {
        return GetProperty("Name",id).ToString();
    }
}
