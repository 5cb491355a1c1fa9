/*
 * Runs the revive offer. Each enable shows the jewel cost and starts a countdown from 5, one
 * number per 1.2 seconds regardless of time scale, and ends the game at 0. Confirming pays and
 * revives; when jewels are short, it opens the jewel shop with GameUIControl handlers attached.
 */
using UnityEngine;
using Holoville.HOTween;

public class RebornControl : MonoBehaviour {

    public tk2dTextMesh RebornCost;
    public tk2dTextMesh RebornCountNum;
    public Collider Sure;



    private GameUIControl GameUIControlScript;
    [HideInInspector]
    public int CountNum = 5;
    private float CountTimeEachNum = 1.2f;


    void OnEnable()
    {
        // The back key stays ignored until a paid revive sets the flag again.
        PublicSceneObject.IsReceiveAndroidBackKeyEvent = false;

        GameUIControlScript = FindObjectOfType<GameUIControl>();
        RebornCost.text = GameControl.Instance.GetRebornCost().ToString();
        StartRebornCount();
    }
    void OnDisable()
    {
        // Killing the tweens stops the OnComplete chain, so a hidden box cannot end the game
        // later.
        HOTween.Kill(this);
        HOTween.Kill(RebornCountNum.transform);
        HOTween.Kill(RebornCountNum);
    }
    /// <summary>
    /// 开始复活倒计时
    /// </summary>
    void StartRebornCount()
    {
        Sure.enabled = true;
        CountNum = 5;
        RebornCountNum.color = new Color(1, 1, 1, 1);
        RebornCountNum.transform.localPosition = new Vector3(10f, -10f, 0.3f);
        RebornCount();
    }
    void RebornCount()
    {
        if (CountNum < 1)
        {
            Sure.enabled = false;

            EndGame();
            return;
        }
        AudioManger.Instance.Play("Count");

        RebornCountNum.text = CountNum + "";
        // HOTween steps CountNum down by one over 1.2 seconds, and OnComplete calls this method
        // again. Starting from 5, this shows 5 down to 1 and ends the game after about 6 seconds.
        HOTween.To(this, CountTimeEachNum, new TweenParms().
            Prop("CountNum", CountNum - 1).
            UpdateType(UpdateType.TimeScaleIndependentUpdate).
            OnComplete(RebornCount));


        // From tweens start at the given values and move to the current ones, so each number
        // slides from y = -150 to -10 and fades in.
        HOTween.From(RebornCountNum.transform, CountTimeEachNum / 2, new TweenParms().Prop("localPosition", new Vector3(10f, -150f, 0.3f)).UpdateType(UpdateType.TimeScaleIndependentUpdate).Ease(EaseType.EaseInOutElastic));
        HOTween.From(RebornCountNum, CountTimeEachNum, new TweenParms().Prop("color", new Color(1, 1, 1, 0)).UpdateType(UpdateType.TimeScaleIndependentUpdate));
       
    }

    void EndGame()
    {
        GameControl.Instance.EndGame(false);
    }
    void CancleRebornOnClick()
    {
        AudioManger.Instance.Play("ButtonClick");

        EndGame();
    }
    void SureRebornOnClick()
    {
        if (CountNum < 1)
        {
            return;
        }
        AudioManger.Instance.Play("ButtonClick");

        GameUIControlScript.HideRebornBox();


        int rebornPrice = GameControl.Instance.GetRebornCost();
        if (rebornPrice > GameControl.Instance.GetPlayerJewel())
        {
            // The box is already hidden. A jewel change now reaches ChangeJewelForReborn, and
            // closing the shop reaches ShowRebornBox.
            GameControl.ChangePlayerJewel += GameUIControlScript.ChangeJewelForReborn;
            GameControl.JewelShopClose += GameUIControlScript.ShowRebornBox;
            GameUIControlScript.ShowJewelShop();
        }
        else
        {
            // Detaching here covers a revive confirmed after an earlier shop visit, and setting
            // the flag restores the back key that OnEnable cleared.
            GameControl.ChangePlayerJewel -= GameUIControlScript.ChangeJewelForReborn;
            PlayerData.Instance.ReduceJewel(rebornPrice);
            GameControl.Instance.Reborn();
            PublicSceneObject.IsReceiveAndroidBackKeyEvent = true;
            ExplosionPool.Instances.PlaceExplosionNotRecycle(Vector3.zero, "AllKillExplosion");
            CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Player_Reborn, "Cost", rebornPrice.ToString(), "Level", GameControl.Instance.GetCurLevel() + "", "Wave", GameControl.Instance.GetCurWave() + "");

        }

    }
}
