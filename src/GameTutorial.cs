/*
 * Spawns the guide that matches each level and wave. Start hides the map-scale button before level
 * 7 and the all-kill button on level 1. On levels up to 6 it also limits camera raycasts to layer
 * 8, unless the game level is above the current level. WaveLaunch, in normal mode only, raises the
 * main base HP on levels 1 and 2 and schedules InvokeWaveLaunch after the story delay plus half a
 * second. InvokeWaveLaunch adds the matching guide component to a fresh copy of the tutorial
 * prefab. Some BuildTips pass a callback that spawns a follow-up guide.
 */
using UnityEngine;

/// <summary>
/// 新手指引总控类：根据当前关卡和波次生成对应的指引；
/// </summary>
public class GameTutorial : MonoBehaviour
{
    private int Level;
    private int Wave;
    private tk2dUICamera UICamera;
    private tk2dUICamera GameCamera;
    public GameObject AllKill;

    void Start()
    {
        HideMapScale();
        HideAllKill();
        // When GetGameLevel is above GetCurrentLevel the layer change is skipped, but both hide
        // calls above have already run.
        if (PlayerData.Instance.GetGameLevel() > PlayerData.Instance.GetCurrentLevel())
        {
            return;
        }
        if (PlayerData.Instance.GetCurrentLevel() <= 6)
        {
            SetLayer();
        }
    }

    //每波敌人出现时调用
    public void WaveLaunch()
    {
        if (PlayerData.Instance.GameModel != PlayerData.PlayGameModel.Normal)
        {
            return;
        }
        AddMainBaseHP();
        // Example: a story DelayTime of 2 gives a 2.5 s wait.
        float DelayTime = StoryDialogData.Instance.DelayTime + 0.5f;
        Invoke("InvokeWaveLaunch", DelayTime);
    }

    public void InvokeWaveLaunch()
    {
        // These checks run after the delay, so a game that ended or a door that closed during the
        // wait stops the guide.
        if (GameControl.Instance.IsGameEnd)
        {
            return;
        }
        if (LoadingDor.CurDoorState == DoorState.Closed)
        {
            return;
        }
        GetLevelWave();
        // From level 4 on, guides are skipped when the game level is above the current level;
        // levels 1 to 3 pass this check.
        if (Level > 3 && PlayerData.Instance.GetGameLevel() > PlayerData.Instance.GetCurrentLevel())
        {
            return;
        }
        // Only these exact level and wave pairs start a guide; any other pair does nothing.
        if (Level == 1 && Wave == 1)
        {
            LaunchTips();
        }
        else if (Level == 1 && Wave == 2)
        {
            CPPre().AddComponent<EnemyMarkTips>();
        }
        else if (Level == 1 && Wave == 4)
        {
            CPPre().AddComponent<LaserGunTips>();
        }
        else if (Level == 1 && Wave == 8)
        {
            CPPre().AddComponent<KillAllTips>();
        }
        else if (Level == 3 && Wave == 1)
        {
            BuildTips Tips = CPPre().AddComponent<BuildTips>();
            Tips.StartTips(1, 3, null);
        }
        else if (Level == 4 && Wave == 2)
        {
            // Level 4 wave 2 starts two guides on separate prefab copies. The build on slot 2
            // follows through BuildTankSec once the first build ends.
            CPPre().AddComponent<CarrySupTips>();
            BuildTips Tips = CPPre().AddComponent<BuildTips>();
            Tips.StartTips(1, 2, BuildTankSec);
        }
        else if (Level == 5 && Wave == 1)
        {
            BuildTips Tips = CPPre().AddComponent<BuildTips>();
            Tips.StartTips(2, 1, MultiLaunchTips);
        }
        else if (Level == 5 && Wave == 2)
        {
            BuildTips Tips = CPPre().AddComponent<BuildTips>();
            Tips.StartTips(3, 2, null);
        }
        else if (Level == 5 && Wave == 3)
        {
            BuildTips Tips = CPPre().AddComponent<BuildTips>();
            Tips.StartTips(6, 3, null);
        }
        else if (Level == 5 && Wave == 6)
        {
            CPPre().AddComponent<CarrySupTips>();
        }
        else if (Level == 6 && Wave == 1)
        {
            BuildTips Tips = CPPre().AddComponent<BuildTips>();
            Tips.StartTips(2, 5, null);
        }
        else if (Level == 7 && Wave == 1)
        {
            BuildTips Tips = CPPre().AddComponent<BuildTips>();
            Tips.StartTips(1, 4, null);
        }
        else if (Level == 7 && Wave == 3)
        {
            CPPre().AddComponent<CarryMineTips>();
        }
    }

    //获取当前关卡与波次
    private void GetLevelWave()
    {
        Level = GameControl.Instance.GetCurLevel();
        Wave = GameControl.Instance.GetCurWave();
    }

    private void LaunchTips()
    {
        CPPre().AddComponent<LaunchTips>();
    }

    private void MultiSelect()
    {
        CPPre().AddComponent<SelectAllTips>();
    }

    private void MultiLaunchTips()
    {
        CPPre().AddComponent<MultiLaunchTips>();
    }

    private void BuildTankSec()
    {
        BuildTips Tips = CPPre().AddComponent<BuildTips>();
        Tips.StartTips(2, 2, null);
    }

    //生成指引预设体
    private GameObject CPPre()
    {
        // Each call instantiates a new prefab, so every guide gets its own GameObject.
        return (GameObject)Instantiate(Resources.Load("Public/TutorialPrefab"));
    }

    //设置摄像机射线检测的Layer
    public void SetLayer()
    {
        string SceneName = Application.loadedLevelName;
        if (SceneName == "FightScene")
        {
            UICamera = GameObject.Find("UICamera").GetComponent<tk2dUICamera>();
            GameCamera = GameObject.Find("tk2dCamera").GetComponent<tk2dUICamera>();
            // 256 is bit 8, so only objects on layer 8 stay hit-testable for both cameras.
            LayerMask Mask = 256;
            UICamera.AssignRaycastLayerMask(Mask);
            GameCamera.AssignRaycastLayerMask(Mask);
        }
        else if (SceneName == "UIScene")
        {
            LogCat.Log("Set UIScene Layer");
            // In UIScene only the camera named tk2dCamera is changed, and it is stored in
            // UICamera.
            UICamera = GameObject.Find("tk2dCamera").GetComponent<tk2dUICamera>();
            LayerMask Mask = 256;
            UICamera.AssignRaycastLayerMask(Mask);
        }
    }

    //前几关隐藏地图缩放按钮
    private void HideMapScale()
    {
        if (PlayerData.Instance.GetCurrentLevel() < 7)
        {
            GameObject MapScale = GameObject.Find("MapScale");
            if (MapScale != null)
            {
                MapScale.SetActive(false);
            }
        }
    }

    //第一关隐藏全灭按钮
    private void HideAllKill()
    {
        // AllKill is cached even when it is not hidden, because KillAllTips later reads this field
        // to reactivate it. GameObject.Find misses inactive objects, so this must run while the
        // button is still active.
        AllKill = GameObject.Find("AllKill");
        if (PlayerData.Instance.GetCurrentLevel() == 1)
        {
            AllKill.SetActive(false);
        }
    }

    //前两关将主基地HP设为极大值
    private void AddMainBaseHP()
    {
        int CurLevel = PlayerData.Instance.GetCurrentLevel();
        if (CurLevel == 1 || CurLevel == 2)
        {
            // Sets only Hp, not Maxhp, and is repeated on every wave of levels 1 and 2.
            GameObject.Find("MainBase").GetComponent<BaseBuildingWeaponDamageCal>().Hp = 1e11f;
        }
    }
}
