/*
 * Shows a vertical list of award rows, found under a container by the names "AwardItem0",
 * "AwardItem1" and so on. When one row is collected, its AwardItem hides itself and calls
 * ReFreshAwardData. That method recounts the active rows, slides the claimable rows below the gap
 * up into place and resizes the scroll area. GetAllAwardOnClick credits every active claimable row
 * at once and starts staggered slide-out tweens, and each row is hidden when its tween completes.
 * dataCount holds the last row count, and ShowNothingTip uses it to choose between the collect-all
 * button and the empty tip.
 */
using UnityEngine;
using Holoville.HOTween;

public class AwardDataManage : MonoBehaviour {
	//奖励容器
	public Transform AwardItemContainer;
	//滚动列表
	public tk2dUIScrollableArea ScrollableArea;
	public GameObject GetAllAward;
	public GameObject NothingToShow;
	public TextMesh NothingText;

	private Object AwardItemObj;
	private Transform AwardItemTran;
	private AwardItem AwardItemScript;
	
	//奖励条目
	private Vector3 FirstAwardItemPos = new Vector3(0,214,0);
	/// <summary>
	/// Row k sits at y = 214 - 145*k, so the third row (k=2) sits at -76.
	/// </summary>
	private float AwardItemHight = 145f;
	/// <summary>
	/// This many rows fit without scrolling, and each row beyond them adds 145 of scroll length: 8
	/// rows give (8-5)*145 = 435.
	/// </summary>
	private int AwardVisualItemNum = 5;
	private int dataCount=0;
	
	public void ShowNothingTip()
	{
		if(dataCount>0)
		{
			GetAllAward.SetActive(true);
			NothingToShow.SetActive(false);
			
			GetAllAward.GetComponent<UIBottomPartEffect>().Show();
		}
		else
		{
			GetAllAward.SetActive(false);
			NothingToShow.SetActive(true);
			NothingText.text = "  暂时没有奖励可领取噢！ ಥ_ಥ";
			NothingText.GetComponent<TextLayer>().ApplyWordEffect();
		}
	}
	
	public void InitData()
	{
	}
	
	/// <summary>
	/// count is the number of active rows before position i, which is the slot that row should
	/// occupy; the loop relies on the children being named AwardItem0 up to childCount-1.
	/// </summary>
	public void ReFreshAwardData(int index)
	{	
		int count = 0;
		for(int i=0;i<AwardItemContainer.childCount;i++)
		{
			AwardItemTran = AwardItemContainer.FindChild("AwardItem"+i);
			if(!AwardItemTran.gameObject.activeSelf)continue;
			
			if(i == index)continue;
			// Only claimable rows below the collected one move. Example: with index 1 collected,
			// row 0 keeps slot 0, row 2 moves to 214-145 = 69 and row 3 moves to 214-290 = -76.
			if(AwardItemTran.GetComponent<AwardItem>().CanGetAwardOnClick && i>index)
			{
				HOTween.To(AwardItemTran, 0.4f	,new TweenParms().Prop("localPosition", new Vector3(0,FirstAwardItemPos.y-AwardItemHight*count,0)).Ease(EaseType.EaseInBack));
			}
			count++;
			
		}
		
		// With fewer than five rows the whole list is visible, so the scroll length is zero.
		if(count < AwardVisualItemNum)
		{
			ScrollableArea.ContentLength = 0;
		}
		else
		{
			ScrollableArea.ContentLength = (count - AwardVisualItemNum) * AwardItemHight;
		}
		
		dataCount = count;
		
		if(count == 0)
		{
			GetAllAward.SetActive(false);
			NothingToShow.SetActive(true);
		}
		else
		{
			GetAllAward.SetActive(true);
			NothingToShow.SetActive(false);
		}
	}
	
	/// <summary>
	/// Each credited row has its flag cleared first, so neither this button nor the row's own
	/// button can credit it again while it slides out.
	/// </summary>
	public void GetAllAwardOnClick()
	{
		AudioManger.Instance.Play("ButtonClick");
		
		for(int i=0;i<AwardItemContainer.childCount;i++)
		{
			AwardItemTran = AwardItemContainer.FindChild("AwardItem"+i);
			if(!AwardItemTran.gameObject.activeSelf)
			{
				continue;
			}
			
			AwardItemScript = AwardItemTran.GetComponent<AwardItem>();
			if(!AwardItemScript.CanGetAwardOnClick)
			{
				continue;
			}
			AwardItemScript.CanGetAwardOnClick = false;
			
			// Any type other than "Jewel" is credited as gold, and the amount string must parse as
			// an integer or int.Parse throws.
			if(AwardItemScript.GetAwardType().CompareTo("Jewel")==0)
			{
				PlayerData.Instance.AddJewelByGame(int.Parse(AwardItemScript.GetAwardNum()));
			}
			else
			{
				PlayerData.Instance.AddGoldenByGame(int.Parse(AwardItemScript.GetAwardNum()));
			}
			// The delay of i*0.1s staggers the rows by child index, so row 3 starts 0.3s after row
			// 0; the AwardItem is passed to the completion callback as a parameter.
			HOTween.To(AwardItemTran, AwardItemScript.ShowTime, new TweenParms()
                                .Prop("localPosition", 
                                      new Vector3(800, AwardItemTran.localPosition.y, 0))
                                .Delay(i * 0.1f)
                                .OnComplete(DisActiveItem, AwardItemScript));
		}
		dataCount = 0;
		ScrollableArea.ContentLength = 0;
		
		GetAllAward.SetActive(false);
		
		// The empty tip appears after 1s, while the rows are still sliding out.
		Invoke("ShowNothingToShow", 1.0f);
	}
	
	private void ShowNothingToShow()
	{
		NothingToShow.SetActive(true);
	}
	
	/// <summary>
	/// The AwardItem is unwrapped from the tween parameters, its flag is reset so the row can be
	/// claimed again if it is reactivated, and the row is hidden.
	/// </summary>
	private void DisActiveItem(TweenEvent e)
	{
		AwardItem item = (AwardItem)((object[])e.parms)[0];
		item.CanGetAwardOnClick = true;
		item.gameObject.SetActive(false);
	}
}
