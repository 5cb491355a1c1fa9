/*
 * Runs the gold draw panel. It shows either the stored free-draw count or the 1000 gold price, and
 * on click spends a free draw or the gold, then starts the gift effect and adds one to the
 * gold-lottery achievement. InitData must run first, because every other method reads
 * UIControlScript and its Clock. SetClockData sets FreeFlag, ChangeDescription lets the clock turn
 * it back on, and the click handler reads it to choose how to pay.
 */
using UnityEngine;

public class GoldenLotteryDataManage : MonoBehaviour {
    public GameObject Description;
    public GameObject GoldenNumber;
    private UIControl UIControlScript;
    private bool FreeFlag;
    private int FreeGLotteryCount;
    private int GoldenCount = 1000;
    private string FreeNumberDes = "免费次数：";
    private string UseOutDes = "今日免费次数已用完";
    private string FreeNextTime = "后免费";
    private string FreeCount = "免费";
    public void InitData(UIControl uiControl)
    {   
        UIControlScript = uiControl;
        SetClockData(UIControlScript.CurTime);
        
    }

    private void SetClockData(System.DateTime now)
    {
        // Only the five-or-more branch sets FreeFlag again; every other path leaves it false.
        FreeFlag = false;
        FreeGLotteryCount = PlayerData.Instance.GetFreeGLotteryCount();
        if (FreeGLotteryCount == 0)
        {
            SetDescription(UseOutDes);
            SetGoldenNumber(GoldenCount.ToString());
            return;
        }
        if (FreeGLotteryCount >= 5)
        {
            SetDescription(FreeNumberDes + "5/5");
            SetGoldenNumber(FreeCount);
            FreeFlag = true;
            return;
        }
        // With 1 to 4 free draws, the price shows only when the clock reports the lottery
        // unavailable at this time; otherwise the labels keep their previous text.
        if (!UIControlScript.Clock.GetLotteryState(now))
        {
            SetGoldenNumber(GoldenCount.ToString());
        }       
    }
    
    public bool IsGoldenLotteryFree()
    {
	    return FreeFlag;
    }

    public void ChangeDescription()
    {           
        // Reuses the count cached by the last SetClockData rather than reading PlayerData again.
        SetDescription(FreeNumberDes + FreeGLotteryCount + "/5");
        SetGoldenNumber(FreeCount);
        FreeFlag = true;
        UIControlScript.Clock.CheckLotteryState();

    }

    private void SetDescription(string des)
    {
        Description.GetComponent<TextMesh>().text = des;
        Description.GetComponent<TextLayer>().ApplyWordEffect();
    }

    private void SetGoldenNumber(string number)
    {
        GoldenNumber.GetComponent<TextMesh>().text = number;
        GoldenNumber.GetComponent<TextLayer>().ApplyWordEffect();
    }

    public void GoldenLotteryOnClick()
    {
        AudioManger.Instance.ButtonClick();
        if (FreeFlag)
        {
            PlayerData.Instance.SetFreeGLotteryCount(--FreeGLotteryCount);
            // The next free time is CurTime plus the clock timer in seconds. It is saved and then
            // passed to SetClockData, so a count of 5 drops to 4 and the labels follow the clock's
            // state at that time.
            System.DateTime nextTime = UIControlScript.CurTime.AddSeconds(UIControlScript.Clock.GetTimer());
            PlayerData.Instance.SetFreeGLotteryTime(nextTime.ToString());
            SetClockData(nextTime);
            UIControlScript.Clock.CheckLotteryState();

        }else
        {
            // Too little gold reports cost kind 0 and returns before the gift effect and
            // achievement.
            if (PlayerData.Instance.GetGolden() < GoldenCount)
            {
                PlayerData.Instance.NoEnoughCostNum(0);
                return;
            }
            else
            {
                PlayerData.Instance.ReduceGolden(GoldenCount);
            }
        }

        UIControlScript.GiftEffectBox.GetComponent<GiftEffectDataManage>().ShowGiftEffect(GiftDataManage.LotteryType.GoldenLottery);
        NewAchievementCheckManage.Instance.Check(NewAchievementType.GoldenLotteryCount, 1);
    }
}
