/*
 * Leads the player through the skill screen in six steps. It opens the screen from SkillBtn,
 * points at SkillBar1 and then at a child of SkillItem1, upgrades that skill, and finally presses
 * Back, which closes the screen and ends the tutorial.
 */
using UnityEngine;
using Holoville.HOTween;

public class SkillSelcetTutorial : Tutorial
{
    void Start()
    {
        StartToturial();
    }

    protected override void InitStepList()
    {
        StepList.Add(Step1);
        StepList.Add(Step2);
        StepList.Add(Step3);
        StepList.Add(Step4);
        StepList.Add(Step5);
        StepList.Add(Step6);
    }

    void Step1()
    {
        GameObject GO = GameObject.Find("SkillBtn");
        SetFocusPosition(GO.transform.position);
        Dialogue.SetText(0.0f, 0.0f, 1001);
    }

    void Step2()
    {
        GameObject GO			= GameObject.Find("SkillBtn");
        // SkillClick lives on the first child of SkillBtn, not on the found object itself.
        ButtonControl SkillBtn	= GO.transform.GetChild(0).GetComponent<ButtonControl>();
        SkillBtn.SkillClick();

        Invoke("Step2Delay",0.6f);
    }

    void Step2Delay()
    {
        GameObject GO = GameObject.Find("SkillBar1");
        SetFocusPosition(GO.transform.position);

        Dialogue.SetText(0.0f, 0.0f, 1002);
    }

    void Step3()
    {
        GameObject GO           = GameObject.Find("SkillBar1");
        GameObject Item         = GameObject.Find("SkillItem1");
        // GetChild(5) takes the sixth child of SkillItem1, so the item needs at least six children
        // or the lookup throws.
        Transform SkillTT       = Item.transform.GetChild(5);
        SetFocusPosition(SkillTT.position);

        Dialogue.SetText(0.0f, 0.0f, 1003);
    }

    void Step4()
    {
        GameObject GO           = GameObject.Find("SkillItem1");
        SkillItem Skill         = GO.GetComponent<SkillItem>();
        Skill.SkillItemUpdateOnClick();
        SetFocusPosition(GO.transform.position);

        Dialogue.SetText(0.0f, 0.0f, 1004);
    }

    void Step5()
    {
        GameObject GO           = GameObject.Find("SkillItem1");
        SkillItem Skill         = GO.GetComponent<SkillItem>();


        // This step only moves the focus to Back. The upgrade already happened in Step4, and Step6
        // performs the back click.
        GameObject BackBtnObj   = GameObject.Find("BackBtn");
        SetFocusPosition(BackBtnObj.transform.position);
    }

    void Step6()
    {
        GameObject GO           = GameObject.Find("BackBtn");
        ButtonControl Back      = GO.GetComponent<ButtonControl>();
        Back.Click();

        CancleFocus();
    }
}
