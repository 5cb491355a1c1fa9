/*
 * Keeps the player's save record as one JSON object and offers typed getters and setters over it.
 * Reads and writes go through GetProperty and SetProperty, inherited from PlayerJsonData, either
 * on top-level keys or inside the "Player", "Lottery" and "NewAchievement" groups. Lists such as
 * level stars, package contents, shard ids and achievement progress are stored as '|'-joined
 * strings, so each list setter reads the whole string, changes one slot and writes the whole
 * string back. Setters for gold, jewels, energy and achievement progress raise static events, and
 * several mutators also report progress to NewAchievementCheckManage. Shards become package items
 * once their count reaches a target, which ties the shard and package sections together.
 */
using System;
using System.Collections.Generic;
using LitJson;

public class PlayerData:PlayerJsonData{

    public static bool IsUsingLocal = false;//是否本地模式

    public enum PlayGameModel
    {
        Normal,
        Difficult,
        Challenge
    }

    private PlayerData() {}
    /// <summary>
    /// Backing field for the single shared instance. The constructor is private, so Instance is the
    /// only way to get an object.
    /// </summary>
    private static PlayerData _playerData = null;
    public static PlayerData Instance 
    {
        get
        {
            // The object is built on the first access to Instance and the same one is returned on
            // every later access.
            if (_playerData == null)
            {
                _playerData = new PlayerData();
            }

            return _playerData;
        }
    }

    /// <summary>
    /// Defaults to Normal. The level methods map Normal to the plain keys and every other mode to
    /// the keys prefixed with "D".
    /// </summary>
    public PlayGameModel GameModel = PlayGameModel.Normal;//游戏模式

    public UIControl.BoxType UIBoxType = UIControl.BoxType.LevelSelectBox;//最初游戏模式状态

    #region 金币改变事件
    /// <summary>
    /// Raised by SetGolden and SetJewel with both current totals, so a listener gets the pair even
    /// when only one of them changed.
    /// </summary>
    public delegate void ChangeGoldenJewelHandler(int goldenNum, int jewelNum);
    public static event ChangeGoldenJewelHandler ChangeGoldenJewel;
    #endregion

    #region 货币不足事件
    /// <summary>
    /// Raised only through NoEnoughCostNum. The int is whatever resource type the caller passes.
    /// </summary>
    public delegate void NotEnoughCostHandler(int costType);
    public static event NotEnoughCostHandler NotEnoughCost;
    #endregion

    #region 奖励状态改变事件
    public delegate void ChangeAwardNoteHandler(bool flag);
    public static event ChangeAwardNoteHandler ChangeAwardNote;
    #endregion

    #region 成就数据改变事件
    /// <summary>
    /// Raised by SetAllFinishState(int,int) with the 1-based type index whose finished count was
    /// written.
    /// </summary>
    public delegate void ChangeAchievementHandler(int checkTypeIndex);
    public static event ChangeAchievementHandler ChangeAchievement;
    #endregion

    #region 成就数据项改变事件
    /// <summary>
    /// Raised by the single-slot setters of the XinShou, TiaoZhan and MeiRi progress arrays. The
    /// index is passed on as each setter received it: 1-based for XinShou and TiaoZhan, 0-based for
    /// MeiRi.
    /// </summary>
    public delegate void ChangeAchievementItemHandler(NewAchievementCheckType checkType,int checkTypeIndex);
    public static event ChangeAchievementItemHandler ChangeAchievementItem;
    #endregion

    #region 野蛮冲撞体力改变事件
    /// <summary>
    /// Raised by SetEnergy with the new total, and so also by AddEnergy and ReduceEnergy.
    /// </summary>
    public delegate void ChangeEnergyHandler(int energyNum);
    public static event ChangeEnergyHandler ChangeEnergy;
    #endregion
    #region 读取和写playerdata文件
    /// <summary>
    /// 窗口刷新时调用它就可以重新读取本地Json文件数据方便本地调试
    /// </summary>
    public void RefreshFileDataToBeEdited()
    {
        InitDataJustBeReadInGame("PlayerData");
    }

    /// <summary>
    /// 游戏运行时刷新本地数据的方法，调用该方法会重新加载jsonData,不会保存上一次的本地对象
    /// </summary>
    public void RefreshNowGameDataToBeRead()
    {
        InitData("PlayerData");
    }

    /// <summary>
    /// 把JsonDate转成string
    /// </summary>
    /// <returns>返回JsonData对象的字符串</returns>
    public string GetJson()
    {
        // Serializes whatever object GetJsonData returns at the moment of the call.
        return GetJsonData().ToJson();
    }
    #endregion
    #region 数据类型
    /// <summary>
    /// 获取数据类型
    /// </summary>
    /// <returns>返回数据类型，当返回null时，则NetDataModel中Type属性值出错了</returns>
    public string GetDataType()
    {
        return GetProperty("Type").ToString();
    }

    /// <summary>
    /// 设这数据类型,当写入的数据类型错误时，会导致后面getdatatype时返回空对象，进而导致写入数据时操作空对象
    /// </summary>
    /// <param name="type">根据相关的枚举类进行写入</param>
    public void SetDataType(string type)
    {
        SetProperty("Type", type);
    }

    /// <summary>
    /// 初始化数据
    /// </summary>
    /// <param name="StrJson">玩家数据的json字符串</param>
    /// <returns>返回true时初始化成功</returns>
    public bool InitPlayerData(string StrJson)
    {
        //先把原字符串处理成json格式的
        StrJson = BmobUnityNet.ForMatJsonString(StrJson);

        //首先把本地文件名写上
        DataFileName = "PlayerData";

        //将讲字符串转为jsondata对象
        jsonData = JsonMapper.ToObject<JsonData>(StrJson);

        //保持原先数据，多修改一次防止每次升级修改数据时会导致数据丢失的问题，下次进游戏就会重写进去
        string strtemp = BmobUnityNet.Instance.AppData.PlayerDataModel;
        // The reference model from AppData goes through the same formatting step and is parsed
        // into OriginalFileJsonData. The base class then holds the model next to the player's own
        // data.
        strtemp = BmobUnityNet.ForMatJsonString(strtemp);
        OriginalFileJsonData = JsonMapper.ToObject<JsonData>(strtemp);

        //把版本号单独写进去，避免每次都写
        jsonData["Version"] = BmobUnityNet.Instance.AppData.APPVersion;

        //写入本地
        FileTool.createORwriteFile(DataFileName, jsonData.ToJson());

        // The encrypted copy is taken after the version is written, so JsonDataDesStr and the
        // local file hold the same content. SetSYNC(true) later rebuilds jsonData from this copy.
        JsonDataDesStr = DesCode.EncryptDES(jsonData.ToJson(), DesCode.PassWord);

        //保存数据到本地
        SaveData();
        //上传到服务器
        SaveNetData();
        // This is the only return, so the method reports success whenever none of the calls above
        // throws.
        return true;
    }
    #endregion

    #region SYNC
    /// <summary>
    /// 设置平台是否同步的属性
    /// </summary>
    /// <param name="yes">true时对本地数据部分做了修改</param>
    public void SetSYNC(bool yes)
    {
        //修改了属性要把对象重新加密进去
        if (yes)
        {
            // With yes, jsonData is rebuilt from the decrypted JsonDataDesStr instead of being
            // edited in place. The flag is then written into the new object and encrypted again.
            string s = DesCode.DecryptDES(JsonDataDesStr, DesCode.PassWord);

            s = BmobUnityNet.ForMatJsonString(s);

            jsonData = JsonMapper.ToObject<JsonData>(s);

            // The flag is set directly on the object, not through SetProperty. The next line
            // re-encrypts, so the encrypted copy carries "yes" as well.
            jsonData["SYNC"] = "yes";

            JsonDataDesStr = DesCode.EncryptDES(jsonData.ToJson(), DesCode.PassWord);
        }
        else
        {
            // Only the "no" case goes through SetProperty.
            SetProperty("SYNC", "no");
        }
    }

    /// <summary>
    /// 获取是否与服务器同步
    /// </summary>
    public string GetSYNC()
    {
        return GetProperty("SYNC").ToString();
    }
    #endregion

    #region Daliy
    public DateTime GetDaliy()
    {
        // ToJson on a string node yields the text wrapped in double quotes. The quotes are
        // stripped before parsing. DateTime.Parse follows the current culture and throws if the
        // text is not a date.
        string s = GetProperty("Daliy").ToJson();
        s = s.Replace("\"", string.Empty);

        DateTime d = DateTime.Parse(s);
        return d;
    }

    public void SetDaliy(DateTime DaliyTime)
    {
        // Written in a fixed 24-hour pattern so that GetDaliy can parse it back.
        SetProperty("Daliy", DaliyTime.ToString("yyyy-MM-dd HH:mm:ss"));
    }
    #endregion


    #region Player

    #region     Energy
    public int GetEnergy()
    {
        // Cast straight from the JSON node, so the stored value must be an integer number.
        return (int)GetProperty("Player", "Energy");
    }

    public void SetEnergy(int energy)
    {
        SetProperty("Player", "Energy", energy);
        if (ChangeEnergy != null)
        {
            ChangeEnergy(energy);
        }
    }

    /// <summary>
    /// 得到体力
    /// </summary>
    /// <param name="energy"></param>
    public void AddEnergy(int energy)
    {
        // The achievement counter advances by 1 on each call, whatever amount of energy was added.
        SetEnergy(GetEnergy() + energy);
        NewAchievementCheckManage.Instance.Check(NewAchievementType.GetEnergyCount, 1);
    }

    public void ReduceEnergy(int energy)
    {
        SetEnergy(GetEnergy() - energy);
    }

    #endregion

    #region     GameLevel
    public int GetGameLevel()
    {
        return (int)GetProperty("Player", "GameLevel");//获取过关关卡
    }

    public void SetGameLevel(int gameLevel)
    {
        int level = GetGameLevel();
        SetProperty("Player", "GameLevel", gameLevel);//设置过关关卡
    }

    public int GetCurrentLevel()
    {
        return (int)GetProperty("Player", "CurrentLevel");
    }

    public void SetCurrentLevel(int currentLevel)
    {
        SetProperty("Player", "CurrentLevel", currentLevel);
    }

    /// <summary>
    /// 当资源不足时会触发该事件
    /// </summary>
    ///<param name="costType">资源类型</param>
    public void NoEnoughCostNum(int costType)
    {
        //通知视图层界面并做变化
        if (NotEnoughCost != null)
        {
            // Only notifies listeners. No stored value changes here.
            NotEnoughCost(costType);
        }
    }
    #endregion

    #region Player : Treasure

    public int GetGolden()
    {
        return (int)GetProperty("Player", "Golden");
    }

    //设置静态储蓄的金币数量
    public void SetGolden(int golden)
    {
        SetProperty("Player", "Golden", golden);
        if (ChangeGoldenJewel != null)
        {
            // The jewel total is read back here so that both numbers in the event are current.
            ChangeGoldenJewel(golden, GetJewel());
        }
               
    }

    public void AddGoldenByBuy(int golden)
    {
        SetGolden(GetGolden() + golden);
        // Reports the amount added to the GetGolden achievement.
        NewAchievementCheckManage.Instance.Check(NewAchievementType.GetGolden, golden);
    }

    //在游戏中得到金币
    public void AddGoldenByGame(int golden)
    {
        // Same body as AddGoldenByBuy, including the GetGolden report with the amount added.
        SetGolden(GetGolden() + golden);
        NewAchievementCheckManage.Instance.Check(NewAchievementType.GetGolden, golden);
    }


    //游戏中消耗金币
    public void ReduceGolden(int golden)
    {
        SetGolden(GetGolden() - golden);
        // The amount spent counts toward the SpentGold achievement.
        NewAchievementCheckManage.Instance.Check(NewAchievementType.SpentGold, golden);
    }



    public int GetJewel()
    {
        return (int)GetProperty("Player", "Jewel");
    }

    public void SetJewel(int jewel)
    {
        SetProperty("Player", "Jewel", jewel);
        if (ChangeGoldenJewel != null)
        {
            // Mirrors SetGolden: gold is read back so the event carries both totals.
            ChangeGoldenJewel(GetGolden(), jewel);
        }           
    }

    //买宝石
    public void AddJewelByBuy(int jewel)
    {
        SetJewel(GetJewel() + jewel);
        // Only bought jewels are reported. AddJewelByGame reports no achievement.
        NewAchievementCheckManage.Instance.Check(NewAchievementType.BuyJewel, jewel);
    }

    //游戏中得到宝石
    public void AddJewelByGame(int jewel)
    {
        SetJewel(GetJewel() + jewel);
    }


    //游戏中消耗宝石
    public void ReduceJewel(int jewel)
    {        
        SetJewel(GetJewel() - jewel);
        // The amount spent counts toward the SpentJewel achievement.
        NewAchievementCheckManage.Instance.Check(NewAchievementType.SpentJewel, jewel);
    }
    #endregion

    #region     GameLevelStar
    /// <summary>
    /// 根基关卡数得到该关得到四个1代表通关，0代表未通过
    /// </summary>
    /// <param name="level"></param>
    /// <param name="Model"></param>
    /// <returns></returns>
    public int GetGameLevelStarByLevel(int level, PlayGameModel Model = PlayGameModel.Normal)
    {
        // level is 1-based, so level 1 reads slot 0. Levels past the end of the list report 0
        // stars. Example: with stored "3|2", level 2 returns 2 and level 3 returns 0.
        int[] gameLevelStar = GetGameLevelStar(Model);

        if (level > gameLevelStar.Length)
        {
            return 0;
        }

        return gameLevelStar[level - 1];
    }

    /// <summary>
    /// Keeps the best score per level. An existing level is raised but never lowered, and an unseen
    /// level is appended.
    /// </summary>
    public void SetGameLevelStarByLevel(int level, int num, PlayGameModel Model = PlayGameModel.Normal)
    {
        //获取关卡Star
        int[] gameLevelStar = GetGameLevelStar(Model);

        //获取长度
        int len = gameLevelStar.Length;

        //是否是新关卡
        if (level > len)
        {
            // A level past the end adds exactly one slot holding num at the end, however large the
            // gap is. Example: from [3,2], level 3 with num 1 gives [3,2,1], and so does level 5.
            int[] newGameLevelStar = ConvertTool.AnyTypeArrayAddItem<int>(gameLevelStar, num);
            SetGameLevelStar(newGameLevelStar, Model);
        }
        //不是新关卡，或者成绩大于原来成绩
        else if (num > gameLevelStar[level - 1])
        {
            // Only a higher score replaces the stored one. From [3,2], level 1 with num 2 writes
            // nothing, while level 2 with num 3 gives [3,3].
            gameLevelStar[level - 1] = num;
            SetGameLevelStar(gameLevelStar, Model);
        }
    }



    public int[] GetGameLevelStar(PlayGameModel Model = PlayGameModel.Normal)
    {
        // Normal reads GameLevelStar. Difficult and Challenge both read DGameLevelStar, so those
        // two modes share one list.
        if (Model == PlayGameModel.Normal)
        {
            return ConvertTool.StringToAnyTypeArray<int>(GetProperty("GameLevelStar").ToString(), '|');

        }
        else
        {
            return ConvertTool.StringToAnyTypeArray<int>(GetProperty("DGameLevelStar").ToString(), '|');

        }
    }

    public void SetGameLevelStar(int[] gameLevelStar, PlayGameModel Model = PlayGameModel.Normal)
    {
        // A null array is ignored. It does not clear the key.
        if (gameLevelStar == null)
        {
            return;
        }

        if (Model == PlayGameModel.Normal)
        {
            SetProperty("GameLevelStar", ConvertTool.AnyTypeArrayToString<int>(gameLevelStar, "|"));
        }
        else
        {
            SetProperty("DGameLevelStar", ConvertTool.AnyTypeArrayToString<int>(gameLevelStar, "|"));

        }
    }
    #endregion

    #region     GameLevelPlayWinTimes
    public int GetGameLevelPlayWinTimesByLevel(int level, PlayGameModel Model = PlayGameModel.Normal)
    {
        int[] gameLevelPlayTime = GetGameLevelPlayWinTimes(Model);

        if (level > gameLevelPlayTime.Length)
        {
            return 0;
        }

        return gameLevelPlayTime[level - 1];
    }


    /// <summary>
    /// 游戏通关成功时调用该方法，获取游戏通过关卡数从而确定增加某个关卡次数
    /// </summary>
    /// <param name="level"></param>
    public int AddGameLevelPlayWinTimesByLevel(int level, PlayGameModel Model = PlayGameModel.Normal)
    {
        // Reads, increments and writes back through SetGameLevelPlayWinTimesByLevel. For a level
        // past the end the count starts from 0, so the appended value is 1.
        int num = GetGameLevelPlayWinTimesByLevel(level, Model);
        num++;

        SetGameLevelPlayWinTimesByLevel(level, num, Model);
        //返回游戏通关次数,用来达成成就
        return num;
    }

    public void SetGameLevelPlayWinTimesByLevel(int level, int times, PlayGameModel Model = PlayGameModel.Normal)
    {
        //获取操作的gameleveltimes
        int[] gameLevelPlayTimes = GetGameLevelPlayWinTimes(Model);

        //获取长度
        int len = gameLevelPlayTimes.Length;

        //是否是新关卡
        if (level > len)
        {
            // Follows the same one-slot append rule as the star list.
            int[] newGameLevelTimes = ConvertTool.AnyTypeArrayAddItem<int>(gameLevelPlayTimes, times);
            SetGameLevelPlayWinTimes(newGameLevelTimes, Model);
        }
        //不是新关卡，直接赋值
        else
        {
            // Unlike the star setter, any value overwrites the stored one, including a smaller
            // value.
            gameLevelPlayTimes[level - 1] = times;

            SetGameLevelPlayWinTimes(gameLevelPlayTimes, Model);
        }

    }


    public int[] GetGameLevelPlayWinTimes(PlayGameModel Model = PlayGameModel.Normal)
    {
        if (Model == PlayGameModel.Normal)
        {
            // The mode-to-key mapping matches GetGameLevelStar: every mode other than Normal uses
            // the "D" key.
            return ConvertTool.StringToAnyTypeArray<int>(GetProperty("GameLevelPlayWinTimes").ToString(), '|');
        }
        else
        {
            return ConvertTool.StringToAnyTypeArray<int>(GetProperty("DGameLevelPlayWinTimes").ToString(), '|');
        }
    }

    public void SetGameLevelPlayWinTimes(int[] gameLevelPlayTimes, PlayGameModel Model = PlayGameModel.Normal)
    {
        if (gameLevelPlayTimes == null)
        {
            return;
        }

        if (Model == PlayGameModel.Normal)
        {
            SetProperty("GameLevelPlayWinTimes", ConvertTool.AnyTypeArrayToString<int>(gameLevelPlayTimes, "|"));
        }
        else
        {
            SetProperty("DGameLevelPlayWinTimes", ConvertTool.AnyTypeArrayToString<int>(gameLevelPlayTimes, "|"));
        }
    }
    #endregion

    #region     MusicOn
    public bool GetMusicOn()
    {
        return (bool)GetProperty("Player", "MusicOn");
    }

    public void SetMusicOn(bool musicOn)
    {
        SetProperty("Player", "MusicOn", musicOn);

    }
    #endregion

    #region     SoundEffectOn
    public bool GetSoundEffectOn()
    {
        return (bool)GetProperty("Player", "SoundEffectOn");
    }

    public void SetSoundEffectOn(bool soundEffectcOn)
    {
        SetProperty("Player", "SoundEffectOn", soundEffectcOn);
    }
    #endregion
    #region     ShowStartGameStory
    public bool GetShowStartGameStory()
    {
        return (bool)GetProperty("Player", "ShowStartGameStory");
    }

    public void SetShowStartGameStory(bool showStartGameStory)
    {
        SetProperty("Player", "ShowStartGameStory", showStartGameStory);
    }
    #endregion

    #endregion

    #region     SkillState
    public int[] GetSkillState()
    {
        // SkillState is a '|'-joined list of ints.
        return ConvertTool.StringToAnyTypeArray<int>(GetProperty("SkillState").ToString(), '|');
    }

    public void SetSkillState(int[] skillState)
    {
        if (skillState == null)
        {
            return;
        }

        SetProperty("SkillState", ConvertTool.AnyTypeArrayToString<int>(skillState, "|"));
    }
    #endregion
    #region 战车

    #region     MainBaseId
    public int GetMainBaseState()
    {
        // Parsed from the node's text, so a plain number or a numeric string both read back as an
        // int.
        return int.Parse(GetProperty("MainBaseState").ToString());
    }

    public void SetMainBaseState(int mainbaseId)
    {
        SetProperty("MainBaseState", mainbaseId);
    }
    #endregion

    #region     SameTypeBase
    public int[] GetSameTypeBaseId(int index)
    {
        // The index picks a key name from BaseKeyName, and the list is stored under that key, so
        // the storage key comes from the data itself.
        string bkName = GetBaseKeyName(index);

        return ConvertTool.StringToAnyTypeArray<int>(GetProperty(bkName).ToString(), '|');
    }

    public int GetSameTypeBaseIndex(int baseId)
    {
        // Maps a weapon type to a slot. The same slot indexes the selected list and BaseKeyName.
        // Types 1 to 4 go to 0 to 3, types 5 and 6 share slot 4, and any other type falls back to
        // 0.
        switch (IDTool.GetWeaponType(baseId))
        {
            case 1:
                return 0;
            case 2:
                return 1;
            case 3:
                return 2;
            case 4:
                return 3;
            case 5:
            case 6:
                return 4;

            default:
                return 0;
        }
    }

    private string GetBaseKeyName(int index)
    {
        // BaseKeyName is a '|'-joined list of key names. index must lie within it.
        string[] bkNames = ConvertTool.StringToAnyTypeArray<string>(GetProperty("BaseKeyName").ToString(), '|');

        return bkNames[index];
    }

    public void SetSameTypeBaseId(int index,int[] baseIds)
    {
        if (baseIds == null)
        {
            return;
        }

        string bkName = GetBaseKeyName(index);
        SetProperty(bkName, ConvertTool.AnyTypeArrayToString<int>(baseIds, "|"));
    }
    #endregion

    #region     SelectedBaseId
    public int[] GetSelectedBaseIds()
    {
        return ConvertTool.StringToAnyTypeArray<int>(GetProperty("BaseSelected").ToString(), '|');
    }

    public void SetSelectedBaseIds(int[] selectedBaseIds)
    {
        if (selectedBaseIds == null)
        {
            return;
        }

        SetProperty("BaseSelected", ConvertTool.AnyTypeArrayToString<int>(selectedBaseIds, "|"));
    }

    /// <summary>
    /// 改变已经选中的装备的编号，会相应的改变操作类型中哪个id的值
    /// </summary>
    /// <param name="oldBaseId"></param>
    /// <param name="newBaseId"></param>
    public void SetSelectedBaseId(int oldBaseId,int newBaseId)
    {
        // An id whose level is 0 is never equipped, so the call changes nothing.
        if (IDTool.GetCurLevel(newBaseId) == 0)
        {
            return;
        }

        //改变选中列表
        int[] selectedBaseIds = GetSelectedBaseIds();

        // Only the first slot holding oldBaseId is replaced. If no slot holds it, the list is
        // written back unchanged.
        for (int i = 0; i < selectedBaseIds.Length; ++i)
        {
            if (selectedBaseIds[i] == oldBaseId)
            {
                selectedBaseIds[i] = newBaseId;
                break;
            }
        }

        SetSelectedBaseIds(selectedBaseIds);


        //检查成就
        switch (IDTool.GetWeaponType(newBaseId))
        {
            // Types 1 to 3 report the new item's level and type 6 reports its step. Types 4 and 5
            // report nothing.
            case 1:
                NewAchievementCheckManage.Instance.Check(NewAchievementType.Car5Level, IDTool.GetCurLevel(newBaseId));
                break;
            case 2:
                NewAchievementCheckManage.Instance.Check(NewAchievementType.Tank5Level, IDTool.GetCurLevel(newBaseId));
                break;
            case 3:
                NewAchievementCheckManage.Instance.Check(NewAchievementType.Plane5Level, IDTool.GetCurLevel(newBaseId));
                break;
            case 6:
                NewAchievementCheckManage.Instance.Check(NewAchievementType.LaserStep, IDTool.GetStep(newBaseId));
                break;
            default:
                break;
        }

        //同类型的切换只改一个就可以了
        if (IDTool.GetWeaponType(oldBaseId) != IDTool.GetWeaponType(newBaseId))
        {
            // When the weapon type changes, the same-type list is left alone. Example: a type 5 id
            // replaced by a type 6 id shares selected slot 4 but skips this update.
            return;
        }

        // Past the check above, the old and new ids have the same type, so the old id gives the
        // right list.
        int index = GetSameTypeBaseIndex(oldBaseId);

        int[] sameTypeBases = GetSameTypeBaseId(index);

        // Again only the first match is replaced.
        for (int i = 0; i < sameTypeBases.Length; ++i)
        {
            if (sameTypeBases[i] == oldBaseId)
            {
                sameTypeBases[i] = newBaseId;
                break;
            }
        }

        SetSameTypeBaseId(index, sameTypeBases);
    }

    /// <summary>
    /// Looks up the currently selected id in the new id's slot and swaps it through the
    /// two-argument overload. Returns the id that was replaced, or -1 when the new id has level 0.
    /// Example: a type 2 id uses slot 1, and whatever id sat there is returned.
    /// </summary>
    public int SetSelectedBaseId(int newBaseId)
    {
        if (IDTool.GetCurLevel(newBaseId) == 0)
        {
            return -1;
        }

        //改变选中列表
        int[] selectedBaseIds = GetSelectedBaseIds();

        int index = GetSameTypeBaseIndex(newBaseId);

        int oldBaseId = selectedBaseIds[index];

        SetSelectedBaseId(oldBaseId, newBaseId);

        return oldBaseId;
    }

    #endregion

    #endregion
    #region  PhoneId

    public string GetPhoneId()
    {
        return GetProperty("PhoneId").ToString();
    }

    public void SetPhoneId(string phoneid)
    {
        SetProperty("PhoneId",phoneid);
    }
    #endregion

    #region 新手引导
    /// <summary>
    /// 获取UI新手引导记录
    /// </summary>
    /// <returns></returns>
    public string GetUITutorial()
    {
        // Cast to string, so the node must hold text.
        return (string)GetProperty("UITutorial");
    }

    /// <summary>
    /// 设置UI新手引导记录
    /// </summary>
    public void SetUITutorial(string record)
    {
        SetProperty("UITutorial",record);
    }


    public bool GetNeedUpgradeTutorial()
    {
        return (bool)GetProperty("GameSceneNeedUpgradeTutorial");
    }

    public void SetNeedUpgradeTutorial(bool need)
    {
        SetProperty("GameSceneNeedUpgradeTutorial", need);
    }

    public bool GetNeedSpeedupTutorial()
    {
        return (bool)GetProperty("GameSceneNeedSpeedUpTutorial");
    }

    public void SetNeedSpeedupTutorial(bool need)
    {
        SetProperty("GameSceneNeedSpeedUpTutorial", need);
    }


    /// <summary>
    /// 获取升级按钮解锁状态
    /// </summary>
    /// <returns></returns>
    public int[] GetUpgradeLockState()
    {
        return ConvertTool.StringToAnyTypeArray<int>(GetProperty("UpgradeLockState").ToString(), '|');
    }

    /// <summary>
    /// 设置升级按钮解锁状态
    /// </summary>
    public void SetUpgradeLockState(int[] state)
    {
        SetProperty("UpgradeLockState", ConvertTool.AnyTypeArrayToString<int>(state, "|"));
    }

    public void SetUpgradeLockState(int index,int state)
    {
        // index is 0-based into the stored lock list.
        int[] upgradelockStats = GetUpgradeLockState();

        //越界
        if(index < 0 || index>=upgradelockStats.Length)
        {
            // An out-of-range index is ignored without any log.
            return;
        }

        //没变直接返回
        if(upgradelockStats[index] == state)
        {
            // An unchanged value skips the write.
            return;
        }

        upgradelockStats[index] = state;

        SetUpgradeLockState(upgradelockStats);
    }
    #endregion

    #region 签到数据
    /// <summary>
    /// 获取上次签到日期
    /// </summary>
    public string GetLastSignInDate()
    {
        return (string)GetProperty("LastSignInDate");
    }

    /// <summary>
    /// 设置上次签到日期
    /// </summary>
    /// <param name="date"></param>
    public void SetLastSignInDate(string date)
    {
        SetProperty("LastSignInDate", date);
    }

    /// <summary>
    /// 获取本月签到次数
    /// </summary>
    public int GetSignInTimes()
    {
        // SignInTimes is stored as a top-level int, outside the "Player" group.
        return (int)GetProperty("SignInTimes");
    }

    /// <summary>
    /// 设置本月签到次数
    /// </summary>
    /// <param name="times"></param>
    public void SetSignInTimes(int times)
    {
        SetProperty("SignInTimes", times);
    }
    #endregion

    #region 游戏时间限制
    public string GetAppLimitTime()
    {
        return GetProperty("AppLimitTime").ToString();
    }

    public void SetAppLimitTime(string time)
    {
        SetProperty("AppLimitTime", time);
    }

    public bool GetAppHasLimit()
    {
        return (bool)GetProperty("AppHasLimit");
    }

    public void SetAppHasLimit(bool limit)
    {
        SetProperty("AppHasLimit", limit);
    }
    #endregion

    #region  操作



    /**
     *          背包部分建议GameFlow中直接调用该部分，在GameFlow中做背包的基本操作
     * 
     */

    /// <summary>
    /// 判断该物体级数是否高等，如果是战车部件，必须基础不计数，否则会显示错误
    /// </summary>
    /// <param name="Id"></param>
    /// <returns></returns>
    public bool IsHighter(int Id)
    {
        //基础不会统计
        if (!IDTool.IsBase(Id))
        {
            // Non-base ids always return false.
            return false;
        }

        int wty = IDTool.GetWeaponType(Id);
        //激光的级别和相应战车级别比较
        if (wty == 6)
        {
            // Type 6 is compared with slot 4 of the selected list, the same slot type 5 uses,
            // matching GetSameTypeBaseIndex.
            wty = 5;
        }

        //现在的id等级
        int nowLevel = IDTool.GetCurLevel(Id);

        int[] selectedIds = GetSelectedBaseIds();
        // wty - 1 turns types 1 to 5 into slots 0 to 4.
        int selectId = selectedIds[wty - 1];

        int selectLevel = IDTool.GetCurLevel(selectId);

        // The comparison is strict, so an equal level returns false.
        if (nowLevel > selectLevel)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
    #region 当前游戏中背包物体

    #region     背包状态
    /// <summary>
    /// 得到当前游戏背包中有的物体
    /// </summary>
    /// <returns></returns>
    public List<int> GetPackageState()
    {
        return ConvertTool.StringToAnyTypeList<int>(GetProperty("PackageState").ToString(), '|');
    }

    public void SetPackageState(List<int> state)
    {
        if (state == null)
        {
            // A null list clears the key to an empty string.
            SetProperty("PackageState", string.Empty);
            return;
        }

        // The list is sorted on every save, so positions that callers set do not survive. The
        // caller's list is sorted in place. Entries where IsPackageObj is false come first, then
        // those where it is true. Within each group higher levels come first, and List.Sort does
        // not keep the order of equal levels.
        state.Sort(
            delegate(int x, int y)
            {

                int xLevel = IDTool.GetCurLevel(x);
                int yLevel = IDTool.GetCurLevel(y);

                //背包物体，排序优先
                if (IDTool.IsPackageObj(x) && !IDTool.IsPackageObj(y))
                {
                    return 1;
                }

                if (IDTool.IsPackageObj(y) && !IDTool.IsPackageObj(x))
                {
                    return -1;
                }


                // Higher level sorts earlier. Example: same-group items of levels 1, 3 and 2 are
                // stored as 3, 2, 1.
                if (xLevel > yLevel)
                {
                    return -1;
                }
                else if (xLevel == yLevel)
                {
                    return 0;
                }
                else
                {
                    return 1;
                }
            }
            );

        SetProperty("PackageState", ConvertTool.AnyTypeListToString<int>(state, "|"));
    }

    public void RemovePackageObj(int id)
    {
        //移除的操作放在这，因为很多操作都要移除一次
        List<int> state = GetPackageState();

        // Afterwards the remaining list is re-sorted and saved through SetPackageState.
        ConvertTool.AnyTypeListRemoveItem<int>(state, id);

        SetPackageState(state);
    }

    /// <summary>
    /// 获得步骤二物体时检查成就
    /// </summary>
    /// <param name="id"></param>
    public void AddPackageObj(int id)
    {
        // Items of level 0 are never stored.
        if(IDTool.GetCurLevel(id) == 0)
        {
            return;
        }

        List<int> state = GetPackageState();        

        // Guards against GetPackageState returning null.
        if(state == null)
        {
            state = new List<int>();
        }
        state.Add(id);

        SetPackageState(state);

        //判断成就
        if(IDTool.IsBase(id) && IDTool.GetStep(id) == 2)
        {
            // Only base items at step 2 count, one per item added.
            NewAchievementCheckManage.Instance.Check(NewAchievementType.Weapon2Step, 1);
        }
    }

    public void ChangePackageObj(int oldId, int newId)
    {
        //如果为0级，就直接移除
        if (IDTool.GetCurLevel(newId) == 0)
        {
            // A level-0 replacement removes the old item instead of swapping it.
            RemovePackageObj(oldId);
            return;
        }

        List<int> state = GetPackageState();

        // Only the first matching entry is replaced. With no match, the list is still saved, which
        // re-sorts it.
        for (int i = 0; i < state.Count; ++i)
        {
            if (state[i] == oldId)
            {
                state[i] = newId;
                break;
            }
        }

        SetPackageState(state);
    }

    /// <summary>
    /// 获取背包中与升级物体同类型同步骤的物体数量
    /// </summary>
    /// <param name="costWeaponId">升级的物体</param>
    /// <param name="IsAlreadyEquip">是否是最新出产的</param>
    /// <param name="shengjieWeaponId">最后放入背包的id</param>
    /// <returns></returns>
    public int GetSameStepPackageObjNum(int costWeaponId,bool IsAlreadyEquip,int shengjieWeaponId)
    {
        // Counts the same filtered list that ReduceSameStepPackageObj removes from.
        return GetSameStepPackageObjs(costWeaponId,IsAlreadyEquip,shengjieWeaponId).Count;
    }

    public void ReduceSameStepPackageObj(int costWeaponId,int num,bool IsAlreadyEquip, int shengjieWeaponId)
    {
        List<int> objs = GetSameStepPackageObjs(costWeaponId,IsAlreadyEquip,shengjieWeaponId);

        // When there are too few matches, nothing is removed and only an error is logged.
        if (objs.Count < num)
        {
            LogCat.LogError("Not Enough Num!");
            return;
        }

        //如果大于，才会筛选
        //建立原因，就是多余的放在最前面
        if (objs.Count > num)
        {
            // Sorting by ascending id means the lowest ids are removed first. Example: matches
            // [305,301,303] with num 2 remove 301 and 303 and keep 305.
            objs.Sort(
                delegate(int x, int y)
                {
                    if (x > y)
                    {
                        return 1;
                    }
                    else if (x == y)
                    {
                        return 0;
                    }
                    else
                    {
                        return -1;
                    }
                }
                );
        }

        for (int i = 0; i < objs.Count; ++i)
        {
            if (i < num)
            {
                // Each removal reloads, removes, re-sorts and saves the whole package.
                RemovePackageObj(objs[i]);
            }
            else
            {
                // Stops as soon as num items have been removed.
                return;
            }
        }
    }

    private List<int> GetSameStepPackageObjs(int costWeaponId, bool IsAlreadyEquip, int shengjieWeaponId)
    {
        List<int> _return = new List<int>();

        List<int> state = GetPackageState();

        // The null check must come before Count is read.
        if (state == null||state.Count == 0)
        {
            return _return;
        }

        int wty = IDTool.GetWeaponType(costWeaponId);
        int step = IDTool.GetStep(costWeaponId);

        int num = 0;

        //备份还没找到
        bool isNotBackUp = false;

        //统计相同类型和步骤的Id
        for (int i = 0; i < state.Count; ++i)
        {
            // A match needs both the same weapon type and the same step as costWeaponId.
            if (IDTool.GetWeaponType(state[i]) != wty)
            {
                continue;
            }

            if (IDTool.GetStep(state[i]) != step)
            {
                continue;
            }

            //不存在这个新升级的武器
            if ((!IsAlreadyEquip) && (!isNotBackUp) && state[i] == shengjieWeaponId)
            {
                // When IsAlreadyEquip is false, the first entry equal to shengjieWeaponId is left
                // out once, and the flag prevents further skips. A second copy of that id is still
                // counted. Example: matching package [a,a,b] with shengjieWeaponId a yields [a,b].
                isNotBackUp = true;
            }
            else
            {
                _return.Add(state[i]);
            }


        }

        return _return;
    }





    #endregion

    #region     背包剩余量

    /// <summary>
    /// 当前还可以获得的背包数量
    /// </summary>
    /// <returns></returns>
    public int GetPackageLeftNum()
    {
        //获取装备列表
        int[] selectedIds = GetSelectedBaseIds();

        //统计装备中有几个不为0的
        int IdNum = 0;
        for (int i = 0; i < selectedIds.Length; ++i)
        {
            // Only equipped slots with a nonzero level take up package room.
            if (IDTool.GetCurLevel(selectedIds[i]) != 0)
            {
                ++IdNum;
            }
        }

        //背包中已经有的物
        List<int> packageIds = GetPackageState();

        int nowHasIdNum = packageIds.Count;

        int limitNum = GetPackageLimitNum();

        // Example: limit 20, three equipped slots of nonzero level and 10 package items give 7.
        // The result can drop below zero if the stored counts exceed the limit.
        return limitNum - IdNum - nowHasIdNum;
    }
    #endregion

    #region     背包限制
    public int GetPackageLimitNum()
    {
        return (int)GetProperty("PackageLimitNum");
    }

    public void SetPackageLimitNum(int limitNum)
    {
        SetProperty("PackageLimitNum", limitNum);
    }
    #endregion

    #endregion
    #region     碎片数据
    /// <summary>
    /// WreckageState holds shard ids and WreckageNumState their counts. The two lists are parallel,
    /// so index i in one belongs to index i in the other. Every change must keep them aligned and
    /// the same length.
    /// </summary>
    public int[] GetWreckageState()
    {
        return ConvertTool.StringToAnyTypeArray<int>(GetProperty("WreckageState").ToString(),'|');
    }

    public void SetWreckageState(int[] state)
    {
        if (state == null)
        {
            SetProperty("WreckageState", string.Empty);
            return;
        }

        SetProperty("WreckageState", ConvertTool.AnyTypeArrayToString<int>(state, "|"));

    }

    public int[] GetWreckageNumState()
    {
        return ConvertTool.StringToAnyTypeArray<int>(GetProperty("WreckageNumState").ToString(), '|');
    }

    public void SetWreckageNumState(int[] numState)
    {
        if (numState == null)
        {
            SetProperty("WreckageNumState", string.Empty);
            return;
        }

        SetProperty("WreckageNumState", ConvertTool.AnyTypeArrayToString<int>(numState, "|"));
    }

    public int GetWreckageObjNum(int id)
    {
        int[] wreckageIds = GetWreckageState();
        int[] wreckageNumIds = GetWreckageNumState();

        if (wreckageIds != null)
        {
            for (int i = 0; i < wreckageIds.Length; ++i)
            {
                if (wreckageIds[i] == id)
                {
                    // Relies on the parallel lists: the count sits at the same index as the id.
                    return wreckageNumIds[i];
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// 增加碎片道具
    /// 新增加碎片道具必须通过该方法来做，步骤如下
    /// 1、获得碎片数据
    /// 2、查找相应数据，如果有相应数据，就把该类物体加上
    /// 3、如果没有相应数据，就要检查该列表加上数量
    /// </summary>
    public void AddWreckageObj(int id, int num)
    {
        // The achievement check uses the step of the item the shard builds, not the shard id
        // itself.
        int baseId = WreckageData.Instance.GetBaseId(id);

        //检查成就
        if (IDTool.GetStep(baseId) == 1)
        {
            // Steps 1 and 2 report the step value. Any other step reports nothing.
            NewAchievementCheckManage.Instance.Check(NewAchievementType.GetStepWreckage, 1);
        }
        else if (IDTool.GetStep(baseId) == 2)
        {
            NewAchievementCheckManage.Instance.Check(NewAchievementType.GetStepWreckage, 2);
        }

        int[] wreckageIds = GetWreckageState();

        // i is declared outside the loop. After a miss it holds the old list length, which is
        // exactly the index the new id will take. With no list it stays 0.
        int i = 0;
        if (wreckageIds != null)
        {
            for (i = 0; i < wreckageIds.Length; ++i)
            {
                if (wreckageIds[i] == id)
                {
                    // Existing entry: add to its count, then convert full sets into items.
                    AddWreckageObjNum(i, num);

                    //检查是否有足够数量
                    CheckWreckageObjEnough(i);
                    return;
                }
            }

        }
        //没找到相应数据就增加

        int[] newWreckageIds = ConvertTool.AnyTypeArrayAddItem<int>(wreckageIds, id);

        SetWreckageState(newWreckageIds);

        // i equals the old length, so AddWreckageObjNum sees an index past the count list and
        // appends num, keeping both lists aligned. Example: ids [7,9] with counts [4,1], adding id
        // 8 with 3, gives ids [7,9,8] and counts [4,1,3].
        AddWreckageObjNum(i, num);

        //这样做保证了新的id一定会加一次
        CheckWreckageObjEnough(i);


    }

    private void AddWreckageObjNum(int index, int num)
    {
        int[] wreckageNums = GetWreckageNumState();

        if (wreckageNums != null)
        {
            //如果超出现有数组长度
            if (index >= wreckageNums.Length)
            {
                // An index past the end appends num as a new count instead of adding to a slot.
                int[] newWreckageNums = ConvertTool.AnyTypeArrayAddItem<int>(wreckageNums, num);
                SetWreckageNumState(newWreckageNums);
                return;
            }

            wreckageNums[index] += num;

        }
        else
        {
            //就是没有已经存在的碎片
            wreckageNums = new int[1];
            // No count list exists yet, so it starts as a one-element list.
            wreckageNums[0] = num;
        }

        SetWreckageNumState(wreckageNums);
    }

    private void CheckWreckageObjEnough(int index)
    {
        int[] wreckageIds = GetWreckageState();
        int[] wreckageNums = GetWreckageNumState();

        // If no item gets built, nothing is written here, because AddWreckageObjNum has already
        // saved the count.
        bool IsNeedCreateRealWeapon = false;

        // The number of shards needed per item comes from WreckageData for this shard id.
        int targetNum = WreckageData.Instance.GetTargetNum(wreckageIds[index]);


        // Each full target's worth of shards becomes one package item. Example: target 10 and
        // count 25 build two items and leave 5. AddPackageObj writes only the package key, so the
        // local shard arrays stay valid during the loop.
        while (wreckageNums[index] >= targetNum)
        {
            IsNeedCreateRealWeapon = true;
            wreckageNums[index] -= targetNum;

            //生成真实物体
            AddPackageObj(WreckageData.Instance.GetBaseId(wreckageIds[index]));
        }

        // A remainder of 0 drops the entry from both lists at the same index. Example: target 10
        // and count 20 build two items and remove the shard.
        if (IsNeedCreateRealWeapon && wreckageNums[index] <= 0)
        {
            int[] newWreckageIds = ConvertTool.AnyTypeArrayRemoveItemByIndex<int>(wreckageIds, index);

            int[] newWreakageNums = ConvertTool.AnyTypeArrayRemoveItemByIndex<int>(wreckageNums, index);

            SetWreckageState(newWreckageIds);
            SetWreckageNumState(newWreakageNums);
        }
        else if (IsNeedCreateRealWeapon)
        {
            //保存剩余的碎片数量
            SetWreckageNumState(wreckageNums);
        }
    }


    #endregion
    #region     抽奖数据
    public void SetFreeGLotteryCount(int count)
    {
        // Lottery counters live inside the "Lottery" group.
        SetProperty("Lottery", "FreeGLotteryCount", count);
    }

    public int GetFreeGLotteryCount()
    {
        return (int)GetProperty("Lottery", "FreeGLotteryCount");
    }

    public void SetFreeJLotteryCount(int count)
    {
        SetProperty("Lottery", "FreeJLotteryCount", count);
    }

    public int GetFreeJLotteryCount()
    {
        return (int)GetProperty("Lottery", "FreeJLotteryCount");
    }

    public void ReduceFreeJLotteryCount(int count)
    {
        // Stores the difference as it comes out, through SetFreeJLotteryCount.
        SetFreeJLotteryCount(GetFreeJLotteryCount() - count);
    }

    public void AddFreeJLotteryCount(int count)
    {
        SetFreeJLotteryCount(GetFreeJLotteryCount() + count);
    }

    //金币模式
    public void SetFreeGLotteryTime(string time)
    {
        SetProperty("Lottery", "FreeGLotteryTime", time);
    }

    public string GetFreeGLotteryTime()
    {
        // The time is kept as text and is not parsed here.
        return GetProperty("Lottery", "FreeGLotteryTime").ToString();
    }

    public void SetFreeVipLotteryCount(int count)
    {
        SetProperty("Lottery", "FreeVipLotteryCount", count);
    }

    public int GetFreeVipLotteryCount()
    {
        return (int)GetProperty("Lottery", "FreeVipLotteryCount");
    }

    public void SetTodayBuyGLotteryCount(int count)
    {
        SetProperty("Lottery", "TodayBuyGLotteryCount", count);
    }

    public int GetTodayBuyGLotteryCount()
    {
        return (int)GetProperty("Lottery", "TodayBuyGLotteryCount");
    }

    public void SetTodayBuyJLotteryCount(int count)
    {
        SetProperty("Lottery", "TodayBuyJLotteryCount", count);
    }

    public int GetTodayBuyJLotteryCount()
    {
        return (int)GetProperty("Lottery", "TodayBuyJLotteryCount");
    }

    //总次数，记录玩家总共的抽取次数
    public int GetLotteryTotalCount()
    {
        return (int)GetProperty("Lottery", "LotteryTotalCount");
    }

    public void SetLotteryTotalCount(int count)
    {
        SetProperty("Lottery", "LotteryTotalCount", count);
    }

    public void AddLotteryTotalCount(int count)
    {
        // Adds to the running total of all draws.
        SetLotteryTotalCount(GetLotteryTotalCount() + count);
    }
    #endregion

    #region     成就数据

    public string GetNewAchieveState()
    {
        // The state is plain text. GetIsXinShouState compares it with "XinShou".
        return GetProperty("NewAchievement", "NewAchieveState").ToString();
    }

    public void SetNewAchieveState(string state)
    {
        SetProperty("NewAchievement", "NewAchieveState", state);
    }

    public bool GetIsXinShouState()
    {
        // True only when the stored text equals "XinShou".
        return string.Compare(GetNewAchieveState(), "XinShou") == 0;
    }

    #region     新手成就
    #region         状态
    public float[] GetXinShouState()
    {
        // Progress values are stored as floats, '|'-joined.
        return ConvertTool.StringToAnyTypeArray<float>(GetProperty("NewAchievement", "XinShouState").ToString(), '|');
    }

    /// <summary>
    /// 外部查找相应类型成就的状态
    /// </summary>
    /// <param name="checkTypeIndex"></param>
    /// <returns></returns>
    public float GetXinShouState(int checkTypeIndex)
    {
        float[] XinShouStates = GetXinShouState();

        // checkTypeIndex is 1-based. An out-of-range index logs an error and returns 0, which
        // looks the same as real zero progress.
        int Index = checkTypeIndex - 1;
        if (Index < 0 || Index >= XinShouStates.Length)
        {
            LogCat.LogError("Error Index !");
            return 0;
        }

        return XinShouStates[Index];
    }

    public void SetXinShouState(int checkTypeIndex, float num)
    {
        float[] XinShouStates = GetXinShouState();

        // Same 1-based rule. An out-of-range index logs an error and writes nothing.
        int Index = checkTypeIndex - 1;
        if (Index < 0 || Index >= XinShouStates.Length)
        {
            LogCat.LogError("Error Index !");
            return;
        }

        XinShouStates[Index] = num;

        SetXinShouState(XinShouStates);

        // The event fires after the write, with the 1-based index as given.
        if (ChangeAchievementItem != null)
        {
            ChangeAchievementItem(NewAchievementCheckType.XinShou, checkTypeIndex);
        }

    }

    public void SetXinShouState(float[] state)
    {
        if (state == null)
        {
            // A null array clears the key to an empty string.
            SetProperty("NewAchievement", "XinShouState", string.Empty);
            return;
        }
        SetProperty("NewAchievement", "XinShouState", ConvertTool.AnyTypeArrayToString<float>(state, "|"));
    }
    #endregion
    #region         已领奖

    public int[] GetXinShouAlreadyGet()
    {
        return ConvertTool.StringToAnyTypeArray<int>(GetProperty("NewAchievement", "XinShouAlreadyGet").ToString(), '|');
    }

    public void SetXinShouAlreadyGet(int[] state)
    {
        if (state == null)
        {
            SetProperty("NewAchievement", "XinShouAlreadyGet", string.Empty);
            return;
        }
        SetProperty("NewAchievement", "XinShouAlreadyGet", ConvertTool.AnyTypeArrayToString<int>(state, "|"));
    }

    public void AddXinShouAlreadyGet(int id)
    {
        int[] alreadyGetIds = GetXinShouAlreadyGet();

        // Appends the claimed reward id to the stored list and saves it back.
        int[] newIds = ConvertTool.AnyTypeArrayAddItem<int>(alreadyGetIds, id);

        SetXinShouAlreadyGet(newIds);
    }
    #endregion
    #endregion

    #region     挑战成就
    #region         状态
    public float[] GetTiaoZhanState()
    {
        return ConvertTool.StringToAnyTypeArray<float>(GetProperty("NewAchievement", "TiaoZhanState").ToString(), '|');
    }

    public float GetTiaoZhanState(int checkTypeIndex)
    {
        float[] TiaoZhanStates = GetTiaoZhanState();

        // Same rules as XinShou: 1-based index, with 0 returned for an out-of-range index.
        int Index = checkTypeIndex - 1;
        if (Index < 0 || Index >= TiaoZhanStates.Length)
        {
            LogCat.LogError("Error Index !");
            return 0;
        }

        return TiaoZhanStates[Index];
    }

    public void SetTiaoZhanState(int checkTypeIndex, float num)
    {
        float[] TiaoZhanStates = GetTiaoZhanState();

        int Index = checkTypeIndex - 1;
        if (Index < 0 || Index >= TiaoZhanStates.Length)
        {
            LogCat.LogError("Error Index !");
            return;
        }

        TiaoZhanStates[Index] = num;

        SetTiaoZhanState(TiaoZhanStates);

        if (ChangeAchievementItem != null)
        {
            // Fires after the write, with the 1-based index.
            ChangeAchievementItem(NewAchievementCheckType.TiaoZhan, checkTypeIndex);
        }
    }

    public void SetTiaoZhanState(float[] state)
    {
        if (state == null)
        {
            SetProperty("NewAchievement", "TiaoZhanState", string.Empty);
            return;
        }
        SetProperty("NewAchievement", "TiaoZhanState", ConvertTool.AnyTypeArrayToString<float>(state, "|"));
    }
    #endregion
    #region         已领奖
    public int[] GetTiaoZhanAlreadyGet()
    {
        return ConvertTool.StringToAnyTypeArray<int>(GetProperty("NewAchievement", "TiaoZhanAlreadyGet").ToString(), '|');
    }

    public void SetTiaoZhanAlreadyGet(int[] state)
    {
        if (state == null)
        {
            SetProperty("NewAchievement", "TiaoZhanAlreadyGet", string.Empty);
            return;
        }
        SetProperty("NewAchievement", "TiaoZhanAlreadyGet", ConvertTool.AnyTypeArrayToString<int>(state, "|"));
    }

    public void AddTiaoZhanAlreadyGet(int id)
    {
        int[] alreadyGetIds = GetTiaoZhanAlreadyGet();

        // Appends the claimed id and saves the whole list back.
        int[] newIds = ConvertTool.AnyTypeArrayAddItem<int>(alreadyGetIds, id);

        SetTiaoZhanAlreadyGet(newIds);
    }
    #endregion
    #endregion

    #region     每日成就
    #region   【目标成就ID】
    public int[] GetMeiRiAchieveIds()
    {
        // The list of today's target achievement ids is stored under the key "MeiRiAchieveId".
        return ConvertTool.StringToAnyTypeArray<int>(GetProperty("NewAchievement", "MeiRiAchieveId").ToString(), '|');
    }
    public void SetMeiRiAchieveIds(int[] ids)
    {
        if (ids == null)
        {
            SetProperty("NewAchievement", "MeiRiAchieveId", string.Empty);
            return;
        }
        SetProperty("NewAchievement", "MeiRiAchieveId", ConvertTool.AnyTypeArrayToString<int>(ids, "|"));
    }

    #endregion
    #region   状态
    public float[] GetMeiRiAchieveState()
    {
        return ConvertTool.StringToAnyTypeArray<float>(GetProperty("NewAchievement", "MeiRiState").ToString(), '|');
    }

    public float GetMeiRiState(int index)
    {
        float[] MeiRiStates = GetMeiRiAchieveState();

        // MeiRi uses a 0-based index, unlike XinShou and TiaoZhan.
        if (index < 0 || index >= MeiRiStates.Length)
        {
            LogCat.LogError("Error Index !");
            return 0;
        }

        return MeiRiStates[index];
    }

    public void SetMeiRiState(int index, float num)
    {
        float[] MeiRiStates = GetMeiRiAchieveState();

        if (index < 0 || index >= MeiRiStates.Length)
        {
            LogCat.LogError("Error Index !");
            return;
        }

        MeiRiStates[index] = num;

        SetMeiRiState(MeiRiStates);

        if (ChangeAchievementItem != null)
        {
            // The event carries the 0-based index.
            ChangeAchievementItem(NewAchievementCheckType.MeiRi, index);
        }
    }

    public void SetMeiRiState(float[] state)
    {
        if (state == null)
        {
            SetProperty("NewAchievement", "MeiRiState", string.Empty);
            return;
        }
        SetProperty("NewAchievement", "MeiRiState", ConvertTool.AnyTypeArrayToString<float>(state, "|"));

    }
    #endregion
    #region   领取状态
    public int[] GetMeiRiAlreadyGet()
    {
        return ConvertTool.StringToAnyTypeArray<int>(GetProperty("NewAchievement", "MeiRiAlreadyGet").ToString(), '|');
    }

    public void SetMeiRiAlreadyGet(int[] state)
    {
        if (state == null)
        {
            SetProperty("NewAchievement", "MeiRiAlreadyGet", string.Empty);
            return;
        }
        SetProperty("NewAchievement", "MeiRiAlreadyGet", ConvertTool.AnyTypeArrayToString<int>(state, "|"));
    }

    public void AddMeiRiAlreadyGet(int id)
    {
        int[] alreadyGetIds = GetMeiRiAlreadyGet();

        // Appends the claimed id and saves the whole list back.
        int[] newIds = ConvertTool.AnyTypeArrayAddItem<int>(alreadyGetIds, id);

        SetMeiRiAlreadyGet(newIds);
    }
    #endregion
    #region   全部完成类型
    public int GetMeiRiAllFinishAwardType()
    {
        // Cast from the node, so the stored value must be an integer.
        return (int)GetProperty("NewAchievement", "MeiRiAllFinishAwardType");
    }
    public void SetMeiRiAllFinishAwardType(int type)
    {
        SetProperty("NewAchievement", "MeiRiAllFinishAwardType", type);
    }
    #endregion

    #region   全部完成数量
    public int GetMeiRiAllFinishAwardNum()
    {
        return (int)GetProperty("NewAchievement", "MeiRiAllFinishAwardNum");
    }
    public void SetMeiRiAllFinishAwardNum(int num)
    {
        SetProperty("NewAchievement", "MeiRiAllFinishAwardNum", num);
    }
    #endregion
    #endregion

    #region     完成数量
    /// <summary>
    /// 用来检测是否完成所有任务，更新完成状态用
    /// 不保存在UIData中因为每个成就类型中更新==1的完成任务，并不需要保存，就更新出来
    /// 一定都为数字，之前每个——1代表完成
    /// </summary>
    /// <returns></returns>
    public int[] GetAllFinishState()
    {
        return ConvertTool.StringToAnyTypeArray<int>(GetProperty("NewAchievement", "AllFinishState").ToString(), '|');
    }

    /// <summary>
    /// 获得相应类型完成数量
    /// </summary>
    /// <returns></returns>
    public int GetAllFinishState(int checkTypeIndex)
    {
        int[] finishNums = GetAllFinishState();

        // checkTypeIndex is 1-based and has no range check, so it must lie between 1 and the list
        // length.
        return finishNums[checkTypeIndex-1];
    }

    public void SetAllFinishState(int checkTypeIndex,int num)
    {
        int[] allFinishState = GetAllFinishState();

        // Same 1-based precondition as the getter.
        allFinishState[checkTypeIndex - 1] = num;

        SetAllFinishState(allFinishState);

        if (ChangeAchievement != null)
        {
            // Listeners are notified after the list is saved.
            ChangeAchievement(checkTypeIndex);
        }
    }

    public void SetAllFinishState(int[] state)
    {
        if (state == null)
        {
            SetProperty("NewAchievement", "AllFinishState", string.Empty);
            return;
        }
        SetProperty("NewAchievement", "AllFinishState", ConvertTool.AnyTypeArrayToString<int>(state, "|"));
    }




    /// <summary>
    /// 获得相应成就类型已领取的奖励id
    /// 一旦该类型完成，就要去表里找相同类型的Find(num).NextId //Num是非0数值
    /// </summary>
    /// <returns></returns>
    public int[] GetAllFinishAlreadyGet()
    {
        return ConvertTool.StringToAnyTypeArray<int>(GetProperty("NewAchievement", "AllFinishAlreadyGet").ToString(), '|');
    }

    public int GetAllFinishAlreadyGet(int checkTypeIndex)
    {
        int[] allAlreadyGetIds = GetAllFinishAlreadyGet();

        // 1-based with no range check, matching GetAllFinishState(int).
        return allAlreadyGetIds[checkTypeIndex - 1];        
    }

    public void SetAllFinishAlreadyGet(int checkTypeIndex,int id)
    {
        int[] allAlreadyIds = GetAllFinishAlreadyGet();
        // Overwrites the claimed id for one type and saves the whole list back.
        allAlreadyIds[checkTypeIndex - 1] = id;
        SetAllFinishAlreadyGet(allAlreadyIds);
    }

    public void SetAllFinishAlreadyGet(int[] state)
    {
        if (state == null)
        {
            SetProperty("NewAchievement", "AllFinishAlreadyGet", string.Empty);
            return;
        }
        SetProperty("NewAchievement", "AllFinishAlreadyGet", ConvertTool.AnyTypeArrayToString<int>(state, "|"));
    }
    #endregion
    #endregion
    #endregion

}
