/*
 * One-time upgrade tutorial. If PlayerData still asks for it, the flag is cleared at once and
 * three steps start 2 seconds later: they focus the base, then its Upgrade button, then perform
 * the upgrade.
 */
using UnityEngine;

public class UpgradeTips : Tutorial
{

	
	void Start()
	{
		bool isNeedTips = PlayerData.Instance.GetNeedUpgradeTutorial();
		if (!isNeedTips)
		{
			return;
		}
		// The flag is cleared before the tutorial runs, so the tutorial is not offered again even
		// if it is left midway.
		PlayerData.Instance.SetNeedUpgradeTutorial(false);
		SetLayer();
		Invoke("StartToturial", 2f);
	}
	
	protected override void InitStepList()
	{		
		StepList.Add(Step1);
		StepList.Add(Step2);
		StepList.Add(Step3);
	}
	
	void Step1()
	{
		PutCamera(Vector3.zero);
		Invoke("Step1Delay", 1f);		
	}
	
	void Step1Delay()
	{
		FocusOnGameObject("Base", false);
		Dialogue.SetText(0, -260, 1701);
	}
	
	
	
	void Step2()
	{
		Base baseObj = FindObjectOfType(typeof(Base)) as Base;
		baseObj.OnClick();
		Invoke("Step2Delay", 0.6f);
		
	}
	
	void Step2Delay()
	{
		FocusOnGameObject("Upgrade", false);
		Dialogue.SetText(0, -260, 1702);		
	}
	void Step3()
	{
		CreatBaseMenu baseMenu = FindObjectOfType(typeof(CreatBaseMenu)) as CreatBaseMenu;
		baseMenu.UpgradeOnClick();	
		CreatBaseManage baseManage = FindObjectOfType(typeof(CreatBaseManage)) as CreatBaseManage;
		Transform positions = baseManage.Positions.transform;
		// Children 0, 2 and 3 of Positions are enabled; child 1 is left as it was.
		positions.GetChild(0).gameObject.SetActive(true);
		positions.GetChild(2).gameObject.SetActive(true);
		positions.GetChild(3).gameObject.SetActive(true);
		CreatBaseListManage createBaseList = FindObjectOfType(typeof(CreatBaseListManage)) as CreatBaseListManage;
		createBaseList.UpgradeEnableCall = null;
		CancleFocus();
	}
}
