/*
 * Builds and maintains the mail list. InitData reads the mail count from EMailData and reuses or
 * instantiates a row named "NoticeItem<i>" for each mail. It registers every row in
 * NoticeItemList, lays the rows 135 apart starting at y=250 and sizes the scroll area.
 * ReFreshNoticeData lays the list out again after a mail is removed and rebinds each row to its
 * new index. All row colliders are switched off during a removal and switched back on afterwards.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class EMailDataManage : MonoBehaviour {
	public Transform NoticeItemContainer;
	public tk2dUIScrollableArea ScrollableArea;
	public GameObject NoticeBoard;
	public GameObject NothingToShow;
	public TextMesh NothingText;
	
	private Object NoticeItemObj;
	private Transform NoticeItemTransTemp;
	private EMailItem NoticeItemTemp;
	[HideInInspector]
	public List<EMailItem> NoticeItemList = new List<EMailItem>();
	
	//邮件条目
	private Vector3 FirstNoticeItemPos = new Vector3(0.0f,250.0f,0.0f);
	private float NoticeItemHight = 135.0f;
	/// <summary>
	/// Five rows fit without scrolling, so 7 mails give a scroll length of (7-5)*135 = 270.
	/// </summary>
	private int NoticeVisualItemNum = 5;
	
	//邮件面板
	[HideInInspector]
	public Vector3 NoticeTitleOriginalPos;
	[HideInInspector]
	public Vector3 NoticeContentOriginalPos;	
	[HideInInspector]
	public Vector3 NoticeBoardOldPosition;
	
	[HideInInspector]
	public int dataCount = 0;
	private UIControl UIControlScript;
	
	/// <summary>
	/// This method only handles the empty case; hiding the tip when there are mails is left to the
	/// callers.
	/// </summary>
	public void ShowNothingTip()
	{
		if(dataCount<=0)
		{
			ScrollableArea.ContentLength = 0;
			NothingToShow.SetActive(true);
			NothingText.text = "  暂时没有奖励可领取噢！ ಥ_ಥ";
			NothingText.GetComponent<TextLayer>().ApplyWordEffect();
		}
	}
	
	public void InitData(UIControl uiControl)
	{
		UIControlScript = uiControl;
		// In local mode no mail data is read and only the empty tip is shown.
		if(PlayerData.IsUsingLocal)
		{
			ShowNothingTip();
		}
		else {
		// Any exception while building the list falls through to the catch, which shows the empty
		// tip and logs.
		try {
		NoticeBoardOldPosition = new Vector3(0.0f,0.0f,2.0f);
		NoticeTitleOriginalPos = new Vector3(0.0f,210.0f,2.0f);
		NoticeContentOriginalPos = new Vector3(-285.0f,110.0f,2.0f);
		
		int count =0;
		// The row prefab is loaded once and cached for later calls.
		if(NoticeItemObj==null)
		{
			NoticeItemObj = Resources.Load("UIScene/Award/NoticeItem");
		}
		
		dataCount = EMailData.Instance.GetNoticeDataCount();
		UIControlScript.ChangeAwardNoteNum(dataCount);
		for(int i=0;i<dataCount;i++)
		{
			// Rows left by an earlier call are reused by name; a missing row is instantiated and
			// given that name so the next lookup finds it.
			NoticeItemTransTemp = NoticeItemContainer.FindChild("NoticeItem"+i);
			if(NoticeItemTransTemp == null)
			{
				NoticeItemTransTemp = ((GameObject)Instantiate(NoticeItemObj)).transform;
				NoticeItemTransTemp.parent = NoticeItemContainer;
				NoticeItemTransTemp.gameObject.name = "NoticeItem"+i;
			}
			NoticeItemTemp = NoticeItemTransTemp.GetComponent<EMailItem>();
			NoticeItemTemp.SetData(i);
			
			NoticeItemList.Add(NoticeItemTemp);
			NoticeItemTemp.DataManage = this;
			
			// Row i is placed at y = 250 - 135*i, so i=2 lands at -20.
			NoticeItemTransTemp.localPosition = new Vector3(0,FirstNoticeItemPos.y-NoticeItemHight*count,0);
			NoticeItemTransTemp.localScale = new Vector3(1, 1, 1);
			count++;
		}
		
		if(count==0)
		{
			ShowNothingTip();
		}
		else
		{
			NothingToShow.SetActive(false);
		}
		
		if(count < NoticeVisualItemNum)
		{
			ScrollableArea.ContentLength = 0;
		}
		else
		{
			ScrollableArea.ContentLength = (count - NoticeVisualItemNum) * NoticeItemHight;
		}
		SetAllItemClickEnable(true);
		}catch{
			ShowNothingTip();
			LogCat.Log("have not login");
		}
			
		}
	}
	
	public void ReFreshNoticeData()
	{
		int count = 0;
		
		// The count is read again from EMailData, and NoticeItemList must hold at least this many
		// entries for the indexing below.
		dataCount = EMailData.Instance.GetNoticeDataCount();
		UIControlScript.ChangeAwardNoteNum(dataCount);
		for(int i=0;i<dataCount;i++)
		{
			count++;
			NoticeItemList[i].gameObject.SetActive(true);
			NoticeItemList[i].SetData(i);
			
			// Rows tween into their slots over 0.5s; count-1 equals i here.
			HOTween.To(NoticeItemList[i].transform, 0.5f, new TweenParms().Prop("localPosition", new Vector3(0,FirstNoticeItemPos.y-NoticeItemHight*(count-1),0)));
		}
		if(count==0)
		{
			NothingToShow.SetActive(true);
		}
		else
		{
			NothingToShow.SetActive(false);
		}
		if(count < NoticeVisualItemNum)
		{
			ScrollableArea.ContentLength = 0;
		}
		else
		{
			ScrollableArea.ContentLength = (count - NoticeVisualItemNum) * NoticeItemHight;
		}
		
		// This re-enables the colliders that EMailItem.GetAward disabled.
		SetAllItemClickEnable(true);
	}
	
	public void SetAllItemClickEnable(bool IsEnable)
	{
		// Passing true includes colliders on inactive children.
		BoxCollider[] boxCollider = NoticeItemContainer.GetComponentsInChildren<BoxCollider>(true);
		for(int i=0; i<boxCollider.Length; i++)
		{
			boxCollider[i].enabled = IsEnable;
		}
	}
}
