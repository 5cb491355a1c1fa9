/// <summary>
/// Lazy singleton holding the game's about details (app and code version, developer, release,
/// service phone and email) from the JSON resource Data/APPData. Each getter and setter reads or
/// writes one key under the GameAbout object through the IJsonData helpers, so values live only in
/// the in-memory JsonData tree. Loading goes through InitDataJustBeReadInGame, so SaveData on this
/// instance writes no file, and setter changes last until RefreshFileData or a restart.
/// </summary>
public class APPData : IJsonData
{
    private const string fileName = "APPData";

    private static APPData _appData;
    private APPData()
    {
        InitDataJustBeReadInGame(fileName);
    }
    public static APPData Instance
    {
        get
        {
            if (_appData == null)
            {
                _appData = new APPData();
            }
            return _appData;
        }
    }
    /// <summary>
    /// Re-parses the resource into a new tree, so values changed through the setters are lost.
    /// </summary>
    public void RefreshFileData()
    {
        InitDataJustBeReadInGame(fileName);
    }
    //APP version
    public string GetAppVersion()
    {
        return GetProperty("GameAbout", "AppVersion").ToString();
    }
    public void SetAppVersion(string version)
    {
        SetProperty("GameAbout", "AppVersion", version);
    }
    //CodeVersion version
    public string GetCodeVersion()
    {
        return GetProperty("GameAbout", "CodeVersion").ToString();
    }
    public void SetCodeVersion(string version)
    {
        SetProperty("GameAbout", "CodeVersion", version);
    }
    //developer
    public string GetDeveloper()
    {
        return GetProperty("GameAbout", "Developer").ToString();
    }
    public void SetDeveloper(string developer)
    {
        SetProperty("GameAbout", "Developer", developer);
    }
    //release
    public string GetRelease()
    {
        return GetProperty("GameAbout", "Release").ToString();
    }
    public void SetRelease(string release)
    {
        SetProperty("GameAbout", "Release", release);
    }
    //ServicePhone 
    public string GetServicePhone()
    {
        return GetProperty("GameAbout", "ServicePhone").ToString();
    }
    public void SetServicePhone(string phone)
    {
        SetProperty("GameAbout", "ServicePhone", phone);
    }
    //ServiceEmail 
    public string GetServiceEmail()
    {
        return GetProperty("GameAbout", "ServiceEmail").ToString();
    }
    public void SetServiceEmail(string email)
    {
        SetProperty("GameAbout", "ServiceEmail", email);
    }
}
