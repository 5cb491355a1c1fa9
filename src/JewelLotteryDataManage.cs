/*
 * Runs the single jewel draw. The first draws come from a stored free-draw count and later ones
 * cost 100 jewels. Every draw, free or paid, starts the gift effect and adds one to the
 * jewel-lottery achievement.
 */
using UnityEngine;

public class JewelLotteryDataManage : MonoBehaviour {
    public GameObject Description;
    public GameObject JewelNumber;
    private UIControl UIControlScript;
    private string Des = "每日首抽免费";
    private string FreeCount = "免费";
    private int JewelCount = 100;

    public void InitData(UIControl uiControl)
    {        
        UIControlScript = uiControl;        
        SetDescription(Des);       
        
    }

    /// <summary>
    /// Refreshes the price label each time the panel is enabled, because the stored free count can
    /// change while the panel is hidden.
    /// </summary>
    void OnEnable()
    {
        if (PlayerData.Instance.GetFreeJLotteryCount() > 0)
        {
            SetJewelNumber(FreeCount);
        }
        else
        {
            SetJewelNumber(JewelCount.ToString());
        }
    }

    private void SetDescription(string des)
    {
        Description.GetComponent<TextMesh>().text = des;
        Description.GetComponent<TextLayer>().ApplyWordEffect();
    }

    private void SetJewelNumber(string number)
    {
        JewelNumber.GetComponent<TextMesh>().text = number;
        JewelNumber.GetComponent<TextLayer>().ApplyWordEffect();
    }

    public void JewelLotteryOnClick()
    {
        AudioManger.Instance.ButtonClick();
        if (PlayerData.Instance.GetFreeJLotteryCount() > 0)
        {
            // Spends one free draw, switches the label to the 100 price, and asks the clock to
            // recheck the lottery state.
            PlayerData.Instance.ReduceFreeJLotteryCount(1);
            SetJewelNumber(JewelCount.ToString());
            UIControlScript.Clock.CheckLotteryState();
        }else
        {
            // Too few jewels reports cost kind 1 and returns before the gift effect and
            // achievement.
            if (PlayerData.Instance.GetJewel() < JewelCount)
            {
                PlayerData.Instance.NoEnoughCostNum(1);
                return;
            }
            else
            {
                PlayerData.Instance.ReduceJewel(JewelCount);
            }
        }

        UIControlScript.GiftEffectBox.GetComponent<GiftEffectDataManage>().ShowGiftEffect(GiftDataManage.LotteryType.JewelLottery);
        NewAchievementCheckManage.Instance.Check(NewAchievementType.JewelLotteryCount, 1);
    }
   
}
