/*
 * Dispatches a button press to a handler chosen by name. Click checks that ClickFuntionName is set
 * and invokes the method with that name on this component. Each handler plays the click sound,
 * then opens or closes a box through the UIControl found in Awake. Two handlers gate their box
 * behind a player level check and show the lock box with a matching message instead.
 */
using UnityEngine;

/// <summary>
/// 按钮点击事件控制.
/// </summary>
public class ButtonControl : MonoBehaviour 
{
	/// <summary>
	/// Found once in Awake. Every handler except StartGame, CommonGame, HardGame and
	/// QuitGameSureClick goes through it, so a UIControl must be in the scene when this component
	/// wakes.
	/// </summary>
	private UIControl UI;
	
	/// <summary>
	/// Must exactly match one of the handler method names below. BackBtnControl rewrites it at
	/// runtime to switch what the back button does.
	/// </summary>
	public string ClickFuntionName = string.Empty;

	void Awake () 
	{
		UI = FindObjectOfType<UIControl>();
	}

	public void Click()
	{
		if(string.IsNullOrEmpty(ClickFuntionName))
		{
			LogCat.LogError("please set ClickFuntionName");
			return;
		}
		try
		{
			// Invoke finds the method by its name, so private handlers are reachable. Renaming a
			// handler breaks any button whose ClickFuntionName still holds the old name.
			Invoke(ClickFuntionName,0f);
		}
		catch
		{
			LogCat.LogError("invoke error");
		}
	}
	

	
#region 开始界面按钮点击事件
	
	/// <summary>
	/// 开始游戏(开始动画 && 切换场景)
	/// </summary>
	private void StartGame()
	{
		// When a LoadingDor is present it drives the scene change; otherwise FightScene is loaded
		// directly.
		LoadingDor ld = FindObjectOfType<LoadingDor>();
		if(ld != null)
		{
			ld.ForwardSceneClick();
		}
		else
		{
			Application.LoadLevel("FightScene");
		}
	}
	
	/// <summary>
	/// 普通模式
	/// </summary>
	private void CommonGame()
	{
		LogCat.Log("CommonGame");
	}
	
	/// <summary>
	/// 困难模式
	/// </summary>
	private void HardGame()
	{
		LogCat.Log("HardGame");
	}

	/// <summary>
	/// 设置按钮被点击
	/// </summary>
	private void SettingClick()
	{
		AudioManger.Instance.ButtonClick();
		
		UI.ShowBox(UIControl.BoxType.SettingBox);
	}
	
	/// <summary>
	/// 抽奖界面被点击
	/// </summary>
	private void LotteryClick()
	{
		AudioManger.Instance.ButtonClick();
		
		// The lottery stays locked while the player's level is at or below the unlock level. With
		// an unlock level of 5, level 5 gets the lock box and level 6 opens the lottery.
		if(PlayerData.Instance.GetGameLevel() <= UnLockLevelData.Instance.GetLotteryUnLockLevel())
		{
			// The lock text is set before the box is shown, so the box opens with the lottery
			// message.
			UI.LockBox.GetComponent<LockDataManage>().SetDescText(LockDataManage.LockType.LockLottery);
			UI.ShowBox(UIControl.BoxType.LockBox);
		}
		else
		{
			UI.ShowBox(UIControl.BoxType.LotteryBox);
		}
	}
	
	/// <summary>
	/// 包裹界面被点击
	/// </summary>
	private void PackageClick()
	{
		AudioManger.Instance.ButtonClick();
		UI.ShowBox(UIControl.BoxType.PackageBox);
	}
	
	/// <summary>
	/// 设置页面关闭按钮点击
	/// </summary>
	private void SettingCloseClick()
	{
		AudioManger.Instance.ButtonClick();
		UI.ShowBox(UIControl.BoxType.LevelSelectBox);
	}

	/// <summary>
	/// 返回键被点击.
	/// </summary>
	private void BackClick()
	{
		AudioManger.Instance.ButtonClick();
		UI.ShowBox(UIControl.BoxType.QuitGameBox);
	}
	
	private void GoldenPlusClick()
	{
		AudioManger.Instance.ButtonClick();
		UI.ShowBox(UIControl.BoxType.GoldenShop);
	}
	
	private void GoldenCloseClick()
	{
		AudioManger.Instance.ButtonClick();
		UI.CloseDialog(UIControl.BoxType.GoldenShop);
	}
	
	private void JewelPlusClick()
	{
		AudioManger.Instance.ButtonClick();
		UI.ShowBox(UIControl.BoxType.JewelShop);
	}
	
	private void JewelCloseClick()
	{
		AudioManger.Instance.ButtonClick();
		UI.CloseDialog(UIControl.BoxType.JewelShop);
	}
	
	public void SkillClick()
	{
		AudioManger.Instance.ButtonClick();
		
		// Same gate as LotteryClick, using the skill unlock level and the skill lock message.
		if(PlayerData.Instance.GetGameLevel() <= UnLockLevelData.Instance.GetSkillUnLockLevel())
		{
			UI.LockBox.GetComponent<LockDataManage>().SetDescText(LockDataManage.LockType.LockSkill);
			UI.ShowBox(UIControl.BoxType.LockBox);
		}
		else
		{
			UI.ShowBox(UIControl.BoxType.SkillBox);
		}
	}
	
	private void SignInClick()
	{
		AudioManger.Instance.ButtonClick();
		// Sign-in only opens the please-wait box.
		UI.ShowBox(UIControl.BoxType.PleaseWaitBox);
	}
	
	public void AwardClick()
	{
		AudioManger.Instance.ButtonClick();
		UI.ShowBox(UIControl.BoxType.AwardBox);
	}
	
	public void AcheivementClick()
	{
		AudioManger.Instance.ButtonClick();
		UI.ShowBox(UIControl.BoxType.Achievement);
	}
	
	public void UpgradeClick()
	{
		AudioManger.Instance.ButtonClick();
		UI.ShowBox(UIControl.BoxType.UpgradeBox);
	}
	
	private void LevelSelectClick()
	{
		AudioManger.Instance.ButtonClick();
		UI.ShowBox(UIControl.BoxType.LevelSelectBox);
	}
	
	private void QuitGameCancelClick()
	{
		AudioManger.Instance.ButtonClick();
		UI.CloseDialog(UIControl.BoxType.QuitGameBox);
	}
	
	private void QuitGameSureClick()
	{
		AudioManger.Instance.ButtonClick();
		
		Application.Quit();
	}
	
	private void LockBoxSureClick()
	{
		AudioManger.Instance.ButtonClick();
		
		UI.CloseDialog(UIControl.BoxType.LockBox);
	}
	
	private void PleaseWaitSureClick()
	{
		AudioManger.Instance.ButtonClick();
		
		UI.CloseDialog(UIControl.BoxType.PleaseWaitBox);
	}
	
	private void StartGameCloseClick()
	{
		AudioManger.Instance.ButtonClick();
		UI.CloseDialog(UIControl.BoxType.StartGameBox);
	}
	
#endregion
}
