/*
 * Shows one package slot. SetWreckage fills the icon, owned/target count, star row, level text and
 * name from WreckageData and IDTool lookups. ChangeToEmptyState hides the icon. A click on a
 * filled slot asks the owning WreckageDataManage to show its detail box.
 */
using UnityEngine;

public class WreckageItem : MonoBehaviour 
{
	#region 外部赋值
	public tk2dSprite Icon;
	public EasyFontTextMesh NumInfo;
	public Transform Stars;
	public EasyFontTextMesh LvText;
	public EasyFontTextMesh NameText;
	#endregion
	
	#region 内部变量

	#region Private
	private int HaveNum;
	private int TargetNum;
	private bool IsEmpty = true;
	#endregion
	
	#region Public

	[HideInInspector]public int WreckageId;
	[HideInInspector]public int BaseId;
	[HideInInspector]public WreckageDataManage WreckageScript;
	#endregion
	
	#endregion
	
	
	#region 组件对象
	
	#endregion
	
#region 类生命周期及系统调用
	public void SetWreckage(int wreckageId,int haveNum)
	{
		this.WreckageId = wreckageId;
		BaseId = WreckageData.Instance.GetBaseId(WreckageId);
		
		Icon.SetSprite(WreckageData.Instance.GetWreckageSprite(WreckageId));
		
		HaveNum = haveNum;
		TargetNum = WreckageData.Instance.GetTargetNum(WreckageId);
		// Shows the owned count over the target count for this id, for example "3/10".
		NumInfo.Text = HaveNum + "/" + TargetNum;
		
		SetStars(IDTool.GetStep(BaseId));

		// Shows the level within the current step against that step's top level.
		LvText.Text = "LV "+IDTool.GetStepLevel(BaseId) +"/"+ IDTool.GetThisStepTopLevel(BaseId);
		
		NameText.Text = WreckageData.Instance.GetWreckageName(WreckageId);
		
		Icon.gameObject.SetActive(true);
		IsEmpty = false;
	}
	
	private void SetStars(int step)
	{
		// The first step children are shown and the rest hidden, so step 2 with five star children
		// shows two.
		for (int i = 0; i < Stars.childCount; i++)
		{
			if(i < step)
			{
				Stars.GetChild(i).gameObject.SetActive(true);
				continue;
			}
			
			Stars.GetChild(i).gameObject.SetActive(false);
		}
	}
	
	public void ChangeToEmptyState()
	{
		// Emptying only hides the icon; the count, stars and texts keep their last values.
		if(IsEmpty)
		{
			return;	
		}
		
		IsEmpty = true;
		
		Icon.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// 残骸物体被点击.
	/// </summary>
	private void WreckageItemOnClick()
	{
		// Empty slots ignore clicks.
		if(IsEmpty)
		{
			return;	
		}
		ObjectDetailBox box = WreckageScript.ClickToShowDetail(ObjectDetailType.Wreckage, WreckageId);
	}

#endregion

#region 其他方法



#endregion
}
