/*
 * Drives the fight-scene HUD. InitGameUIData subscribes handlers to static events of GameControl,
 * WeaponFormationManage and PublicSceneObject, and OnDisable removes the same handlers, so the two
 * must stay paired. The handlers rewrite HUD labels, sprites and button colliders. The click
 * methods forward to GameControl, PlayerData, AudioManger and the shared GameUIControl found in
 * Awake. The all-kill button is paid for in jewels; when the balance is short it opens the jewel
 * shop and finishes the purchase from a jewel-change handler.
 */
using UnityEngine;
using Holoville.HOTween;
public class GameUIDataManage : MonoBehaviour
{
    public tk2dTextMesh MineCount;
    // 节点进度
    public WaveProcess WaveProcess;
    public tk2dTextMesh WaveProcessText;
    public tk2dTextMesh EnemyLeftText;
    // 加速
    public tk2dSprite SpeedUp;
    // 核弹
    public tk2dSprite AllKill;
    public tk2dTextMesh AllKillCostNum;
    // 暂停
    public Transform Pause;
    // 地图控制
    public Transform MapScale;
    /// <summary>
    /// curMine and maxMine are public because HOTween animates them by field name in
    /// ChangeMineCountInfo, so renaming them breaks the tween.
    /// </summary>
    [HideInInspector]
    public float curMine;
    [HideInInspector]
    public float maxMine;

    private GameUIControl GameUIControlScript;

    private tk2dCamera Tk2dCamera;

    private GameObject MapScaleCollider;

    // 线段层,用于地图缩放时隐藏线段
    private LinesGL Line;
    public GameObject[] FightUIButton;

    /// <summary>
    /// Set to true by each speed-up click and not reset anywhere in this class.
    /// </summary>
    public bool HaveSpeedUp;
    // 选中兵种图标
    public Transform SelfCar;
    public Transform SelfTank;
    public Transform SelfPlane;
    /// <summary>
    /// Set only by SelectSelfCar, not by the tank or plane selectors.
    /// </summary>
    public bool HaveSelectSelfCarClick;


    /// <summary>
    /// 监听数据更新事件
    /// </summary>
    public void InitGameUIData()
    {
        PublicSceneObject.AndroidBackKeyEvent += PauseOnClick;
        GameControl.ChangeMineCount += ChangeMineCountInfo;
        GameControl.ChangeWave += ChangeWave;
        GameControl.ChangeEnemyLeft += ChangeEnemyLeft;
        GameControl.ChangeTime += ChangeTime;
        GameControl.ChangePlayerJewel += ChangeJewel;
        GameControl.StartExplosionEvent += StartExplosion;
        GameControl.EndExplosionEvent += SetBottonTouchable;

        WeaponFormationManage.SelectFormationEvent += this.SelectFormation;
        WeaponFormationManage.CheckFormationEvent += this.CheckFormation;
    }
    void OnDisable()
    {
        PublicSceneObject.AndroidBackKeyEvent -= PauseOnClick;
        GameControl.ChangeMineCount -= ChangeMineCountInfo;
        GameControl.ChangeWave -= ChangeWave;
        GameControl.ChangeEnemyLeft -= ChangeEnemyLeft;
        GameControl.ChangeTime -= ChangeTime;
        GameControl.ChangePlayerJewel -= ChangeJewel;
        GameControl.StartExplosionEvent -= StartExplosion;
        GameControl.EndExplosionEvent -= SetBottonTouchable;

        WeaponFormationManage.SelectFormationEvent -= this.SelectFormation;
        WeaponFormationManage.CheckFormationEvent -= this.CheckFormation;
    }

    /// <summary>
    /// 金钱改变
    /// </summary>
    void ChangeMineCountInfo(float mineCount, float maxMineCount)
    {
        // The label holds the current and maximum values separated by 'I', as
        // ChangeMineCountAnimation writes them, so the tween starts from what is on screen. Text
        // in any other form makes int.Parse or the index throw.
        curMine = int.Parse(MineCount.text.Split('I')[0]);
        maxMine = int.Parse(MineCount.text.Split('I')[1]);

        // Both fields move to the new values over one second regardless of time scale, and every
        // update rewrites the label. For example, "120I300" counts toward "200I300".
        HOTween.To(this, 1f, new TweenParms().
            Prop("curMine", mineCount).
            Prop("maxMine", maxMineCount).
            OnUpdate(ChangeMineCountAnimation).
            UpdateType(UpdateType.TimeScaleIndependentUpdate));

    }
    /// <summary>
    /// 金钱动画改变
    /// </summary>
    void ChangeMineCountAnimation()
    {
        MineCount.text = (int)curMine + "I" + (int)maxMine;

    }
    void ChangeWave(int maxWave, int curWave)
    {
        // The float cast avoids integer division, so wave 3 of 10 gives 0.3. A maxWave of 0 gives
        // Infinity or NaN instead of an exception.
        WaveProcess.Percent = (float)(curWave) / (maxWave);
        WaveProcessText.text = curWave + "I" + maxWave;
        // The wave label and the enemy-left label share one spot: each of these two handlers shows
        // its own label and hides the other.
        if (EnemyLeftText.gameObject.activeInHierarchy)
        {
            WaveProcessText.gameObject.SetActive(true);
            EnemyLeftText.gameObject.SetActive(false);
        }
    }
    void ChangeEnemyLeft(int enemyLeftCount)
    {
        if (enemyLeftCount > 0)
        {
            EnemyLeftText.text = "SY" + enemyLeftCount + "G";
        }
        else
        {
            EnemyLeftText.text = "WC";
        }
        if (WaveProcessText.gameObject.activeInHierarchy)
        {
            EnemyLeftText.gameObject.SetActive(true);
            WaveProcessText.gameObject.SetActive(false);
        }
    }
    void ChangeTime(float timeScale)
    {
        // Only scales 1 and 2 change the icon; any other value keeps the current sprite.
        if (timeScale == 1)
        {
            SpeedUp.SetSprite("speedup");
        }
        else if (timeScale == 2)
        {
            SpeedUp.SetSprite("speedup_light");

        }
    }

    void ChangeJewel(int jewel)
    {
    }

    /// <summary>
    /// 核弹爆炸改变事件
    /// </summary>
    void StartExplosion()
    {
        AllKillCostNum.text = GameControl.Instance.GetExplosionCostJewel().ToString();
        // The all-kill and speed-up colliders stay off until EndExplosionEvent calls
        // SetBottonTouchable.
        SetBottonUnTouchable();
    }
    void SetBottonUnTouchable()
    {
        AllKill.collider.enabled = false;
        SpeedUp.collider.enabled = false;
    }
    void SetBottonTouchable()
    {
        AllKill.collider.enabled = true;
        SpeedUp.collider.enabled = true;
    }

    void Awake()
    {
        GameUIControlScript = FindObjectOfType<GameUIControl>();
        Tk2dCamera = GameObject.Find("tk2dCamera").GetComponent<tk2dCamera>();
        // GameObject.Find returns only active objects, so MapScaleCollider must be active when
        // Awake runs. It is turned off right after it is found and is enabled only while the map
        // is zoomed out.
        MapScaleCollider = GameObject.Find("MapScaleCollider");
        MapScaleCollider.SetActive(false);
        Line = GameObject.Find("tk2dCamera").GetComponent<LinesGL>();
    }
    /// <summary>
    /// 游戏加速
    /// </summary>
    public void SpeedUpOnClick()
    {
        AudioManger.Instance.Play("ButtonClick");
        GameControl.Instance.ToggleTimeScale();
        HaveSpeedUp = true;
    }
    /// <summary>
    /// 暂停
    /// </summary>
    void PauseOnClick()
    {
        // The click is ignored while the game is already paused. Otherwise all audio is paused,
        // and PauseDataManage resumes it when the pause box closes.
        if (GameControl.Instance.IsGamePause())
            return;

        AudioManger.Instance.PauseAll();
        AudioManger.Instance.Play("ButtonClick");
        GameUIControlScript.ShowPauseBox();
    }
    /// <summary>
    /// 核弹
    /// </summary>
    public void AllKillOnClick()
    {
        // At game level 2 the button is hidden after this click, but the purchase below still
        // runs.
        if (PlayerData.Instance.GetGameLevel() == 2)
        {
            AllKill.gameObject.SetActive(false);
        }
        AudioManger.Instance.Play("ButtonClick");
        int allKillPrice = GameControl.Instance.GetExplosionCostJewel();
        // Not enough jewels, so open the shop and wait. ChangeJewelForAllKill stays subscribed
        // until the balance covers the price or the shop closes.
        if (allKillPrice > GameControl.Instance.GetPlayerJewel())
        {
            // Removing the handler before adding it keeps a single subscription when the button is
            // clicked again.
            GameControl.ChangePlayerJewel -= ChangeJewelForAllKill;
            GameControl.ChangePlayerJewel += ChangeJewelForAllKill;
            GameControl.JewelShopClose += AllKillCloseJewelShop;

            GameUIControlScript.ShowJewelShop();
        }
        else
        {
            // With enough jewels the price is paid at once: the explosion is triggered in
            // GameControl, the effect is placed at the origin, and cost, level and wave are
            // reported through CollectInfoEvent.
            PlayerData.Instance.ReduceJewel(allKillPrice);

            GameControl.Instance.ClickToExplosion();
            ExplosionPool.Instances.PlaceExplosionNotRecycle(Vector3.zero, "AllKillExplosion");
            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Enemy_AllKill, "Cost", allKillPrice.ToString(), "Level", GameControl.Instance.GetCurLevel() + "", "Wave", GameControl.Instance.GetCurWave() + "");

        }
    }
    /// <summary>
    /// Runs when the shop closes or when a jewel change covers the price. It detaches both all-kill
    /// shop handlers before hiding the shop.
    /// </summary>
    void AllKillCloseJewelShop()
    {
        GameControl.JewelShopClose -= AllKillCloseJewelShop;
        GameControl.ChangePlayerJewel -= ChangeJewelForAllKill;

        GameUIControlScript.HideJewelShop();
    }

    /// <summary>
    /// Runs on every jewel change while the shop is open. For example, with a price of 50, a
    /// balance of 30 returns and keeps waiting, while a balance of 80 pays and leaves 30.
    /// </summary>
    void ChangeJewelForAllKill(int curJewel)
    {
        int allKillPrice = GameControl.Instance.GetExplosionCostJewel();
        if (allKillPrice > curJewel)  // 珠宝不够
        {
            return;
        }
        else
        {
            // The handlers are detached before ReduceJewel, so any jewel-change event raised by
            // the deduction cannot re-enter this method.
            AllKillCloseJewelShop();

            PlayerData.Instance.ReduceJewel(allKillPrice);

            GameControl.Instance.ClickToExplosion();
            ExplosionPool.Instances.PlaceExplosionNotRecycle(Vector3.zero, "AllKillExplosion");

        }
    }
    /// <summary>
    /// 地图缩放
    /// </summary>
    public void MapScaleOnClick()
    {
        AudioManger.Instance.Play("ButtonClick");
        // The default zoom is 1, or 0.8 above level 10. A click at the default zoom tweens out to
        // 0.5; any other zoom, including one caught mid-tween, tweens back to the default.
        float temp = 1f;
        if (PlayerData.Instance.GetCurrentLevel() > 10)
        {
            temp = 0.8f;
        }
        if (Tk2dCamera.ZoomFactor == temp)
        {
            // When zoomed out, enemy marks are hidden, the map-scale collider is turned on and all
            // paths are drawn.
            HOTween.To(Tk2dCamera, 0.5f, new TweenParms().Prop("ZoomFactor", 0.5f).UpdateType(UpdateType.TimeScaleIndependentUpdate));
            EnemyMarkPool.Instance.SetShow(false);
            MapScaleCollider.SetActive(true);
            Line.ShowAllPath();
            LinesGL.ShowLine(true);
        }
        else
        {

            HOTween.To(Tk2dCamera, 0.5f, new TweenParms().Prop("ZoomFactor", temp));
            EnemyMarkPool.Instance.SetShow(true);
            MapScaleCollider.SetActive(false);
            Line.Revert();
            LinesGL.ShowLine(true);

        }
    }
    /// <summary>
    /// 选择自己的车
    /// </summary>
    public void SelectSelfCar()
    {
        AudioManger.Instance.Play("SelectClick");
        // SelectFormation drives the same first-child toggle when WeaponFormationManage raises
        // SelectFormationEvent, so both paths must keep using child 0.
        if (WeaponFormationManage.Instance.SelectOnlyOneFormationType(WeaponFormationManage.FormationType.CarFormation))
        {
            SelfCar.GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            SelfCar.GetChild(0).gameObject.SetActive(false);
        }
        HaveSelectSelfCarClick = true;
    }
    /// <summary>
    /// 选择自己的Tank
    /// </summary>
    public void SelectSelfTank()
    {
        AudioManger.Instance.Play("SelectClick");
        if (WeaponFormationManage.Instance.SelectOnlyOneFormationType(WeaponFormationManage.FormationType.TankFormation))
        {
            SelfTank.GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            SelfTank.GetChild(0).gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 选择自己的飞机
    /// </summary>
    public void SelectSelfPlane()
    {
        AudioManger.Instance.Play("SelectClick");
        if (WeaponFormationManage.Instance.SelectOnlyOneFormationType(WeaponFormationManage.FormationType.PlaneFormation))
        {
            SelfPlane.GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            SelfPlane.GetChild(0).gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 选择兵种事件
    /// </summary>
    /// <param name="type">相应兵种的类型</param>
    /// <param name="isAllChoose">是否已经全选</param>
    void SelectFormation(WeaponFormationManage.FormationType type, bool isAllChoose)
    {
        // Each icon's first child follows isAllChoose. There is no mine-car icon in this class, so
        // that type and any unknown type change nothing.
        switch (type)
        {
            case WeaponFormationManage.FormationType.CarFormation:
                if (isAllChoose)
        {
            SelfCar.GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            SelfCar.GetChild(0).gameObject.SetActive(false);
        }
                break;
            case WeaponFormationManage.FormationType.TankFormation:
                if (isAllChoose)
                {
                    SelfTank.GetChild(0).gameObject.SetActive(true);
                }
                else
                {
                    SelfTank.GetChild(0).gameObject.SetActive(false);
                }
                break;
            case WeaponFormationManage.FormationType.PlaneFormation:
                if (isAllChoose)
                {
                    SelfPlane.GetChild(0).gameObject.SetActive(true);
                }
                else
                {
                    SelfPlane.GetChild(0).gameObject.SetActive(false);
                }
                break;
            case WeaponFormationManage.FormationType.MineCarFormation:
                break;
            default:
                break;
  
        }
        
    }
    void CheckFormation(bool hasCar, bool hasTank, bool hasPlane)
    {
        // Only the icons of formation types reported as present by CheckFormationEvent are shown.
        this.SelfCar.gameObject.SetActive(hasCar);
        this.SelfTank.gameObject.SetActive(hasTank);
        this.SelfPlane.gameObject.SetActive(hasPlane);
    }
}
