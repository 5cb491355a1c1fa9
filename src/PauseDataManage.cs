/*
 * Runs the pause box. Enabling it pauses the game and binds the Android back key to closing the
 * box; disabling it unbinds the key and unpauses. Start greys out and disables the main-menu
 * button at game level 2 or lower.
 */
using UnityEngine;

public class PauseDataManage : MonoBehaviour {
    private GameUIControl GameUIControlScript;
    public GameObject MainMenu;
    void Start()
    {
        GameUIControlScript = FindObjectOfType<GameUIControl>();
        if (PlayerData.Instance.GetGameLevel() <= 2)
        {
            MainMenu.collider.enabled = false;
            MainMenu.GetComponent<tk2dSprite>().color = new Color(0.5f, 0.5f, 0.5f, 1f);
            MainMenu.transform.GetChild(0).GetComponent<tk2dSprite>().color = new Color(0.5f, 0.5f, 0.5f, 1f);

        }
    }
    void PauseCloseOnClick()
    {
        AudioManger.Instance.Play("ButtonClick");
        // Resumes the audio that GameUIDataManage.PauseOnClick paused, whereas the replay and
        // main-menu paths stop all audio instead.
        AudioManger.Instance.UnPauseAll();

        GameUIControlScript.HidePauseBox();
    }
    /// <summary>
    /// 再玩游戏
    /// </summary>
    void ReplayGameOnClick()
    {
        AudioManger.Instance.StopAll();
        AudioManger.Instance.Play("ButtonClick");

        // The speed is reset to 1 before the game restarts or the scene changes, whatever the
        // speed-up toggle had set.
        GameControl.Instance.SetTimeScale(1f);

        GameControl.Instance.ReplayGame();
    }
    /// <summary>
    /// 主菜单
    /// </summary>
    void MainMenuOnClick()
    {
        AudioManger.Instance.StopAll();
        AudioManger.Instance.Play("ButtonClick");

        GameControl.Instance.SetTimeScale(1f);

        GameControl.Instance.GoToUIScene();
    }

    void OnEnable()
    {
        PublicSceneObject.AndroidBackKeyEvent += PauseCloseOnClick;
        GameControl.Instance.SetGamePause(true);
    }

    void OnDisable()
    {
        PublicSceneObject.AndroidBackKeyEvent -= PauseCloseOnClick;
        if (GameControl.Instance != null)
        {
            GameControl.Instance.SetGamePause(false);
        }

    }
}
