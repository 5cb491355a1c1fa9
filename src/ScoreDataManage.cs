/*
 * Shows the end-of-level result panel. Show sets GameControl.TimeScale to 0, pauses EnemyControl,
 * activates either the win or the lose panel with the matching result sprite, and passes this
 * component to that panel's InitData. ShowBottomBtn tweens the bottom buttons to one of two
 * heights; when that tween completes, Time.timeScale is set to 1 and SpeedUpBox is disabled. The
 * click handlers stop audio, play the click sound and reset the time scale before changing level
 * or scene. While this object is enabled, the Android back-key flag is cleared.
 */
using UnityEngine;
using Holoville.HOTween;


public class ScoreDataManage : MonoBehaviour {
    public WinDataManage winData;
    public LoseDataManage loseData;

    public tk2dSprite ResultSprite;
    public Transform BottomBtn;
    public BoxCollider SpeedUpBox;

    private float ShowTime = 0.4f;
    private Vector3 BottomBtnPos;

    public void Show(bool isWin) {
        
        // Game time and enemies are paused before either panel is set up, and each panel gets this
        // component through InitData so it can call back into it.
        GameControl.TimeScale = 0;
        FindObjectOfType<EnemyControl>().IsPause = true;
        if (isWin) {
            winData.gameObject.SetActive(true);
            loseData.gameObject.SetActive(false);

            ResultSprite.SetSprite("game_win");
            winData.InitData(this);
            
        } else {
            winData.gameObject.SetActive(false);
            loseData.gameObject.SetActive(true);

            ResultSprite.SetSprite("game_fail");
            loseData.InitData(this);

        }
    }

    /// <summary>
    /// True moves the buttons to y -275 and false to y -115, using an elastic ease over ShowTime
    /// (0.4 s).
    /// </summary>
    public void ShowBottomBtn(bool flag) {
        if (flag) {
            BottomBtnPos = new Vector3(0, -275, 0);
        }
        else {
            BottomBtnPos = new Vector3(0, -115, 0);
        }
        HOTween.To(BottomBtn, ShowTime, new TweenParms()
            .Prop("localPosition", BottomBtnPos)
            .Ease(EaseType.EaseInOutElastic)
            .OnComplete(ShowBottomBtnCallBack));
    }

    /// <summary>
    /// Runs whichever way the buttons moved: Time.timeScale goes back to 1 and the speed-up
    /// collider is disabled so it can no longer be tapped.
    /// </summary>
    void ShowBottomBtnCallBack() {
        Time.timeScale = 1;
        SpeedUpBox.enabled = false;
    }

    /// <summary>
    /// Each click handler keeps the same order: stop all audio, play the click, reset the time
    /// scale to 1, and only then leave.
    /// </summary>
    void NextLevelOnClick() {
        AudioManger.Instance.StopAll();
        AudioManger.Instance.Play("ButtonClick");
        GameControl.Instance.SetTimeScale(1);
        GameControl.Instance.NextLevelGame();
    }

    void ReplayGameOnClick() {
        AudioManger.Instance.StopAll();
        AudioManger.Instance.Play("ButtonClick");
        GameControl.Instance.SetTimeScale(1);
        GameControl.Instance.ReplayGame();
    }

    void MainMenuOnClick() {
        AudioManger.Instance.StopAll();
        AudioManger.Instance.Play("ButtonClick");
        GameControl.Instance.SetTimeScale(1);
        GameControl.Instance.GoToUIScene();
    }

    void UpgradeWeaponOnClick() {
        AudioManger.Instance.StopAll();
        AudioManger.Instance.Play("ButtonClick");
        GameControl.Instance.SetTimeScale(1);
        // The chosen UI box is recorded in PlayerData before switching to the UI scene.
        PlayerData.Instance.UIBoxType = UIControl.BoxType.UpgradeBox;
        GameControl.Instance.GoToUIScene();
    }

    void UpgradeSkillOnClick() {
        AudioManger.Instance.StopAll();
        AudioManger.Instance.Play("ButtonClick");
        GameControl.Instance.SetTimeScale(1);
        PlayerData.Instance.UIBoxType = UIControl.BoxType.SkillBox;
        GameControl.Instance.GoToUIScene();
    }

    /// <summary>
    /// Time.timeScale is only ever raised here; if it is already 2 or more, nothing changes and the
    /// collider stays enabled.
    /// </summary>
    public void SpeedUp() {
        if (Time.timeScale < 2) {
            Time.timeScale = 2;
            SpeedUpBox.enabled = false;

        }
    }

    /// <summary>
    /// The back-key flag stays off for as long as the panel is visible and is restored in
    /// OnDisable.
    /// </summary>
    void OnEnable() {
        PublicSceneObject.IsReceiveAndroidBackKeyEvent = false;

    }

    void OnDisable() {
        PublicSceneObject.IsReceiveAndroidBackKeyEvent = true;

    }
}
