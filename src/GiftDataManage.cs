/*
 * Shows the result screen after a lottery draw and records the rewards. InitGiftData stores the UI
 * controller once. Each InitData call sets the lottery type, draws one or ten gifts into the
 * GiftItem children, adds them to the player's data and updates the daily-count tip, then plays
 * the reveal 0.1 s later. The "again" handler charges gold or jewels for the same type and hands
 * off to GiftEffectDataManage, whose delayed callback calls InitData here again, so each paid draw
 * passes through the effect box before its gifts are rolled.
 */
using UnityEngine;
using Holoville.HOTween;


public class GiftDataManage : MonoBehaviour
{
    /// <summary>
    /// Chooses the cost, the again-text sprite, how many gifts are drawn and the reveal animation;
    /// only TenJewelLottery uses TenGift.
    /// </summary>
    public enum LotteryType { GoldenLottery, JewelLottery, TenJewelLottery }

    public GameObject OneGift;
    public GameObject TenGift;

    public tk2dSprite AgainText;

    public GameObject LotteryCount;

    /// <summary>
    /// SetLotteryCount replaces "Count" with the day's purchase count; the "10*N" part stays
    /// literal text.
    /// </summary>
    private string TipStr = "每日第<color=#FFFF00>10*N</color>次抽奖必出3星以上武器。（累计次数<color=#FFFF00>Count</color>）";

    private UIControl UIControlScript;

    /// <summary>
    /// Kept so the delayed ShowGiftEffect and the again handler know which draw to show or repeat.
    /// </summary>
    private LotteryType type;

    private float ShowTime = 0.2f;

    /// <summary>
    /// The ten-gift panel rises from 1000 units below its resting place.
    /// </summary>
    private Vector3 DownHidePos = new Vector3(0, -1000f, 0);



    public void InitGiftData(UIControl uiControl)
    {
        UIControlScript = uiControl;
    }

    public void InitData(LotteryType type)
    {
        this.type = type;
        SetData();
        // The effect starts 0.1 s after the data is filled in; Invoke passes no arguments, so
        // ShowGiftEffect reads type from the field.
        Invoke("ShowGiftEffect", 0.1f);
    }

    private void ShowGiftEffect()
    {
        if (type == LotteryType.TenJewelLottery)
        {
            ShowTenGiftEffect();
        }
        else
        {
            ShowOneGiftEffect();
        }
    }

    private void ShowTenGiftEffect()
    {
        OneGift.SetActive(false);
        TenGift.SetActive(true);
        // HOTween.From moves the panel from DownHidePos back to its current local position over
        // one second with an elastic overshoot.
        HOTween.From(TenGift.transform, 1f, new TweenParms()
            .Prop("localPosition", DownHidePos)
            .Ease(EaseType.EaseOutElastic));

    }

    private void ShowOneGiftEffect()
    {
        OneGift.SetActive(true);
        TenGift.SetActive(false);
        OneGift.transform.FindChild("GiftItem0").GetComponent<GiftItemData>().ShowParticleEffect();
    }

    private void SetData()
    {
        // Both panels stay hidden while data is filled; ShowGiftEffect then activates the matching
        // one.
        OneGift.SetActive(false);
        TenGift.SetActive(false);
        if (type == LotteryType.GoldenLottery)
        {
            AgainText.SetSprite("OneLotteryAgainText");
            SetGLGiftData();
            SetLotteryCount(PlayerData.Instance.GetTodayBuyGLotteryCount());
        }
        else if (type == LotteryType.JewelLottery)
        {
            AgainText.SetSprite("OneLotteryAgainText");
            SetJLGiftData();
            SetLotteryCount(PlayerData.Instance.GetTodayBuyJLotteryCount());
        }
        else
        {
            AgainText.SetSprite("TenLotteryAgainText");
            SetTenJLGiftData();
            SetLotteryCount(PlayerData.Instance.GetTodayBuyJLotteryCount());
        }
    }

    private void SetLotteryCount(int count)
    {
        LotteryCount.GetComponent<TextMesh>().text = TipStr.Replace("Count", count.ToString());
        LotteryCount.GetComponent<TextLayer>().ApplyWordEffect();
    }

    private void SetGLGiftData()
    {
        GiftItemData data = OneGift.transform.FindChild("GiftItem0").GetComponent<GiftItemData>();
        // A pool index is mapped to an item id; debris ids go to the wreckage store with count 1,
        // other ids become a package item.
        int giftPoolIndex = GiftPoolManage.Instance.GetGLGift();
        int giftId = LotteryData.Instance.GetGiftId(giftPoolIndex);
        if (IDTool.IsDebris(giftId))
        {
            data.SetGiftName(WreckageData.Instance.GetWreckageName(giftId));
            data.SetGiftSprite(WreckageData.Instance.GetWreckageSprite(giftId));
            // Debris stars come from the step of its base item, not from the debris id.
            data.SetStar(IDTool.GetStep(WreckageData.Instance.GetBaseId(giftId)));
            PlayerData.Instance.AddWreckageObj(giftId, 1);
        }
        else
        {
            data.SetGiftName(BaseData.Instance.GetBaseName(giftId));
            data.SetGiftSprite(BaseData.Instance.GetPackageSprite(giftId));
            data.SetStar(IDTool.GetStep(giftId));
            PlayerData.Instance.AddPackageObj(giftId);

            // The package list is refreshed only when a whole item is added.
            UIControlScript.PackageBox.GetComponent<PackageDataManage>().ReFreshPackage();
        }
        // Each single draw adds one to the lifetime total that SetJLGiftData checks.
        PlayerData.Instance.AddLotteryTotalCount(1);
    }

    private void SetJLGiftData()
    {
        GiftItemData data = OneGift.transform.FindChild("GiftItem0").GetComponent<GiftItemData>();
        int giftPoolIndex = GiftPoolManage.Instance.GetJLGift();
        int giftId = LotteryData.Instance.GetGiftId(giftPoolIndex);
        // While no draw has been counted yet, the fixed id 104106 replaces whatever the pool
        // returned; the pool draw above still runs.
        if (PlayerData.Instance.GetLotteryTotalCount() == 0)
        {
            giftId=104106;
        }
        if (IDTool.IsDebris(giftId))
        {
            data.SetGiftName(WreckageData.Instance.GetWreckageName(giftId));
            data.SetGiftSprite(WreckageData.Instance.GetWreckageSprite(giftId));
            data.SetStar(IDTool.GetStep(WreckageData.Instance.GetBaseId(giftId)));
            PlayerData.Instance.AddWreckageObj(giftId, 1);
        }
        else
        {
            data.SetGiftName(BaseData.Instance.GetBaseName(giftId));
            data.SetGiftSprite(BaseData.Instance.GetPackageSprite(giftId));
            data.SetStar(IDTool.GetStep(giftId));
            PlayerData.Instance.AddPackageObj(giftId);

            UIControlScript.PackageBox.GetComponent<PackageDataManage>().ReFreshPackage();
        }
        PlayerData.Instance.AddLotteryTotalCount(1);
    }

    private void SetTenJLGiftData()
    {
        // Fills GiftItem0 to GiftItem9 with ten separate jewel-pool draws, with no first-draw
        // override.
        for (int i = 0; i < 10; i++)
        {
            GiftItemData data = TenGift.transform.FindChild("GiftItem" + i).GetComponent<GiftItemData>();
            int giftPoolIndex = GiftPoolManage.Instance.GetJLGift();
            int giftId = LotteryData.Instance.GetGiftId(giftPoolIndex);
            if (IDTool.IsDebris(giftId))
            {
                data.SetGiftName(WreckageData.Instance.GetWreckageName(giftId));
                data.SetGiftSprite(WreckageData.Instance.GetWreckageSprite(giftId));
                data.SetStar(IDTool.GetStep(WreckageData.Instance.GetBaseId(giftId)));
                PlayerData.Instance.AddWreckageObj(giftId, 1);
            }
            else
            {
                data.SetGiftName(BaseData.Instance.GetBaseName(giftId));
                data.SetGiftSprite(BaseData.Instance.GetPackageSprite(giftId));
                data.SetStar(IDTool.GetStep(giftId));
                PlayerData.Instance.AddPackageObj(giftId);
            }
        }
        // The total grows by ten after the loop, and the package list is refreshed once for all
        // ten.
        PlayerData.Instance.AddLotteryTotalCount(10);

        UIControlScript.PackageBox.GetComponent<PackageDataManage>().ReFreshPackage();
        
    }

    private void AgainOnClick()
    {
        AudioManger.Instance.Play("ButtonClick");
        switch (type)
        {
            case LotteryType.GoldenLottery:
                // costnum is declared here and reused by later cases, as a switch shares one
                // scope. Costs are 1000 gold, 100 jewels, or 800 jewels for ten.
                int costnum = 1000;
                if (PlayerData.Instance.GetGolden() < costnum)
                {
                    // Too little currency returns before charging or starting an effect;
                    // NoEnoughCostNum gets 0 for gold and 1 for jewels.
                    PlayerData.Instance.NoEnoughCostNum(0);
                    return;
                }
                PlayerData.Instance.ReduceGolden(costnum);
                NewAchievementCheckManage.Instance.Check(NewAchievementType.GoldenLotteryCount, 1);
                break;
            case LotteryType.JewelLottery:
                costnum = 100;
                if (PlayerData.Instance.GetJewel() < costnum)
                {
                    PlayerData.Instance.NoEnoughCostNum(1);
                    return;
                }
                PlayerData.Instance.ReduceJewel(costnum);
                NewAchievementCheckManage.Instance.Check(NewAchievementType.JewelLotteryCount, 1);
                break;
            case LotteryType.TenJewelLottery:
                costnum = 800;
                if (PlayerData.Instance.GetJewel() < costnum)
                {
                    PlayerData.Instance.NoEnoughCostNum(1);
                    return;
                }
                PlayerData.Instance.ReduceJewel(costnum);
                NewAchievementCheckManage.Instance.Check(NewAchievementType.JewelLotteryCount, 10);
                break;

        }


        // Through its ChangeBox callback, the effect calls InitData here with the same type, which
        // rolls the new gifts.
        UIControlScript.GiftEffectBox.GetComponent<GiftEffectDataManage>().ShowGiftEffect(type);
    }

    private void BackOnClick()
    {
        AudioManger.Instance.Play("ButtonClick");
        UIControlScript.ShowBox(UIControl.BoxType.LotteryBox);
    }

}
