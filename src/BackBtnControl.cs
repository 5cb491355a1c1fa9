/*
 * Lets one back button change its role with the visible screen. While enabled, the Android back
 * key fires the same ButtonControl click. SetClickEvent picks which handler name that click runs
 * and which of the three top buttons are shown.
 */
using UnityEngine;

public class BackBtnControl : MonoBehaviour
{
	public GameObject BackButton;
	public GameObject SettingButton;
	public GameObject LotteryButton;

	void OnEnable()
	{
		// Subscribing and unsubscribing both use Click on the same component, so the two delegates
		// compare equal and the removal in OnDisable takes effect.
		PublicSceneObject.AndroidBackKeyEvent += gameObject.GetComponent<ButtonControl>().Click;
	}

	void OnDisable()
	{
		PublicSceneObject.AndroidBackKeyEvent -= gameObject.GetComponent<ButtonControl>().Click;
	}
	
	public void SetClickEvent(UIControl.BoxType Type)
	{
		ButtonControl button = GetComponent<ButtonControl>();
		
		switch (Type)
		{
		// On level select, back opens the quit dialog (BackClick) and all three buttons are shown.
		case UIControl.BoxType.LevelSelectBox:
			button.ClickFuntionName = "BackClick";
			
			BackButton.SetActive(true);
			SettingButton.SetActive(true);
			LotteryButton.SetActive(true);
			
			break;
			
		case UIControl.BoxType.LotteryBox:
		// On these three boxes, back returns to level select and all three buttons are hidden.
		case UIControl.BoxType.PackageBox:
		case UIControl.BoxType.GiftBox:
			button.ClickFuntionName = "LevelSelectClick";
			
			BackButton.SetActive(false);
			SettingButton.SetActive(false);
			LotteryButton.SetActive(false);
				
			break;
			
		default:
			// Any other box also returns to level select, but only BackButton stays visible.
			button.ClickFuntionName = "LevelSelectClick";
			
			BackButton.SetActive(true);
			SettingButton.SetActive(false);
			LotteryButton.SetActive(false);
				
			break;
		}
	}
}
