/*
 * Shows the network status overlay: either a connecting spinner, or a reconnect prompt with a
 * background. While either is visible, it blocks input by narrowing the tk2d camera raycast masks.
 * BmobUnityNet drives it through ShowConnecting, ShowReConnect and Hide. SetLayer saves the
 * original masks before overriding them and ResumeLayer restores them, so the two work as a pair.
 * The spinner appears only after a delay, and both it and the prompt are skipped during unfinished
 * fights, tutorials or while the loading door is closed.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System.Collections.Generic;

/// <summary>
/// 这个类用来做连接菊花提示
/// </summary>
public class NetDialogue : MonoBehaviour
{
    #region 成员变量
    public GameObject Connecting;
    public GameObject ReConnect;
    public GameObject NetDialogBg;
    private tk2dUICamera UICamera;
    private tk2dUICamera GameCamera;
    /// <summary>
    /// Zero means no masks are saved. SetLayer records masks only while both are zero, so repeated
    /// calls keep the first originals.
    /// </summary>
    private LayerMask UIMaskRecord = 0;
    private LayerMask GameMaskRecord = 0;
    #endregion
    #region 初始化
    // Use this for initialization
    void Start()
    {
        // Persists across scenes and starts with the spinner visible, blocking input until a Hide
        // call.
        DontDestroyOnLoad(gameObject);
        ShowConnectingNow();
    }

    /// <summary>
    /// 直接显示菊花
    /// </summary>
    public void ShowConnectingNow()
    {
       
        Connecting.SetActive(true);
        ReConnect.SetActive(false);
        NetDialogBg.SetActive(false);

        SetLayer();
    }
    #endregion

    #region FSM回调函数
    /// <summary>
    /// 显示菊花
    /// </summary>
    public void ShowConnecting()
    {
        StartCoroutine("IEShowConnecting");
    }
    IEnumerator IEShowConnecting()
    {
        // Because of this delay, a request that calls Hide or HideConnecting within 1.6 s never
        // shows the spinner, since those calls stop this coroutine.
        yield return new WaitForSeconds(1.6f);   //!notice 刚进游戏菊花不立刻显示 

        if (Application.loadedLevelName == "FightScene")
        {
            if (!GameControl.Instance.IsGameEnd)
              yield break;
        }

        if (LoadingDor.CurDoorState == DoorState.Closed)
        {
            yield break;
        }
        else
        {
            Tutorial curTutorial = FindObjectOfType<Tutorial>();
            if (curTutorial != null)
            {
                yield break;
            }
        }
       
        Connecting.SetActive(true);
        ReConnect.SetActive(false);
        NetDialogBg.SetActive(false);

        SetLayer();
    }

    /// <summary>
    /// 隐藏菊花界面
    /// </summary>
    public void HideConnecting()
    {
        StopCoroutine("IEShowConnecting");

        Connecting.SetActive(false);

        ResumeLayer();
    }

    /// <summary>
    /// 显示重新连接界面
    /// </summary>
    public void ShowReConnect()
    {

        // Cancels any pending delayed spinner so it cannot replace the prompt later.
        StopCoroutine("IEShowConnecting");
        if (Application.loadedLevelName == "FightScene")
        {
            GameControl cur = GameControl.Instance;
            if (!cur.IsGameEnd)
                return;
        }

        Tutorial curTutorial = FindObjectOfType<Tutorial>();
        if (curTutorial != null)
        {
            return;
        }

        if (LoadingDor.CurDoorState == DoorState.Closed)
        {
            return;
        }
           
       
        Connecting.SetActive(false);
        ReConnect.SetActive(true);
        NetDialogBg.SetActive(true);

        SetLayer();
    }

    /// <summary>
    /// 隐藏重新连接界面
    /// </summary>
    public void HideReConnect()
    {
        ResumeLayer();

        ReConnect.SetActive(false);
        NetDialogBg.SetActive(false);
    }

    /// <summary>
    /// 重新连接服务器
    /// </summary>
    public void ReConnectBtn()
    {
        // After a login only the data upload is retried. Otherwise EnterGame restarts the login
        // and its timeout check.
        AudioManger.Instance.ButtonClick();   //!Notice 按钮音效
        Connecting.SetActive(true);
        ReConnect.SetActive(false);
        NetDialogBg.SetActive(false);

        //如果还没有登陆，点击重新登陆。否则点击重现上传数据
        if (BmobUnityNet.Instance.IsLogin)
        {
             PlayerData.Instance.SaveNetData();  //重新上传数据
        }
        else
        {
            BmobUnityNet.Instance.EnterGame();
        }
    }

    /// <summary>
    /// 隐藏所有
    /// </summary>
    public void Hide()
    {
        StopCoroutine("IEShowConnecting");
        ResumeLayer();
        Connecting.SetActive(false);
        ReConnect.SetActive(false);
        NetDialogBg.SetActive(false);
    }
    #endregion
    #region 内部成员函数
    /// <summary>
    /// 设置菊花层级防止界面点击
    /// </summary>
    public void SetLayer()
    {
        // The fight scene has two tk2d cameras to restrict; other scenes use only the one named
        // tk2dCamera.
        string SceneName = Application.loadedLevelName;
        if (SceneName == "FightScene")
        {
            UICamera = GameObject.Find("UICamera").GetComponent<tk2dUICamera>();
            GameCamera = GameObject.Find("tk2dCamera").GetComponent<tk2dUICamera>();

            if (UIMaskRecord == 0 && GameMaskRecord == 0)
            {
                UIMaskRecord = UICamera.raycastLayerMask;
                GameMaskRecord = GameCamera.raycastLayerMask;
            }

            // Every camera gets the same fixed mask, so only objects on the layers it selects
            // receive clicks while the overlay is up.
            int layer = 32768;

            UICamera.AssignRaycastLayerMask(layer);
            GameCamera.AssignRaycastLayerMask(layer);
        }
        else
        {
            UICamera = GameObject.Find("tk2dCamera").GetComponent<tk2dUICamera>();

            if (UIMaskRecord == 0 && GameMaskRecord == 0)
            {
                UIMaskRecord = UICamera.raycastLayerMask;
                GameCamera = null;
            }

            int layer = 32768;

            UICamera.AssignRaycastLayerMask(layer);
        }

    }

    /// <summary>
    /// 恢复被关闭的层级
    /// </summary>
    public void ResumeLayer()
    {
        // Returns early when no masks were saved, leaving the current masks alone. After
        // restoring, the records are cleared so the next SetLayer captures fresh ones.
        if (UIMaskRecord == 0 && GameMaskRecord == 0)
        {
            return;
        }

        if (UICamera != null)
        {
            UICamera.AssignRaycastLayerMask(UIMaskRecord);
        }
        if (GameCamera != null)
        {
            GameCamera.AssignRaycastLayerMask(GameMaskRecord);
        }
        UIMaskRecord = 0;
        GameMaskRecord = 0;
    }
    #endregion
}
