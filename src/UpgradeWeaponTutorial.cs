/*
 * Guides the player through upgrading a weapon and then starting a level. Each step focuses a UI
 * object found by name and shows a dialogue; the next step performs the click itself.
 */
using UnityEngine;
using Holoville.HOTween;

public class UpgradeWeaponTutorial : Tutorial {

	private int WeaponType = 1;	// 教程第一次使用武器，1; 二次，2; 第三次，3

	// Use this for initialization
	void Start () {
		
	}
	
	public void StartTuto(int WeaponType){
		this.WeaponType = WeaponType;
		StartToturial();
	}
	
	/// <summary>
	/// Steps are added in order. Step4 appears three times, so the upgrade button is pressed three
	/// times before Step4Advace presses it once more and moves focus to BackBtn.
	/// </summary>
	protected override void InitStepList(){
		StepList.Add(Step1);   //Equitment
        StepList.Add(Step2);   //WeaponItem
        StepList.Add(Step3);   //UpGradeBtn
		StepList.Add(Step4);   
		StepList.Add(Step4);   
		StepList.Add(Step4);   
		StepList.Add(Step4Advace); //BackBtn
		StepList.Add(Step5);   //LevelItem
		StepList.Add(Step6);   //StartGame
		StepList.Add(Step7);   //OK	
		
	}
	
	
	#region Step
	
	private void Step1(){
		FocusOnGameObject("Equitment", true);
		Dialogue.SetText(0f, 0f, 1101);
	}
	
	private void Step2(){
		GameObject obj= GameObject.Find("Equitment");
		ButtonControl buttonControl = obj.GetComponent<ButtonControl>();
		buttonControl.UpgradeClick();
		Invoke("Step2Delay", 0.60f);
	}
	
	/// <summary>
	/// Runs 0.6 s after the panel opens, since GameObject.Find only finds active objects.
	/// </summary>
	private void Step2Delay(){
		string WeaponItemName = "WeaponItem0" + this.WeaponType;
		FocusOnGameObject(WeaponItemName, true);
	    // Only the first run of the tutorial shows the dialogue; later runs just focus.
	    if (this.WeaponType == 1)
        {
            Dialogue.SetText(0f, -160f, 1106);
        }	
	}
	
	private void Step3(){
		string WeaponItemName = "WeaponItem0" + this.WeaponType;
		GameObject obj= GameObject.Find(WeaponItemName);
		WeaponItem weaponItem = obj.GetComponent<WeaponItem>();
		weaponItem.WeaponItemClick();
		UITutorial cs = UITutorial.FindObjectOfType<UITutorial>();
		Invoke("Step3Delay", 1.0f);	
	}
	
	private void Step3Delay(){
		FocusOnGameObject("UpGradeBtn", true);
        if (this.WeaponType == 1)
        {
            Dialogue.SetText(0f, -160f, 1104);
        }	
	}
	
	private void Step4(){
        GameObject obj = GameObject.Find("UpgradeInfoBox");
        UpgradeInfo upgradeInfo = obj.GetComponent<UpgradeInfo>();
        upgradeInfo.BaseUpgradeOnClick();
        if (this.WeaponType == 1)
        {
            Dialogue.SetText(0f, -160f, 1104);
        }
	}

	private void Step4Advace(){
		GameObject obj= GameObject.Find("UpgradeInfoBox");
		UpgradeInfo upgradeInfo = obj.GetComponent<UpgradeInfo>();
		upgradeInfo.BaseUpgradeOnClick();
		FocusOnGameObject("BackBtn", true);
	}
	
	/// <summary>
	/// After going back, the focus goes to the level item for the player's current game level.
	/// </summary>
	private void Step5(){
		GameObject obj= GameObject.Find("BackBtn");
		ButtonControl buttonControl = obj.GetComponent<ButtonControl>();
		buttonControl.Click();
			
		string LevelItemName = "LevelItem0" + PlayerData.Instance.GetGameLevel();
		GameObject LevelItem = GameObject.Find(LevelItemName);
		
		SetFocusPosition(LevelItem.transform.position, true);

        if (this.WeaponType == 1)
        {
            Dialogue.SetText(0f, 0f, 101);
        }		
	}
	
	private void Step6(){
		string LevelItemName = "LevelItem0" + PlayerData.Instance.GetGameLevel();
		GameObject LevelItem = GameObject.Find(LevelItemName);
		LevelItem levelItem = LevelItem.GetComponent<LevelItem>();
		levelItem.LevelItemOnClick();
		// Waits 0.8 s for the level's panel before focusing StartGame.
		Invoke("Step6Delay", 0.8f);	
	}

	private void Step6Delay(){
		GameObject StartGameObj= GameObject.Find("StartGame");
		SetFocusPosition(StartGameObj.transform.position, true);
        if (this.WeaponType == 1)
        {
            Dialogue.SetText(0f, -20f, 102);
        }	
	}
	
	
	/// <summary>
	/// Ends the tutorial: clicks start, then clears the focus and the dialogue.
	/// </summary>
	private void Step7(){
		GameObject StartGameObj= GameObject.Find("StartGame");
		ButtonControl buttonControl = StartGameObj.GetComponent<ButtonControl>();
		buttonControl.Click();
		

		CancleFocus();
		Dialogue.Hide();
	}
	
	#endregion
}
