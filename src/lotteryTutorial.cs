/*
 * Walks the player through one jewel lottery draw and then equips the fixed base id 104106. Start
 * finds the UITutorial, whose tip widgets Step3Delay and Step4 use.
 */
using UnityEngine;

public class lotteryTutorial : Tutorial {
	
	private UITutorial UITuto;
		
	// Use this for initialization
	void Start () {
		UITuto = UITutorial.FindObjectOfType<UITutorial>();
		StartToturial();
	}
	
	protected override void InitStepList(){
		StepList.Add(Step1);   //LotteryCenterUI
        StepList.Add(Step2);   //BuyBtn
        StepList.Add(Step3);   //JewelLottery
		StepList.Add(Step4);   //EquitmentTip
	}
	
	#region Step
	
	private void Step1(){
		FocusOnGameObject("Lottery", true);
		Dialogue.SetText(0f, -170f, 1901);
	}
	
	private void Step2(){
		GameObject obj= GameObject.Find("Lottery");
		ButtonControl buttonControl = obj.GetComponent<ButtonControl>();
		buttonControl.Click();
		Invoke("Step2Delay", 0.7f);	
	}
	
	/// <summary>
	/// Runs 0.7 s after opening the lottery and focuses the BuyBtn child inside JewelLottery.
	/// </summary>
	private void Step2Delay(){
		GameObject obj= GameObject.Find("JewelLottery");
		Transform Btn = obj.transform.FindChild("BuyBtn");
		SetFocusPosition(Btn.position, true);
		Dialogue.SetText(0f, -450f, 1902);
	}
	
	private void Step3(){
		GameObject obj= GameObject.Find("JewelLottery");
		JewelLotteryDataManage jewelLotteryDataManage = obj.GetComponent<JewelLotteryDataManage>();
		jewelLotteryDataManage.JewelLotteryOnClick();
		
		// Focus is moved off screen to x -1000 while the draw plays; the tip appears after 6 s.
		Invoke("Step3Delay", 6.0f);	
		SetFocusPosition(new Vector3(-1000,0,0), true);
	}
	
	private void Step3Delay(){
		UITuto.EquitmentTips.SetActive(true);	
		int baseId = 104106;
		UITuto.WeaponSprite.SetSprite(BaseData.Instance.GetPackageSprite(baseId));
		UITuto.WeaponName.Text = BaseData.Instance.GetBaseName(baseId);
		int CurStep = IDTool.GetStep(baseId);
		// Turns on the first CurStep stars and off the rest, up to Star4; five children from Star0
		// to Star4 are expected.
		for(int i = 0; i < CurStep; i ++){
            UITuto.WeaponStars.FindChild("Star" + i).gameObject.SetActive(true);
		}
		for(int i = CurStep; i < 5; i ++){
            UITuto.WeaponStars.FindChild("Star" + i).gameObject.SetActive(false);
		}
		FocusOnGameObject("EquitmentTipsSure", true);
	}
	
	private void Step4(){
        UIControl.FindObjectOfType<UIControl>().ChangePackageNoteNum(0);
		
		int baseId = 104106;
		// The package entry is removed only when SetSelectedBaseId returns something other than
		// -1.
		int removeBaseId = PlayerData.Instance.SetSelectedBaseId(baseId);
		
		if(removeBaseId != -1){
			PlayerData.Instance.RemovePackageObj(baseId);
		}
		
		UITuto.EquitmentTips.SetActive(false);
		CancleFocus();
	}
    #endregion
}
