/*
 * Guide for the all-kill button. Step1 stops time, reactivates the button cached by GameTutorial,
 * resets its counter text to 0, sets ClickExplosionTimes to -1 and focuses the button. Step2
 * presses it through AllKillOnClick and clears the focus without resuming time.
 */
using UnityEngine;

/// <summary>
/// 指引全灭按钮类；
/// </summary>
public class KillAllTips : Tutorial
{
    void Start()
    {
        // A zero delay still defers StartToturial out of Start into a later update.
        Invoke("StartToturial", 0f);
    }

    protected override void InitStepList()
    {
        StepList.Add(new StepFunc(Step1));
        StepList.Add(new StepFunc(Step2));
    }

    #region Step
    private void Step1()
    {
        StopTime();
        GameObject AllKill = FindObjectOfType<GameTutorial>().AllKill;
        AllKill.SetActive(true);
        AllKill.GetComponentInChildren<tk2dTextMesh>().text = "0";
        AllKill.GetComponentInChildren<tk2dTextMesh>().Commit();
        GameControl.Instance.ClickExplosionTimes = -1;
        SetFocusPosition(AllKill.transform.position, true);
        Dialogue.SetText(0, -200, 1601);
    }
    private void Step2()
    {
        //模拟点击全灭按钮；
        GameObject gameUIData = GameObject.Find("GameUIBox");
        GameUIDataManage GameUIManageScript = gameUIData.GetComponent<GameUIDataManage>();
        GameUIManageScript.AllKillOnClick();
        CancleFocus();
    }
    #endregion
}
