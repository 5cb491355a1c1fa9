/*
 * Shows a prompt naming the resource an upgrade lacks and, on confirm, opens the box where that
 * need can be met. Show picks the text for the need and stores the need, and SureOnClick reads it
 * back to choose the follow-up box, so Show must run before a click.
 */
using UnityEngine;

public class UpgradeNeedTips : MonoBehaviour {
	public NeedType Need;
	public EasyFontTextMesh Text;
	
	private UIControl UI;
	
	public static UpgradeNeedTips _Instance;
	/// <summary>
	/// Found on first access through the UpgradeNeedBox of the scene's UIControl, which also
	/// supplies the UI reference that Show and both click handlers use.
	/// </summary>
	public static UpgradeNeedTips Instance{
		get{
			if(_Instance==null){
				_Instance = UIControl.FindObjectOfType<UIControl>().UpgradeNeedBox.GetComponent<UpgradeNeedTips>();
				_Instance.UI  = (UIControl) UIControl.FindObjectOfType(typeof(UIControl));
			}
			
			return _Instance;
		}
	}
	
	public void Show(NeedType Need){
		
		this.Need = Need;
		string str = string.Empty;
		
		switch(this.Need){
		case NeedType.Golden:
			str = TutorialDiaData.Instance.GetWorld(2103);
			break;
			
		case NeedType.Jewel:
			str = TutorialDiaData.Instance.GetWorld(2104);
			break;
			
		case NeedType.Energy:
			str = TutorialDiaData.Instance.GetWorld(2101);
			break;
			
		case NeedType.Weapon:
			str = TutorialDiaData.Instance.GetWorld(2102);
			break;
		}
		
		Text.Text = str ;
		
		UI.ShowBox(UIControl.BoxType.UpgradeNeedBox);
	}
	
	
	public void SureOnClick(){
		UI.CloseDialog(UIControl.BoxType.UpgradeNeedBox);
		
		switch(Need){
		case NeedType.Golden:
			UI.ShowBox(UIControl.BoxType.GoldenShop);
			break;
			
		case NeedType.Jewel:
			UI.ShowBox(UIControl.BoxType.JewelShop);
			break;
			
		case NeedType.Energy:
			UI.ShowBox(UIControl.BoxType.PackageBox);
			break;
			
		case NeedType.Weapon:
			UI.ShowBox(UIControl.BoxType.LevelSelectBox);
			break;
		}
	}
	
	public void CancleOnClick(){
		UI.CloseDialog(UIControl.BoxType.UpgradeNeedBox);
	}
	
	public enum NeedType{
		Golden,Jewel,Energy,Weapon
	}
}
