/*
 * Connects the game to the Bmob backend through one persistent component that defines the table
 * row types, registers or logs in the device's account and keeps player data in sync. EnterGame
 * looks the device up in the user table, calls SingUp or Login, and polls CheckLogin once a second
 * until IsLogin is set. After login, the APPData row, the active notices and the mails are
 * fetched. The SaveBmobData coroutine then keeps saving, asks for the server time through GetTime,
 * and at the hour-5 day boundary resets daily values and uploads them with WritePlayerData. Most
 * failures are only logged; some show the reconnect dialog.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;

using cn.bmob.api;
using cn.bmob.io;
using cn.bmob.http;
using cn.bmob.tools;
using cn.bmob.response;
using cn.bmob.exception;


/// <summary>
/// Bmob类：增删改查
/// 本类代码仅提供参考，请根据自己的项目实际考虑类的实现。
/// </summary>
public class BmobUnityNet : MonoBehaviour
{
    #region 数据类
    /// <summary>
    /// 玩家数据类
    /// </summary>
    public class GameUser : BmobUser
    {
        //存储玩家数据
        public string PlayerData { set; get; }

        //邮箱领取状态
        public string EMailGet { set; get; } 

        /// <summary>
        /// Adds the two game fields after the base user fields. PlayerData goes through ToString,
        /// so it must be non-null before writing.
        /// </summary>
        public override void write(BmobOutput output, bool all)
        {
            base.write(output, all);
            output.Put("PlayerData", this.PlayerData.ToString());
            output.Put("EMailGet", this.EMailGet);
        }

        /// <summary>
        /// The column names here match those used in write, so a row that is read back fills the
        /// same properties.
        /// </summary>
        public override void readFields(BmobInput input)
        {
            base.readFields(input);
            PlayerData = input.getString("PlayerData");
            EMailGet = input.getString("EMailGet");
        }

    }

    /// <summary>
    /// APP设置数据类
    /// </summary>
    public class APPServerData : BmobTable
    {
        //当前APP版本号
        public string APPVersion { set; get; }

        //玩家基础数据
        public string PlayerDataModel { set; get; }

        //签到奖励类型
        public string SignInType{ set; get; }

        //签到奖励信息
        public string SignInCount { set; get; }

        //暗墓签到奖励类型
        public string SecSignInType { set; get; }

        //暗墓签到奖励信息
        public string SecSignInCount { set; get; }
        /// <summary>
        /// The version is stored under the column APPCurrentVer, not APPVersion, and readFields
        /// reads the same name.
        /// </summary>
        public override void write(BmobOutput output, bool all)
        {
            base.write(output, all);
            output.Put("APPCurrentVer", this.APPVersion);
            output.Put("PlayerDataModel", this.PlayerDataModel);
            output.Put("SignInType", this.SignInType);
            output.Put("SignInCount", this.SignInCount);
            output.Put("SecSignInType", this.SecSignInType);
            output.Put("SecSignInCount", this.SecSignInCount);
        }

        public override void readFields(BmobInput input)
        {
            base.readFields(input);
            this.APPVersion = input.getString("APPCurrentVer");
            this.PlayerDataModel = input.getString("PlayerDataModel");
            this.SignInType = input.getString("SignInType");
            this.SignInCount = input.getString("SignInCount");
            this.SecSignInCount = input.getString("SecSignInCount");
            this.SecSignInType = input.getString("SecSignInType");
        }

    }

    /// <summary>
    /// 事件类型
    /// </summary>
    public class EventInfoData : BmobTable
    {
        //事件类型
        public string Type { set; get; }

        //账号
        public string UserName { set; get; }

        //属性
        public string Attr { set; get; }
        /// <summary>
        /// UserName maps to the lowercase column username, which WriteEventData fills from the
        /// current user.
        /// </summary>
        public override void readFields(BmobInput input)
        {
            base.readFields(input);
            this.Type = input.getString("Type");
            this.UserName = input.getString("username");
            this.Attr = input.getString("Attr");
        }

        public override void write(BmobOutput output, bool all)
        {
            base.write(output, all);
            output.Put("Type", this.Type);
            output.Put("username", this.UserName);
            output.Put("Attr", this.Attr);
        }
    }

    /// <summary>
    /// 通知类数据
    /// </summary>
    public class NetNoticData : BmobTable
    {
        public string Title { set; get; }
        public string Content { set; get; }
        public override void readFields(BmobInput input)
        {
            base.readFields(input);
            this.Title = input.getString("Title");
            this.Content = input.getString("Content");
        }

        public override void write(BmobOutput output, bool all)
        {
            base.write(output, all);
            output.Put("Title", this.Title);
            output.Put("Content", this.Content);
        }

    }

    /// <summary>
    /// 邮箱数据
    /// </summary>
    public class EMail:BmobTable
    {
        public string Title { set; get; }
        public string Content { set; get; }
        public string Award { set; get; }
        public string IsUsing { set; get; }

        public override void readFields(BmobInput input)
        {
            base.readFields(input);
            this.Title = input.getString("Title");
            this.Content = input.getString("Content");
            this.Award = input.getString("Award");
            this.IsUsing = input.getString("IsUsing");
        }

        public override void write(BmobOutput output, bool all)
        {
            base.write(output, all);
            output.Put("Title", this.Title);
            output.Put("Content", this.Content);
            output.Put("Award", this.Award);
            output.Put("IsUsing", this.IsUsing);
        }

    }

    #endregion

    #region 成员变量
    /// <summary>
    /// The BmobUnity component that every request in this class goes through. It is static, so it
    /// survives between Instance lookups.
    /// </summary>
    private static BmobUnity UnityBmob;      //BmobUnit实体
    private static BmobUnityNet _Instance;

    /// <summary>
    /// Application id assigned to the BmobUnity component when Instance creates it.
    /// </summary>
    private static String APPKey = "YOUR_BMOB_APPLICATION_ID";   //APP应用秘钥

    public NetDialogue Dialogue;
    public NoticeManager NoticeMana;

    public APPServerData AppData;   //服务器存储APP数据
    public GameUser MyGameUser;     //服务器上传的数据
    public NetCallBackFunction CallBackFun;
    public delegate void NetCallBackFunction();

    public bool IsLogin = false;   //是否已经登录
    public List<NetNoticData> NoticeList = null;  //通知数据 
    public List<EMail> EMailList = new List<EMail>();  //邮箱数据
    /// <summary>
    /// Counts CheckLogin ticks. Ticks come once a second, so a count above 10 means about 11
    /// seconds without a login.
    /// </summary>
    private int CheckLoginTime = 0;    //记录玩家检测登录时间，超过10s，提示玩家重新连接

    public delegate void GetTimeCallHandler(DateTime curTime);
    /// <summary>
    /// Multicast list of handlers filled by GetTime and cleared once a server time has been
    /// delivered.
    /// </summary>
    private GetTimeCallHandler GetTimeCall;

    /// <summary>
    /// Starts as the local clock and is overwritten with server time by each successful GetTime.
    /// </summary>
    public DateTime CurTime = DateTime.Now;     //当前时间
    #endregion

    #region 初始化
    private BmobUnityNet()
    {
    }

    /// <summary>
    /// 单例模式
    /// </summary>
    public static BmobUnityNet Instance
    {
        // Looks for the instance in this order: the cached field, then an existing component in
        // the scene, then a new persistent GameObject. The new object gets BmobUnity and its
        // application id before this component is added, so UnityBmob is ready when requests
        // start.
        get
        {
            if (_Instance == null)
            {
                _Instance = UnityEngine.Object.FindObjectOfType<BmobUnityNet>();

                //防止重复生成Unity物件
                if (_Instance == null)
                {
                    GameObject go = new GameObject();
                    //保存Bmob物件
                    go.name = "BmobUnity";
                    GameObject.DontDestroyOnLoad(go);
                    UnityBmob = go.AddComponent<BmobUnity>();
                    //放上应用秘钥
                    UnityBmob.ApplicationId = APPKey;
                    _Instance = go.AddComponent<BmobUnityNet>();
                }
                else if (UnityBmob == null)
                {
                    //防止引擎退出重新运行后，此时BmobUnity实体丢失，释放后面所有使用到Bmob的地方
                    UnityBmob = _Instance.gameObject.GetComponent<BmobUnity>();
                }
            }
            // For a scene-found instance, UnityBmob is re-read from the same GameObject, so that
            // object must also carry a BmobUnity component.
            return _Instance;
        }
    }

    /// <summary>
    /// Keeps the object alive across scene loads, including when it was placed in a scene instead
    /// of being created by Instance.
    /// </summary>
    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
    }
    #endregion

    #region 服务器登陆、存储等功能
    ////上传属性数据
    public void WriteEventData(string Type,string Attr)
    {
        // Records a Type/Attr pair with the current user's name in the Event table. This needs a
        // logged-in GameUser, because CurrentUser is cast directly.
        EventInfoData Eventdata = new EventInfoData();
        GameUser Srcuser = (GameUser)GameUser.CurrentUser;
        Eventdata.UserName = Srcuser.username;
        Eventdata.Type = Type;  
        Eventdata.Attr = Attr;
        // A successful create needs no handling, so the response is ignored and only failures are
        // logged.
        UnityBmob.Create("Event", Eventdata, delegate(CreateCallbackData resp, BmobException exception) //插入数据即可自动生成表结构
        {
            if (exception != null)
            {
                LogCat.Log("Fail to send event");
            }
        });
    }

    /// <summary>
    /// 公告栏，跑马灯事件
    /// </summary>
    public void GetNotice(NetCallBackFunction Fun)
    {
        // Fetches only notices whose IsUsing column equals y.
        BmobQuery query = new BmobQuery();
        query.WhereEqualTo("IsUsing", "y");
        UnityBmob.Find<NetNoticData>("Notic", query, delegate(QueryCallbackData<NetNoticData> resp, BmobException exception)
        {
            if (exception != null)
            {
                LogCat.Log(" query notic err");

                // On error the loading page still starts the game, so a failed notice query does
                // not block entry.
                GameObject.FindObjectOfType<LoadingPage>().LoadGame();
                return;
            }

            NoticeList= resp.results;

            // When a callback is given (Login passes NoticeMana.ShowNotice), the notice UI handles
            // what follows. Without one, the loading page starts the game directly.
            if (Fun != null)
            {
                Fun();
                Fun = null;
            }
            else
            {
                GameObject.FindObjectOfType<LoadingPage>().LoadGame();
            }
            // The dialog is hidden only on success, because the error branch returns before this
            // line.
            Dialogue.Hide();
        });
    }

    /// <summary>
    /// 请求邮件数据
    /// </summary>
    public void GetEmailData()
    {
        // Uses the same IsUsing filter as notices. On success the result replaces EMailList
        // entirely; on error the previous list stays.
        BmobQuery query = new BmobQuery();
        query.WhereEqualTo("IsUsing", "y");
        UnityBmob.Find<EMail>("EMail", query, delegate(QueryCallbackData<EMail> resp, BmobException exception)
        {
            if (exception != null)
            {
                LogCat.Log(exception.Message);
                return;
            }

            this.EMailList = resp.results;
        });

    }

    //注册账号
    public void SingUp()
    {

        // Name, password and email all come from the device identifier, so one device always maps
        // to one account. Login depends on this, because it uses the identifier as both name and
        // password.
        GameUser user = new GameUser();


        string UniID = SystemInfo.deviceUniqueIdentifier;
        user.username = UniID;
        user.password = UniID;
        user.email = UniID + "@163.com";

        //获取APP信息数据，并加入玩家数据
        UnityBmob.Get<APPServerData>("APPData", "hXjH888c", delegate(APPServerData resp, BmobException exception)
        {
            if (exception != null)
            {
                print("GetInfo Fail:" + exception.Message);
                return;
            }

            // Registration waits for the APPData row, because the new user's PlayerData is built
            // from its PlayerDataModel template. AppData is kept so that Login can skip fetching
            // it again.
            APPServerData temp = resp;
            this.AppData = temp;

            //读取服务器的任务数据，重新加上设备ID
            temp.PlayerDataModel = temp.PlayerDataModel.Replace("\\", string.Empty);
            // Backslashes are stripped before parsing, so the escaped template becomes plain JSON;
            // for example {\"a\":1} becomes {"a":1}. PhoneId is then set to the device identifier.
            LitJson.JsonData jd = LitJson.JsonMapper.ToObject<LitJson.JsonData>(temp.PlayerDataModel);
            jd["PhoneId"] = UniID;
            string value = jd.ToJson();

            user.PlayerData = value;
            Debug.Log(user.PlayerData);

            // A successful signup goes straight to Login. A failure is only logged, which leaves
            // CheckLogin to show the reconnect prompt after its timeout.
            UnityBmob.Signup<GameUser>(user, delegate(GameUser SingUpresp, BmobException SingUpexception)
            {
                if (SingUpexception != null)
                {
                    LogCat.Log("SingUP Fail " + SingUpexception.Message);
                    return;
                }
                else
                {
                    Login();
                }
               
            });
          
        });
    }

    //登陆账号
    public void Login()
    {
        // Uses the device identifier as both name and password, the same way SingUp created the
        // account.
        string UniID = SystemInfo.deviceUniqueIdentifier;

        UnityBmob.Login<GameUser>(UniID, UniID, delegate(GameUser resp, BmobException exception)
         {
             if (exception != null)
             {
                 LogCat.Log("Login Fail " + exception.Message);
                 return;
             }

             // Setting IsLogin lets CheckLogin stop polling on its next tick.
             IsLogin = true;
             MyGameUser = resp;

             // AppData is already set when this login follows SingUp in the same run, so the
             // second fetch is skipped. In both branches player data is initialized from the
             // server copy before the notice and mail requests go out.
             if (AppData == null)
             {
                 UnityBmob.Get<APPServerData>("APPData", "hXjH888c", delegate(APPServerData APPresp, BmobException APPexception)
                 {
                     if (APPexception != null)
                     {
                         print("Getinfo fail " + APPexception.Message);
                         return;
                     }
                     AppData = APPresp;   //保存APP数据结构，用于查看APP信息           
                     PlayerData.Instance.InitPlayerData(MyGameUser.PlayerData);
                     GetNotice(NoticeMana.ShowNotice);
                     GetEmailData();   //请求邮箱数据  
                 });
             }
             else {

                 PlayerData.Instance.InitPlayerData(MyGameUser.PlayerData);
                 GetNotice(NoticeMana.ShowNotice);
                 GetEmailData();   //请求邮箱数据                 
             }
            
             IsLogin = true;
             // Starts the sync loop by its string name. The loop does nothing while IsLogin is
             // false.
             StartCoroutine("SaveBmobData");  //登陆成功，给服务器传输数据
         });
    }

    //读取玩家数据
    public string ReadPlayerData()
    {
        // Reads the SDK's current user, so a login must have completed. The cast assumes that user
        // is a GameUser.
        GameUser user = (GameUser)GameUser.CurrentUser;
        string playerdata = user.PlayerData;
        return playerdata;
    }
    /// <summary>
    /// 存储玩家数据到服务器
    /// </summary>
    public void WritePlayerData()
    {
        // On the loading scene the connecting spinner is not shown.
        if (Application.loadedLevelName != "LoadingScene")
         Dialogue.ShowConnecting();

        // Local player data is kept DES-encrypted. It is decrypted and normalized by
        // ForMatJsonString, then stored as plain JSON on the user row.
        string value = DesCode.DecryptDES(PlayerData.Instance.JsonDataDesStr, DesCode.PassWord);
        value = ForMatJsonString(value);
       
        MyGameUser.PlayerData = value;
        // The update uses the objectId and session token from the login response, so this requires
        // a completed Login.
        UnityBmob.UpdateUser(MyGameUser.objectId, MyGameUser, MyGameUser.sessionToken, delegate(UpdateCallbackData resp, BmobException exception)
        {
            if (exception != null)
            {
                LogCat.Log("Save Fail " + exception.Message);
                // The sync flag records whether local data matches the server, and it is saved
                // locally in both outcomes.
                PlayerData.Instance.SetSYNC(false);     //存储失败，存储状态改变
                PlayerData.Instance.SaveData();

                Dialogue.ShowReConnect();               //提示重新连接

                return;
            }

            PlayerData.Instance.SetSYNC(true);     //存储成功，存到本地
            PlayerData.Instance.SaveData();
            // The dialog is hidden outside the loading scene, or on it once notices have arrived.
            if (Application.loadedLevelName!= "LoadingScene"|| NoticeList!=null)
                Dialogue.Hide();
        });
    }
    #endregion

    #region 公共成员函数
    /// <summary>
    /// 游戏入口，使本地数据与服务器数据同步
    /// </summary>
    public void EnterGame()
    {
        // Resets login state so CheckLogin starts from scratch; the reconnect button calls
        // EnterGame again. After the query is sent, CheckLogin is scheduled immediately and then
        // every second.
        IsLogin = false;
        string UniID = SystemInfo.deviceUniqueIdentifier;
        BmobQuery query = new BmobQuery();
        // Searches the built-in _User table for the device to choose between registration and
        // login.
        query.WhereEqualTo("username", UniID);    //查询username == UniID的项
        UnityBmob.Find<GameUser>("_User", query, delegate(QueryCallbackData<GameUser> resp, BmobException exception)
        {
            if (exception != null)
            {
                print("Get Fail " + exception.Message);
                Dialogue.ShowReConnect();
                return;
            }

            List<GameUser> guser = resp.results;

            // No matching row means this device has never registered.
            if (guser.Count == 0)
            {
                //账号未注册
                LogCat.Log("SingUP Login");
                SingUp();
            }
            else
            {
                //账号已注册,帐号登陆
                LogCat.Log("Login direct");
                Login();
            }

        });

        //启动检测，检查是否开启登录
        InvokeRepeating("CheckLogin", 0, 1);
    }

    /// <summary>
    /// 检测登录状态，超时提示重新连接
    /// </summary>
    void CheckLogin()
    {
        // Called once a second by InvokeRepeating. For example, with no login, the 11th tick makes
        // the count 11, which is above 10, so polling stops and the reconnect dialog appears.
        CheckLoginTime++;

        if (IsLogin)
        {
            CheckLoginTime = 0;
            CancelInvoke("CheckLogin");
            if (Application.loadedLevelName != "LoadingScene")
                Dialogue.Hide();
        }
        else
        {
            if (CheckLoginTime > 10)
            {
                CheckLoginTime = 0;
                CancelInvoke("CheckLogin");
                Dialogue.ShowReConnect();    //连接失败，提示重新连接
            }
        }
    }
    /// <summary>
    ///  判断是否为新版
    /// </summary>
    /// <returns></returns>
    public bool IsNewVersion()
    {
        // Splits versions on dots and compares only the first two parts, so 1.2.0 and 1.2.7 count
        // as equal while 1.3.0 does not. AppData must already be loaded.
        string[] CurVersion = APPData.Instance.GetAppVersion().Split('.');
        string[] ServerVersion = AppData.APPVersion.Split('.');

        if (CurVersion[0]==ServerVersion[0]&& CurVersion[1]==ServerVersion[1])
         {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 修正UnityBmob保存的JsonString
    /// </summary>
    /// <param name="OrigStr"></param>
    /// <returns></returns>
    static public string ForMatJsonString(string OrigStr)
    {
        // Null input is logged and returned as an empty string.
        if (OrigStr == null)
        {
            LogCat.LogError("No String Fromat");
            return string.Empty;
        }
        // Removes all backslashes, then strips one pair of surrounding quotes. Example:
        // "{\"a\":1}" with its outer quotes loses its backslashes, then its first and last
        // characters, leaving {"a":1}.
        OrigStr = OrigStr.Replace("\\", string.Empty);
        if (OrigStr[0]=='\"')
        {
            OrigStr = OrigStr.Remove(0,1);
            OrigStr = OrigStr.Remove(OrigStr.Length-1, 1);
        }
        return OrigStr;
    }
    /// <summary>
    /// 获取当前服务器时间
    /// </summary>
    public void GetTime(GetTimeCallHandler Func = null)
    {
        // Handlers accumulate until a response arrives. A successful response invokes every
        // registered handler once and then clears them all.
        if (Func != null)
        {
            GetTimeCall += Func;
        }

        UnityBmob.Endpoint<Hashtable>("GetTime", delegate(Hashtable resp, BmobException exception)
        {
            if (exception != null)
            {
                print("GetTime Fail：" + exception.Message);
                return;
            }

            // NowTime is read as six colon-separated integers in this order: year, month, day,
            // hour, minute, second.
            string[] TimeData = resp["NowTime"].ToString().Split(':');

            CurTime = new DateTime(int.Parse(TimeData[0]), int.Parse(TimeData[1]), int.Parse(TimeData[2])
   , int.Parse(TimeData[3]), int.Parse(TimeData[4]), int.Parse(TimeData[5]));

            if (GetTimeCall != null)
            {
                GetTimeCall(CurTime);
                GetTimeCall -= Func;
                GetTimeCall = null;
            }

        });

    }
    #endregion

    #region 内部成员函数
    /// <summary>
    /// 间隔0.2s，更新游戏数据，每10s更新一次游戏唯一日期
    /// </summary>
    /// <returns></returns>
    IEnumerator SaveBmobData()
    {
        // Runs forever. It waits 0.2 s, skips the pass while not logged in, and otherwise saves
        // and requests the server time. It then waits 10 s, so each logged-in cycle takes about
        // 10.2 s.
        while (true)
        {
            yield return new WaitForSeconds(0.2f);
            if (!IsLogin)
                continue;

            PlayerData.Instance.SaveNetData();
            ReFreshDataByDate();
            yield return new WaitForSeconds(10);
        }
    }

    void ReFreshDataByDate()
    {
        // The daily check runs only when the server time arrives, inside the GetTime callback.
        GetTime(ReFreshDataByDateFun);    //获取服务器时间
    }

    /// <summary>
    /// 刷新服务器数据
    /// </summary>
    void ReFreshDataByDateFun(DateTime curTime)
    {

        // A game day begins at hour 5. On the same date the reset fires if the last reset was
        // before 5 and now is 5 or later; on a different date it fires once now is 5 or later. For
        // example, last 03:00 and now 06:00 on one day gives a reset, but last 06:00 and now 23:00
        // does not. CurTime holds the same value as curTime here, because GetTime passes it in.
        bool NeedSent = false;

        DateTime LastTime = PlayerData.Instance.GetDaliy();

        #region 判断是否需要刷新数据
        //判断是否需要刷新数据
        //同一天，刷新 || 第二天
        if (CurTime.Date == LastTime.Date
            && CurTime.Hour >= 5
            && LastTime.Hour < 5)
        {
            NeedSent = true;
        }
        else if (CurTime.Date != LastTime.Date
            && CurTime.Hour >= 5)
        {
            NeedSent = true;
        }
        #endregion

        //发送每日数据
        if (NeedSent)
        {
          

            // Storing the current time first means later checks see the same day and do not repeat
            // the reset.
            PlayerData.Instance.SetDaliy(CurTime);    //记录当前时间
            NewAchievementCheckManage.Instance.CreatRandomMeiRiAchieve();  //根据等级，重新生成每日成就

            PlayerData.Instance.SetFreeGLotteryCount(5);   //设置免费金币抽卡为5次
            PlayerData.Instance.SetFreeJLotteryCount(1);     //设置免费钻石抽卡为1次
           
            // Uploads the reset values right away instead of waiting for the next loop pass.
            WritePlayerData();       //存储到服务器上
        }
    }

    #endregion
}
