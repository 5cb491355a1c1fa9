/*
 * Runs the ten-draw jewel lottery at a discounted price and shows both the discounted and the
 * original price. It has no free-draw path.
 */
using UnityEngine;

public class TenJewelLotteryDataManage : MonoBehaviour {
    public GameObject OrigJewelNumber;
    public GameObject JewelNumber;
    private UIControl UIControlScript;
    private int JewelCount;
    private int OrigJewelCount = 1000;
    private float percent = 0.8f;
    public void InitData(UIControl uiControl)
    {        
        UIControlScript = uiControl;
        // 1000 * 0.8 rounds to 800, the price charged on click. JewelCount is set only here, so
        // InitData must run before any click.
        JewelCount = Mathf.RoundToInt(OrigJewelCount * percent);
        SetJewelNumber(JewelCount);
        SetOrigJewelNumber(OrigJewelCount);        
    }

    private void SetOrigJewelNumber(int number)
    {
        OrigJewelNumber.GetComponent<TextMesh>().text = number.ToString();
        OrigJewelNumber.GetComponent<TextLayer>().ApplyWordEffect();
    }

    private void SetJewelNumber(int number)
    {
        JewelNumber.GetComponent<TextMesh>().text = number.ToString();
        JewelNumber.GetComponent<TextLayer>().ApplyWordEffect();
    }

    public void TenJewelLotteryOnClick()
    {
        AudioManger.Instance.ButtonClick();
        
        // Too few jewels reports cost kind 1, the same as the single jewel draw, and returns. A
        // paid draw adds 10 to the jewel-lottery achievement count.
        if (PlayerData.Instance.GetJewel() < JewelCount)
        {
            PlayerData.Instance.NoEnoughCostNum(1);
            return;
        }
        else
        {
            PlayerData.Instance.ReduceJewel(JewelCount);
            UIControlScript.GiftEffectBox.GetComponent<GiftEffectDataManage>().ShowGiftEffect(GiftDataManage.LotteryType.TenJewelLottery);
            NewAchievementCheckManage.Instance.Check(NewAchievementType.JewelLotteryCount, 10);
        }
    }
}
