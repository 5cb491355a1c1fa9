/*
 * Keeps four badges in step with counts: package, achievement, award and skill. A positive count
 * shows the badge and its number, and zero or less hides it. For achievement, award and skill, a
 * shown badge also starts a PingPongEffect on its parent button and hooks that button's click to
 * stop it. If the badge is not active in the hierarchy, a flag records the owed pulse so OnEnable
 * can start it. OnDisable removes the click hooks and stops the effects.
 */
using UnityEngine;

public class FunctionDataManage : MonoBehaviour
{
    public GameObject PackageNotePoint;
    public TextMesh PackageNoteNum;
    public GameObject AchievementNotePoint;
    public TextMesh AchievementNoteNum;
    public GameObject AwardNotePoint;
    public TextMesh AwardNoteNum;
    public GameObject SkillNotePoint;
    public TextMesh SkillNoteNum;
    /// <summary>
    /// Set when a positive count arrives and cleared as soon as the pulse starts, so true means a
    /// pulse is still owed.
    /// </summary>
    private bool AchievementHasNote = false;
    private bool AwardHasNote = false;
    private bool SkillHasNote = false;

    public void RecycleFunctionData()
    {
    }

    public void SetAchievementNoteNum(int num)
    {
        if (num > 0)
        {
            AchievementNotePoint.SetActive(true);
            AchievementNoteNum.text = num.ToString();
            AchievementHasNote = true;
            // activeInHierarchy is false while this object or a parent is inactive; in that case
            // the flag stays true for OnEnable.
            if (AchievementNotePoint.activeInHierarchy)
            {
                this.ShowAchievementPingPong();   
            }
            
            
        }
        else
        {
            AchievementHasNote = false;
            AchievementNotePoint.SetActive(false);
        }
    }

    public void SetAwardNoteNum(int num)
    {
        if (num > 0)
        {
            AwardNotePoint.SetActive(true);
            AwardNoteNum.text = num.ToString();
            AwardHasNote = true;
            if (AwardNotePoint.activeInHierarchy)
            {
                this.ShowAwardPingPong();
            }
        }
        else
        {
            AwardHasNote = false;
            AwardNotePoint.SetActive(false);
        }
    }

    /// <summary>
    /// 设置技能领奖提示数量
    /// </summary>
    public void SetSkillNoteNum(int num)
    {
        // For example, 2 shows the text "2" and starts the pulse, while 0 hides the badge and
        // drops any owed pulse.
        if (num > 0)
        {
            SkillNotePoint.SetActive(true);
            SkillNoteNum.text = num.ToString();
            SkillHasNote = true;
            if (SkillNotePoint.activeInHierarchy)
            {
                this.ShowSkillPingPong();   
            }
        }
        else
        {
            SkillHasNote = false;
            SkillNotePoint.SetActive(false);
        }
    }

    public void SetPackageNoteNum(int num)
    {
        if (num > 0)
        {
            // The package badge only shows a number and has no flag or pulse.
            PackageNotePoint.SetActive(true);
            PackageNoteNum.text = num.ToString();
        }
        else
        {
            PackageNotePoint.SetActive(false);
        }
    }

    private void OnEnable()
    {
        // The achievement count is reread from NewAchievementDataManage on each enable, while
        // award and skill use their flags from earlier Set calls.
        this.SetAchievementNoteNum(NewAchievementDataManage.CanGetAwardIds.Count);
        
        if (AchievementHasNote)
        {
            this.ShowAchievementPingPong();    
        }

        if (AwardHasNote)
        {
            this.ShowAwardPingPong();    
        }

        if (SkillHasNote)
        {
            this.ShowSkillPingPong();    
        }
    }

    private void OnDisable()
    {
        // Each -= removes one handler that a Show method added, so handlers do not pile up across
        // enable cycles that subscribe once each.
        AwardNotePoint.transform.parent.GetComponent<tk2dUIItem>().OnClick -= AwardOnDown;
        AchievementNotePoint.transform.parent.GetComponent<tk2dUIItem>().OnClick -= AchievementOnDown;
        SkillNotePoint.transform.parent.GetComponent<tk2dUIItem>().OnClick -= SkillOnDown;

        AchievementNotePoint.transform.parent.GetComponent<PingPongEffect>().Stop();
        AwardNotePoint.transform.parent.GetComponent<PingPongEffect>().Stop();
        SkillNotePoint.transform.parent.GetComponent<PingPongEffect>().Stop();
    }

    private void ShowAchievementPingPong()
    {
        AchievementHasNote = false;
        AchievementNotePoint.transform.parent.GetComponent<tk2dUIItem>().OnClick += AchievementOnDown;
        AchievementNotePoint.transform.parent.GetComponent<PingPongEffect>().Show(3);
    }

    private void ShowAwardPingPong()
    {
        AwardHasNote = false;
        AwardNotePoint.transform.parent.GetComponent<tk2dUIItem>().OnClick += AwardOnDown;
        AwardNotePoint.transform.parent.GetComponent<PingPongEffect>().Show(3);
    }

    private void ShowSkillPingPong()
    {
        SkillHasNote = false;
        SkillNotePoint.transform.parent.GetComponent<tk2dUIItem>().OnClick += SkillOnDown;
        SkillNotePoint.transform.parent.GetComponent<PingPongEffect>().Show(3);
    }

    /// <summary>
    /// Click handler added by ShowAchievementPingPong; it stops the pulse and leaves the badge and
    /// its number shown.
    /// </summary>
    public void AchievementOnDown()
    {
        AchievementNotePoint.transform.parent.GetComponent<PingPongEffect>().Stop();
    }

    public void AwardOnDown()
    {
        AwardNotePoint.transform.parent.GetComponent<PingPongEffect>().Stop();
    }

    public void SkillOnDown()
    {
        SkillNotePoint.transform.parent.GetComponent<PingPongEffect>().Stop();
    }
}
