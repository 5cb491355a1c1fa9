/*
 * Teaches equipping an item from the package in four steps. It highlights the Package button,
 * opens it and points at the first item, opens that item's detail box and points at its equip
 * button, then equips and ends. Each step triggers the highlighted control's handler itself, and
 * the 0.7 s Invoke delays let the newly opened panel exist before it is found by name.
 */
using UnityEngine;
using Holoville.HOTween;

public class EquitWeaponTutorial : Tutorial
{

	// Use this for initialization
	void Start ()
    {
		StartToturial();
	}

    protected override void InitStepList()
    {
        StepList.Add(Step1);
        StepList.Add(Step2);
        StepList.Add(Step3);
        StepList.Add(Step4);
    }

    void Step1()
    {
        FocusOnGameObject("Package");
        Dialogue.SetText(0.0f, -100.0f, 1801);
    }

    void Step2()
    {
        GameObject GO = GameObject.Find("Package");
        ButtonControl btn = GO.GetComponent<ButtonControl>();
        btn.Click();

        Invoke("Step2Delay",0.7f);
    }

    private void Step2Delay()
    {
        FocusOnGameObject("PackageItem1");
        Dialogue.SetText(0.0f, -200.0f, 1802);
    }

    void Step3()
    {
        GameObject GO = GameObject.Find("PackageItem1");
        PackageItem package = GO.GetComponent<PackageItem>();
        package.PackageItemOnClick();

        Invoke("Step3Delay", 0.7f);
    }

    void Step3Delay()
    {
        GameObject GO = GameObject.Find("ObjectDetailBox");
        ObjectDetailBox DetailBox = GO.GetComponent<ObjectDetailBox>();
        SetFocusPosition(DetailBox.EquipBtn.transform.position);
    }

    void Step4()
    {
        GameObject GO = GameObject.Find("ObjectDetailBox");
        ObjectDetailBox DetailBox = GO.GetComponent<ObjectDetailBox>();
        DetailBox.EquipOnClick();
        CancleFocus();
    }
}
