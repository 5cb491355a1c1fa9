/*
 * Points at an enemy base three seconds after Start. Step1 picks the first active child of
 * EnemyMarkPool within 900 of x = 0, focuses it, enlarges the click box and shows text; one second
 * later it enables the click box and stops time. Step2 restores layers, focus and time. With no
 * such mark, the guide restores layers, focus and time and returns.
 */
using UnityEngine;
/// <summary>
/// 新手操作说明第二步“说明敌方基地”类；
/// --流程：1.指出敌方基地；2.提示玩家点击屏幕任何一个点；
/// --      3.玩家操作完成后点击屏幕任何地方继续剧情
/// </summary>
public class EnemyMarkTips : Tutorial 
{
	// Use this for initialization
	void Start () 
    {
        Invoke("StartToturial",3.0f);
	}

    protected override void InitStepList()
    {
        StepList.Add(new StepFunc(Step1));
        StepList.Add(new StepFunc(Step2));
    }

    #region Step
    //指出敌方基地
    private void Step1()
    {
        GameObject enemyMarkPool = GameObject.Find("EnemyMarkPool");
        GameObject EnemyMark = null;
        foreach (Transform child in enemyMarkPool.transform)
        {
            if (child.gameObject.activeSelf)
            {
                Vector3 position = child.transform.position;
                // Only marks with |x| under 900 count; a mark at x = -950 is skipped.
                if (Mathf.Abs(position.x) < 900)
                {
                    EnemyMark = child.gameObject;
                    break;
                }
            }
        }

        if (EnemyMark != null)
        {
            SetFocusPosition(EnemyMark.transform.position, true);
            BoxCollider clickBox = ClickBox.GetComponent<BoxCollider>();
            Vector3 size = clickBox.size;
            // A 2000 by 2000 box lets a tap almost anywhere continue the guide.
            size.x = 2000;
            size.y = 2000;
            clickBox.size = size;
        }
        else
        {
            ResumeLayer();
            CancleFocus();
            ResumeTime();
            return;
        }
        
        SetFocusPosition(EnemyMark.transform.position, true);
        Dialogue.SetText(0, -50, 401);
        ClickWaitTime = 1f;
        // The delay of 1.0001 s runs just after the 1 s ClickWaitTime set above.
        Invoke("Step1Delay", 1.0001f);
    }

    private void Step1Delay()
    {
        //点击方块放到Invoke内，可以优先执行用户针对地方基地的点击操作；
        ClickBox.collider.enabled = true;
        StopTime();
    }
    //点击任何地方继续剧情
    private void Step2()
    {
        //还原UI摄像机、Tk2d摄像机对象上的LayerMask；
        ResumeLayer();
        CancleFocus();
        ResumeTime();
    }
    #endregion
}
