/*
 * Holds the three lottery panels behind an animated waiting message. InitLotteryData hides the
 * panels and starts the animation. InitData must come later, because it passes on the stored
 * UIControl; it then initializes and reveals the panels and stops the animation.
 */
using UnityEngine;

public class LotteryDataManage : MonoBehaviour {

    private UIControl UIControlScript;
    public GoldenLotteryDataManage GoldenLottery;
    public JewelLotteryDataManage JewelLottery;
    public TenJewelLotteryDataManage TenJewelLottery;
    public UIBottomPartEffect BottomPart;
    public GameObject WaitingText;
    private int index;
    private string content = "正在努力加载中";
    
    public void InitLotteryData(UIControl uiControl)
    {
        UIControlScript = uiControl;
        GoldenLottery.gameObject.SetActive(false);
        JewelLottery.gameObject.SetActive(false);
        TenJewelLottery.gameObject.SetActive(false);
        WaitingText.SetActive(true);
        // StartTextEffect runs by name after one second and then every second until InitData
        // cancels it.
        InvokeRepeating("StartTextEffect", 1, 1);
        
    }

    public void InitData()
    {
        GoldenLottery.InitData(UIControlScript);
        JewelLottery.InitData(UIControlScript);
        TenJewelLottery.InitData(UIControlScript);
        GoldenLottery.gameObject.SetActive(true);
        JewelLottery.gameObject.SetActive(true);
        TenJewelLottery.gameObject.SetActive(true);
        WaitingText.SetActive(false);
        CancelInvoke("StartTextEffect");
    }
    private void StartTextEffect()
    {
        string add = string.Empty;
        // Index runs from 0 to 5, giving 1 to 6 dots. At index 5 six dots are drawn, and the
        // modulo resets the index to 0.
        for (int i = 0; i <= index; i++)
        {
            add += ".";
        }
        index++;
        index = index % 6;
        WaitingText.GetComponent<TextMesh>().text = content + add;
        WaitingText.GetComponent<TextLayer>().ApplyWordEffect();
    }

    void OnEnable()
    {
        BottomPart.Show();
    }

    private void BackOnClick()
    {
        AudioManger.Instance.ButtonClick();
        UIControlScript.ShowBox(UIControl.BoxType.LevelSelectBox);
    }
}
