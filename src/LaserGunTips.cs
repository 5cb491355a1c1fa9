/*
 * Shows the laser cannon. Step1 calls SetLayer, slows the game to 0.6, moves the camera, creates a
 * base and raises the HP of every active base. It also sweeps the finger toward the target, blocks
 * manual taps on the platform and hooks LaunchEventCall to OnClick. A scripted shot fires at
 * (0,10) 2.5 s later. Step2 restores layers and game speed, clears the focus and unhooks the
 * event.
 */
using UnityEngine;
using Holoville.HOTween;
/// <summary>
/// 新手操作说明第七步骤“激光炮”类；
/// --流程：1.设定关卡倍速为0.6；2.指定地图某点生成激光炮；3.在激光炮上弹出指引箭头和文字，
/// --      提示玩家点击激光平台；4.玩家操作完成后指引箭头停止出现同时还原关卡倍速；
/// </summary>
public class LaserGunTips : Tutorial
{
    // Use this for initialization
    void Start()
    {
        StartToturial();
    }

    protected override void InitStepList()
    {
        StepList.Add(new StepFunc(Step1));
        StepList.Add(new StepFunc(Step2));
    }
    #region Step
    //描述
    private void Step1()
    {
        //摄像机上默认LayerMask为TK2DUILAYER，而激光炮LaserPlatform的Layer为UI_Layer，此处重设摄像机LayerMask为UILAYER，以此使摄像机能完成UI射线检测；
        SetLayer();
        Time.timeScale = 0.6f;
        PutCamera(new Vector3(-61, 260, 0));
        //创建服务器中已存在的基地类型
        CreatBaseListManage ScriptingObj = FindObjectOfType<CreatBaseListManage>();

        // The position matches the finger's start point set below, so the finger begins on the new
        // base.
        ScriptingObj.CreatBase(new Vector3(150, -200, 0), 5, 106151);
        //同时将所有生成的基地对象的HP设为极大值，防止因为本次新手操作将基地摧毁；
        for (int i = 0; i < ScriptingObj.BaseArray.Length; i++)
        {
            IBase EachBase = ScriptingObj.BaseArray[i];
            if (EachBase != null && EachBase.gameObject.activeInHierarchy)
            {
                // Only non-null, active bases are changed; their Hp becomes 1e8 while Maxhp stays
                // as it was.
                EachBase.DamageCal.Hp = 1e8f;

            }
        }

        Dialogue.SetText(-40, -175, 1301);
        Finger.SetActive(true);
        // Layers are not inherited, so the root and both nested children are each set to 12.
        Finger.layer = 12;
        Finger.transform.GetChild(0).gameObject.layer = 12;
        Finger.transform.GetChild(0).GetChild(0).gameObject.layer = 12;
        Finger.transform.GetChild(0).GetComponent<Animator>().enabled = false;
        Finger.transform.position = new Vector3(150, -200, 0);
        // The target matches the scripted shot's aim. The tween ignores time scale, so the 0.6
        // speed does not slow it, and it restarts 10 times.
        HOTween.To(Finger.transform, 3.0f, new TweenParms().Prop("position", new Vector3(0, -10+20, 0)).UpdateType(UpdateType.TimeScaleIndependentUpdate).Loops(10, LoopType.Restart));
        //增加回调
        LaserPlatform Script = FindObjectOfType<LaserPlatform>();
        Script.LaunchEventCall += OnClick;    //激光炮的点击事件
        //禁止点击激光炮
        Script.GetComponent<tk2dUIItem>().SendMessageOnClickMethodName = string.Empty;

        Invoke("Step1Delay", 2.5f);

    }
    void Step1Delay()
    {
        LaserPlatform Script = FindObjectOfType<LaserPlatform>();
        Script.LaserTipsFire(new Vector3(0, 10, 0));
    }
    private void Step2()
    {
        ResumeLayer();
        GameControl.Instance.ResumeGameSpeed();
        CancleFocus();
        LaserPlatform Script = FindObjectOfType<LaserPlatform>();
        Script.LaunchEventCall -= OnClick;
    }
    #endregion
}
