/*
 * Runs the free golden-lottery countdown and the lottery badge on the bottom bar. InitData must
 * run first, since it caches the golden-lottery manager and badge the other methods use.
 * GetLotteryState compares the stored free-draw time with a given moment and either reports the
 * draw free or starts RunningClock, which rewrites the description each second and hands back to
 * the golden manager at zero. A separate CaculateTime coroutine counts whole seconds into timer,
 * which StopClock clears along with waitTime.
 */
using UnityEngine;
using System.Collections;
using System;

public class ClockManage : MonoBehaviour
{
    private GoldenLotteryDataManage GLDataManage;

    private UIControl UIControlScript;


    /// <summary>
    /// Seconds left in the current countdown; RunningClock decrements it and SetDescription formats
    /// it.
    /// </summary>
    private int waitTime = 0;
    private int timer = 0;
    /// <summary>
    /// Minutes between free golden draws, used for the free test and, times 60, for the remaining
    /// seconds.
    /// </summary>
    private int DeltaTime = 10;

    private Transform LotteryNotePoint;

    public void InitData(UIControl uiControl)
    {
        UIControlScript = uiControl;
        GLDataManage = uiControl.LotteryBox.GetComponent<LotteryDataManage>().GoldenLottery;

        LotteryNotePoint = UIControlScript.ButtomBox.transform.FindChild("Lottery").FindChild("LotteryNotePoint");
        LotteryNotePoint.gameObject.SetActive(false);

    }

    public void StopClock()
    {
        // Only acts once timer has counted at least one second; before that the call returns
        // without stopping anything.
        if (timer == 0)
        {
            return;
        }
        else
        {
            waitTime = 0;
            timer = 0;
            // StopCoroutine by name stops only coroutines started by the same name, as both are
            // here.
            StopCoroutine("RunningClock");
            StopCoroutine("CaculateTime");
        }

    }

    public bool GetLotteryState(System.DateTime now)
    {
        string time = PlayerData.Instance.GetFreeGLotteryTime();
        if (time == null || time == string.Empty)
        {
            return true;
        }
        System.DateTime dt = System.DateTime.Parse(time);
        TimeSpan ts = now - dt;
        // Any whole day or hour, or at least DeltaTime minutes, ends the wait.
        if (ts.Days > 0 || ts.Hours > 0 || ts.Minutes >= DeltaTime)
        {
           
            GLDataManage.ChangeDescription();
            return true;
        }
        else
        {
            // Example: with DeltaTime 10 and 3 min 20 s elapsed, waitTime = 600 - 200 = 400
            // seconds.
            waitTime = DeltaTime * 60 - (ts.Minutes * 60 + ts.Seconds);
            // Stopping before starting keeps a single countdown running when this is called
            // repeatedly.
            StopCoroutine("RunningClock");
            StartCoroutine("RunningClock");
            return false;
        }
    }

    IEnumerator RunningClock()
    {
        while (waitTime > 0)
        {
            // The decrement comes before the display, so a wait of 400 first shows as 06:39.
            waitTime--;
            SetDescription();
            yield return new WaitForSeconds(1);
        }
        GLDataManage.ChangeDescription();

    }

    public int GetTimer()
    {
        return timer;
    }

    public void StartCaculateTime()
    {
        StartCoroutine("CaculateTime");
    }

    IEnumerator CaculateTime()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            timer++;
        }
    }

    private void SetDescription()
    {
        int min = waitTime / 60;
        int sec = (waitTime - 60 * min);

        string minStr;
        if (min < 10)
        {
            minStr = "0" + min;
        }
        else
        {
            minStr = string.Empty + min;
        }

        string secStr;
        if (sec < 10)
        {
            secStr = "0" + sec;
        }
        else
        {
            secStr = string.Empty + sec;
        }

        // The hour part is always "00"; waitTime 399 gives min 6, sec 39 and the text "00:06:39"
        // plus the suffix.
        GLDataManage.Description.GetComponent<TextMesh>().text = "00:" + minStr + ":" + secStr + " 后免费";
        GLDataManage.Description.GetComponent<TextLayer>().ApplyWordEffect();
    }


    public void CheckLotteryState()
    {
        int count = 0;

        // The badge counts free jewel draws plus one for a free golden draw; a total of zero hides
        // it.
        count += PlayerData.Instance.GetFreeJLotteryCount();

        if (GLDataManage.IsGoldenLotteryFree())
        {
            count++;
        }
        if (count > 0)
        {
            LotteryNotePoint.gameObject.SetActive(true);
            Transform child = LotteryNotePoint.GetChild(0);
            child.GetComponent<TextMesh>().text = count.ToString();
            child.GetComponent<TextLayer>().ApplyWordEffect();
        }
        else
        {
            LotteryNotePoint.gameObject.SetActive(false);
        }
    }

}
