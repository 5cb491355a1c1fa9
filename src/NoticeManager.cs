/*
 * Shows server notices one at a time before the game loads. ShowNotice takes the list from
 * BmobUnityNet; with no notices it goes straight to LoadingPage.LoadGame. Otherwise it slides the
 * panel in from the left and then fades in a dimmed backboard. Each confirm click fades the
 * backboard out and either shows the next notice with the same slide or, after the last one, hides
 * the panel and calls LoadGame.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;

public class NoticeManager : MonoBehaviour {
	public TextMesh Title;
	public TextMesh Content;
	
	public GameObject BackBoard;

	private int NoticeIndex = 0;
	
	List<BmobUnityNet.NetNoticData> NoticeList;

	// Use this for initialization
	void Start () {
		
	}
	
	public void ShowNotice()
	{
		NoticeList = BmobUnityNet.Instance.NoticeList;
		if(null == NoticeList || 0 == NoticeList.Count)
		{
			LoadingPage loadingPage = Object.FindObjectOfType<LoadingPage>();
			loadingPage.LoadGame();
			return;
		}
		
		gameObject.SetActive(true);
		
		this.transform.localPosition = Vector3.zero;
		// HOTween.From places the panel at x -1000 and animates it back to the zero position set
		// just before.
		HOTween.From(this.transform, 0.6f, 
		new TweenParms().
		Prop("localPosition", new Vector3(-1000f,0f,0f)).
		Ease(EaseType.EaseInOutBack).
		OnComplete(ShowBackBoard));
		
		SetOneNoticeData(0);
	}
	
	private void ShowBackBoard()
	{
		BackBoard.GetComponent<tk2dSprite>().color = new Color(1f,1f,1f,0f);
		BackBoard.SetActive(true);
		
		HOTween.To(BackBoard.GetComponent<tk2dSprite>(), 0.4f, 
			new TweenParms().
			Prop("color", 
			new Color(1f,1f,1f,0.6f)).
			UpdateType(UpdateType.TimeScaleIndependentUpdate));
	}
	
	private void HideBackBoard()
	{
		HOTween.To(BackBoard.GetComponent<tk2dSprite>(), 0.4f, 
			new TweenParms().
			Prop("color", 
			new Color(1f,1f,1f,0f)).
			OnComplete(HideBackBoardCallBack));
	}
	
	private void HideBackBoardCallBack()
	{
		BackBoard.SetActive(false);
	}
	
	private void SetOneNoticeData(int index)
	{
		Title.text = NoticeList[index].Title;
		Title.GetComponent<TextLayer>().ApplyWordEffect();
		Content.text = NoticeList[index].Content;	
		Content.GetComponent<TextLayer>().ApplyWordEffect();
	}
	
	public void SureOnClick()
	{
		AudioManger.Instance.ButtonClick();
		
		HideBackBoard();
		
		// With 3 notices, clicks at index 0 and 1 advance; the click at index 2 equals Count - 1
		// and ends the sequence.
		if(NoticeIndex >= NoticeList.Count - 1)
		{
			gameObject.SetActive(false);
			LoadingPage loadingPage = Object.FindObjectOfType<LoadingPage>();
			loadingPage.LoadGame();
			return;
		}
		else
		{
			NoticeIndex++;
			SetOneNoticeData(NoticeIndex);
		}
		this.transform.localPosition = Vector3.zero;
		HOTween.From(this.transform, 0.6f, 
		new TweenParms().
		Prop("localPosition", new Vector3(-1000f,0f,0f)).
		 Ease(EaseType.EaseInOutBack).
		OnComplete(ShowBackBoard));
	}
}
