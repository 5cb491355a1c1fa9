/*
 * Tutorial for deploying a tank and a plane. It creates two bases, raises active bases to a huge
 * HP, and then works through five steps. These steps focus a button, select the weapon formation,
 * move the camera and click the map, stopping and resuming time between them. Start sets the
 * tutorial layer and starts at once, and Step5 restores both time and the layer.
 */
using UnityEngine;

public class TankPlaneShowTips : Tutorial
{

	void Start()
	{
		SetLayer();
		StartToturial();
	}
	
	protected override void InitStepList()
	{
		StepList.Add(Step1);
		StepList.Add(Step2);
		StepList.Add(Step3);
		StepList.Add(Step4);
		StepList.Add(Step5);
	}
	
	
	
	void Step1()
	{		
		PutCamera(new Vector3(0, 100, 0));	
		CreatBaseListManage creatBaseListManage = FindObjectOfType(typeof(CreatBaseListManage)) as CreatBaseListManage;
		creatBaseListManage.CreatBase(new Vector3(-150, 150, 0), 1, 102151);
		creatBaseListManage.CreatBase(new Vector3(150, 150, 0), 2, 103151);
		for (int i = 0; i < creatBaseListManage.BaseArray.Length; ++i)
		{
			IBase single = creatBaseListManage.BaseArray[i];
			if (null != single && single.gameObject.activeInHierarchy)
			{
				// Every active base in BaseArray gets 1e8 HP, including the two just created.
				single.DamageCal.Hp = (float)(1e8);
			}
			
		}
		// Step1Delay runs 2 seconds later; it focuses the tank button and stops time.
		Invoke("Step1Delay", 2);			
	}
	
	void Step1Delay()
	{
		FocusOnGameObject("SelfTankBtn", true);
		StopTime();
	}
	
	void Step2()
	{    
		bool isChanged = WeaponFormationManage.Instance.SelectOnlyOneFormationType(WeaponFormationManage.FormationType.TankFormation);
		if (isChanged)
		{
			WeaponFormationManage.Instance.SelectOnlyOneFormationType(WeaponFormationManage.FormationType.TankFormation);
		}
		GameUIDataManage gameUIDataManage = FindObjectOfType(typeof(GameUIDataManage)) as  GameUIDataManage;
		gameUIDataManage.SelectSelfTank();
		PutCamera(new Vector3(-200, 200, 0));
		SetFocusPosition(new Vector3(-300, 400, 0), false);		
	}
	
	
	
	void Step3()
	{
		GameObject gameMap = GameObject.Find("GameMap");
		MapMoveManager mapMoveManager = gameMap.GetComponent<MapMoveManager>();		
		// Performs the map click the player would make.
		mapMoveManager.OnClick();
		
		FocusOnGameObject("SelfPlaneBtn", true);
		
	}
	
	void Step4()
	{
		bool isChanged = WeaponFormationManage.Instance.SelectOnlyOneFormationType(WeaponFormationManage.FormationType.PlaneFormation);
		if (isChanged) 
		{			
			WeaponFormationManage.Instance.SelectOnlyOneFormationType(WeaponFormationManage.FormationType.PlaneFormation);
		}
		
		GameUIDataManage gameUIDataManage = FindObjectOfType(typeof(GameUIDataManage)) as GameUIDataManage;
		gameUIDataManage.SelectSelfPlane();
		
		PutCamera(new Vector3(200, 200, 0));
		// Time resumes here and stops again in Step4Delay 0.8 seconds later, once focus moves to
		// (300,400,0).
		ResumeTime();
		
		
		Invoke("Step4Delay", 0.8f);		
	}
	
	void Step4Delay()
	{
		SetFocusPosition(new Vector3(300, 400, 0), false);
		StopTime();		
	}
	
	void Step5()
	{
		GameObject gameMap = GameObject.Find("GameMap");
		MapMoveManager mapMoveManager = gameMap.GetComponent<MapMoveManager>();		
		mapMoveManager.OnClick();
		// Ends the tutorial: focus is cleared, time resumes and the layer set in Start is
		// restored.
		CancleFocus();
		ResumeTime();
		
		ResumeLayer();
	}
}
