/*
 * Plays the transition between buying a lottery draw and seeing its gifts. ShowGiftEffect
 * activates the box, picks an icon by lottery type and flies it in, then schedules the rest with
 * Invoke on a fixed timeline: particles at 1 s, icon hidden at 3 s, gift box filled and shown at
 * 4.5 s, this box hidden at 5 s. The type is kept in a field because those delayed callbacks take
 * no arguments; a new call before the timeline ends changes it for any callbacks still pending.
 */
using UnityEngine;
using Holoville.HOTween.Plugins;
using Holoville.HOTween;
public class GiftEffectDataManage : MonoBehaviour
{
    public tk2dSprite SpriteName;

    public ParticleSystem GLotteryPS;
    public ParticleSystem JLotteryPS;
    public ParticleSystem TenJLotteryPS;


    private UIControl UIControlScript;

    private GiftDataManage.LotteryType type;

    public void InitData(UIControl uiControl)
    {
        UIControlScript = uiControl;
    }

    //购买类型图标
    public void ShowGiftEffect(GiftDataManage.LotteryType type)
    {
        gameObject.SetActive(true);
        SpriteName.gameObject.SetActive(true);

        this.type = type;
        switch (type)
        {

            case GiftDataManage.LotteryType.GoldenLottery:
                SpriteName.SetSprite("GoldenLotteryIcon");
                break;
            case GiftDataManage.LotteryType.JewelLottery:
                SpriteName.SetSprite("JewelLotteryIcon");
                break;
            case GiftDataManage.LotteryType.TenJewelLottery:
                SpriteName.SetSprite("TenJewelLotteryIcon");
                break;

        }

        Vector3[] pathArray = new Vector3[4];
        // The icon starts at x -500 and passes three waypoints on a curved path to rest at the
        // origin in one second, slowing sharply near the end.
        SpriteName.transform.localPosition = new Vector3(-500, 0, 0);
        pathArray[0] = new Vector3(-350f, 150, 0);
        pathArray[1] = new Vector3(-200, 0, 0);
        pathArray[2] = new Vector3(-100, 100, 0);
        pathArray[3] = new Vector3(0, 0, 0);
        HOTween.To(SpriteName.transform, 1f, new TweenParms().Prop("localPosition", new PlugVector3Path(pathArray, PathType.Curved)).Ease(EaseType.EaseOutExpo));

        Invoke("PlayParticleSystem", 1f);
        Invoke("DisableIcon", 3f);
        Invoke("ChangeBox", 4.5f);
        Invoke("CallBack", 5f);
    }


    private void PlayParticleSystem()
    {
        switch (type)
        {

            case GiftDataManage.LotteryType.GoldenLottery:
                GLotteryPS.Play();
                break;
            case GiftDataManage.LotteryType.JewelLottery:
                JLotteryPS.Play();
                break;
            case GiftDataManage.LotteryType.TenJewelLottery:
                TenJLotteryPS.Play();
                break;

        }
    }

    private void DisableIcon()
    {
        SpriteName.gameObject.SetActive(false);
    }

    private void ChangeBox()
    {
        // GiftDataManage.InitData both rolls and records the gifts, so the draw takes effect at
        // this point in the timeline.
        UIControlScript.GiftBox.GetComponent<GiftDataManage>().InitData(type);
        UIControlScript.ShowBox(UIControl.BoxType.GiftBox);
    }

    private void CallBack()
    {
        gameObject.SetActive(false);
    }


}
