/*
 * Keeps the jewel and gold labels in step with PlayerData. InitMoneyBoxData writes the current
 * values. While enabled, each ChangeGoldenJewel event animates the labels over one second, from
 * the numbers they show to the new ones. Disabling unsubscribes and saves the player data.
 */
using UnityEngine;
using Holoville.HOTween;

public class MoneyBoxDataManage : MonoBehaviour
{
	
#region 外部赋值
	public tk2dTextMesh JewelCount;
	public tk2dTextMesh GoldenCount;
#endregion
	
#region 内部变量
	
	#region Private

	#endregion
	
	#region Public
	/// <summary>
	/// Public because HOTween finds the tweened field by this exact name string.
	/// </summary>
	[HideInInspector] public int origGoldenNum;
	[HideInInspector] public int origJewelNum;
	#endregion
	
#endregion
	
#region 组件对象



#endregion
	
#region 类生命周期及系统调用
	
	public void InitMoneyBoxData()
	{
		JewelCount.text = PlayerData.Instance.GetJewel().ToString();
		GoldenCount.text = PlayerData.Instance.GetGolden().ToString();
	}
	
	private void OnEnable ()
	{
		PlayerData.ChangeGoldenJewel += ChangeMoneyBoxInfo;
	}

	private void OnDisable()
	{
		PlayerData.ChangeGoldenJewel -= ChangeMoneyBoxInfo;
		
		PlayerData.Instance.SaveData();
	}
	
	private void ChangeMoneyBoxInfo(int goldenNum,int jewelNum)
	{
		// Start values are read back from the labels, so the labels must hold plain integers or
		// int.Parse throws.
		origGoldenNum = int.Parse(GoldenCount.text);
		origJewelNum = int.Parse(JewelCount.text);

		if (origGoldenNum != goldenNum)
		{
			// For example, with a label of 100 and a new value of 160, the field climbs to 160 and
			// each update rewrites the label.
			HOTween.To(this,1f,new TweenParms().Prop("origGoldenNum", goldenNum).
				OnUpdate(ChangeGoldenTextAnimation));
		}
		
		if (origJewelNum != jewelNum)
		{
			HOTween.To(this,1f,new TweenParms().Prop("origJewelNum", jewelNum).
				OnUpdate(ChangeJewelTextAnimation));
		}
	}
#endregion
	
#region 其他方法
	
	private void ChangeGoldenTextAnimation()
	{
		GoldenCount.text = origGoldenNum.ToString();
	}
	
	private void ChangeJewelTextAnimation()
	{
		JewelCount.text = origJewelNum.ToString();
	}
	
#endregion
}
