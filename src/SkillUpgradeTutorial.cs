/*
 * Three-step tutorial that opens the skill screen from SkillBtn and, after 0.7 s, points at the
 * upgrade button inside NewSkillItem0. It then upgrades that skill and ends.
 */
using UnityEngine;
using Holoville.HOTween;

public class SkillUpgradeTutorial : Tutorial
{
	// Use this for initialization
	void Start ()
    {
        StartToturial();
	}
    // Define Step iteratively
    protected override void InitStepList()
    {
        StepList.Add(Step1);
        StepList.Add(Step2);
        StepList.Add(Step3);
    }

    void Step1()
    {
        // SetFocusPosition below calls SetLayer again.
        SetLayer();
        GameObject GO           = GameObject.Find("SkillBtn");
        SetFocusPosition(GO.transform.position);
        Dialogue.SetText(0.0f, 0.0f, 1001);
    }

    void Step2()
    {
        GameObject GO			= GameObject.Find("SkillBtn");
        ButtonControl SkillBtn	= GO.transform.GetChild(0).GetComponent<ButtonControl>();
        SkillBtn.SkillClick();
        Invoke("Step2Delay",0.7f);
    }

    void Step2Delay()
    {
        GameObject GO           = GameObject.Find("NewSkillItem0");
        // FindChild searches only direct children by name, so SkillUpgradeBtn must be an immediate
        // child of NewSkillItem0.
        Transform SkillTT       = GO.transform.FindChild("SkillUpgradeBtn");
        SetFocusPosition(SkillTT.position);

        Dialogue.SetText(0.0f, -100.0f, 1002);
    }

    void Step3()
    {
        GameObject GO           = GameObject.Find("NewSkillItem0");
        SkillItem Skill         = GO.GetComponent<SkillItem>();
        Skill.SkillItemUpdateOnClick();
        CancleFocus();
    }
}
