/*
 * Detail panel for one mail. InitNoticeBoard slides the shared NoticeBoard in from x=800, tweens
 * the list rows off to x=-800, and fills in the title, content and award icon and count from
 * EMailData. GetAwardOnClick credits the mail's gold or jewels, records the mail id as collected
 * and closes the board. noticeDataManage must be assigned, and its InitData must have run, before
 * InitNoticeBoard is called.
 */
using UnityEngine;
using Holoville.HOTween;

public class EMailBoard : MonoBehaviour {
	public TextMesh NoticeTitle;
	public TextMesh NoticeContent;
	
	public GameObject Award;
	public tk2dSprite AwardTypeSprite;
	public tk2dTextMesh AwardCount;
	
	public GameObject GetAwardBtn;
	/// <summary>
	/// The award id codes used by EMailData are 0 for none, 1 for gold and 2 for jewels.
	/// </summary>
	private const int NoAwardId = 0;
	private const int GoldenAwardId = 1;
	private const int JewelAwardId = 2;
	
	[HideInInspector]
	public EMailDataManage noticeDataManage;
	private EMailItem NoticeItemScript;
	[HideInInspector]
	public int NoticeContentLength;
	
	private Vector3 NoticeBoardOldPos;
	private int NoticeTextHeight;
	private string NoticeContentText;
	private int NoticeItemId;
	
	//邮件条目
	private Vector3 FirstNoticeItemPos = new Vector3(0.0f,214.0f,0.0f);
	private float NoticeItemHight = 145.0f;
	
	public void InitNoticeBoard(int noticeItemId)
	{
		NoticeItemId = noticeItemId;
		NoticeBoardOldPos = noticeDataManage.NoticeBoardOldPosition;
		
		// The board is first placed at x=800 and then tweened back to its stored position, so it
		// slides in from the right over 0.5s.
		noticeDataManage.NoticeBoard.transform.localPosition = new Vector3(800,NoticeBoardOldPos.y,NoticeBoardOldPos.z);
		noticeDataManage.NoticeBoard.SetActive(true);
		HOTween.To(noticeDataManage.NoticeBoard.transform, 0.5f, new TweenParms().
						Prop("localPosition", NoticeBoardOldPos));
		
		if(NoticeItemScript==null)
		{
			NoticeItemScript = FindObjectOfType(typeof(EMailItem)) as EMailItem;
		}
		
		int count = 0;
		// count numbers only the non-null rows, so each row's slot skips destroyed ones. The third
		// surviving row tweens to (-800, 214-290 = -76).
		for(int i=0;i<noticeDataManage.dataCount;i++)
		{
			if(noticeDataManage.NoticeItemList[i].gameObject!=null)
			{
				count++;
				HOTween.To(noticeDataManage.NoticeItemList[i].transform, 0.5f, new TweenParms().
						Prop("localPosition", new Vector3(-800,FirstNoticeItemPos.y-NoticeItemHight*(count-1),0)));
			}
		}
		
		NoticeTitle.text = EMailData.Instance.GetNoticeTitle(noticeItemId);
		NoticeTitle.GetComponent<TextLayer>().ApplyWordEffect();
		
		NoticeContentText = EMailData.Instance.GetNoticeContent(noticeItemId);
		NoticeContentLength = NoticeContentText.Length;
		
		NoticeContent.text = NoticeContentText;
		NoticeContent.GetComponent<TextLayer>().ApplyWordEffect();
		
		int Id = EMailData.Instance.GetAwardId(noticeItemId);
		// An id other than 0, 1 or 2 still shows the award, but the icon keeps whatever sprite it
		// had before.
		if(Id != NoAwardId)
		{
			if(Id == GoldenAwardId)
			{
				AwardTypeSprite.SetSprite("golden");
			}
			else if(Id == JewelAwardId)
			{
				AwardTypeSprite.SetSprite("jewel");
			}
			Award.SetActive(true);
			AwardCount.text = EMailData.Instance.GetAwardCount(noticeItemId).ToString();
			AwardCount.Commit();
		}
		else
		{
			Award.SetActive(false);
		}
	}
	
	private void CloseNoticeBoardOnClick()
	{
		CloseNoticeBoard();
	}
	
	private void GetAwardOnClick()
	{
		AudioManger.Instance.Play("ButtonClick");
		// An award id other than 1 or 2 credits nothing and records nothing, but the board still
		// closes.
		if(EMailData.Instance.GetAwardId(NoticeItemId) == GoldenAwardId)
		{
			PlayerData.Instance.AddGoldenByGame(EMailData.Instance.GetAwardCount(NoticeItemId));
			EMailData.Instance.AddAwardGottenMailIdList(NoticeItemId);
		}
		else if(EMailData.Instance.GetAwardId(NoticeItemId) == JewelAwardId)
		{
			PlayerData.Instance.AddJewelByGame(EMailData.Instance.GetAwardCount(NoticeItemId));
			EMailData.Instance.AddAwardGottenMailIdList(NoticeItemId);
		}
		CloseNoticeBoard();
	}
	
	/// <summary>
	/// The method returns early if the board is already inactive in the hierarchy, so the sound and
	/// tweens run only once per open.
	/// </summary>
	public void CloseNoticeBoard()
	{
		if(!gameObject.activeInHierarchy)
		{
			return;
		}
		
		AudioManger.Instance.Play("ButtonClick");
		// Kill stops any tweens still running on the title and content transforms.
		HOTween.Kill(NoticeTitle.transform);
		HOTween.Kill(NoticeContent.transform);
		
		MoveNoticeBoard();
	}
	
	private void MoveNoticeBoard()
	{
		HOTween.To(transform, 0.5f, new TweenParms()
		           .Prop("localPosition", new Vector3(800, transform.localPosition.y, 0)));
		
		// The object is deactivated in the same call that starts the tween, so the board
		// disappears at once.
		gameObject.SetActive(false);
	}
}
