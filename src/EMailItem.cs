/*
 * One mail row: SetData binds it to a mail index and shows the title, the content and a gold or
 * jewel icon. GetAward credits the reward, marks the mail as collected, removes the row from the
 * manager's list and disables clicks on every row. It then slides the row off, destroys it and
 * asks the manager to lay out the remaining rows.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class EMailItem : MonoBehaviour {
	public TextMesh Title;
	public TextMesh Content;
	public tk2dSprite TypeSprite;
	
	[HideInInspector]
	public EMailDataManage DataManage;
	private int index;
	
	public void SetData(int index)
	{
		this.index=index;
		SetTitle(EMailData.Instance.GetNoticeTitle(index));
		SetContent(EMailData.Instance.GetNoticeContent(index));
		
		SetTypeSprite(EMailData.Instance.GetAwardId(index));
	}
	
	private void SetTitle(string title)
	{
		Title.text = title;
	}
	
	private void SetContent(string content)
	{
		Content.text = content;
	}
	
	private void SetTypeSprite(int Type)
	{
		// A type other than 1 or 2 leaves the sprite unchanged.
		if(Type == 1)
		{
			TypeSprite.SetSprite("golden");
		}
		else if(Type == 2)
		{
			TypeSprite.SetSprite("jewel");
		}
	}
	
	public void GetAward()
	{
		AudioManger.Instance.Play("ButtonClick");
		
		if(EMailData.Instance.GetAwardId(index) == 1)
		{//1：金币 2：宝石
			PlayerData.Instance.AddGoldenByGame(EMailData.Instance.GetAwardCount(index));
		}
		else if(EMailData.Instance.GetAwardId(index) == 2)
		{
			PlayerData.Instance.AddJewelByGame(EMailData.Instance.GetAwardCount(index));
		}
		// The mail is recorded as collected whatever its award id.
		EMailData.Instance.AddAwardGottenMailIdList(index);
		DataManage.NoticeItemList.Remove(this);
		// With every collider off, no other row can be collected until ReFreshNoticeData turns
		// them back on.
		DataManage.SetAllItemClickEnable(false);
		StartCoroutine("DeleteItem");
	}
	
	private IEnumerator DeleteItem()
	{
		HOTween.To(transform, 0.3f, new TweenParms().Prop("position",new Vector3(1000,transform.position.y,2.0f)));
		// The 0.31s wait runs just past the 0.3s slide before the row is destroyed; the list no
		// longer contains this row when the layout runs again.
		yield return new WaitForSeconds(0.31f);
		Destroy(gameObject);
		DataManage.ReFreshNoticeData();
	}
}
