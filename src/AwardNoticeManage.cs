/*
 * Switches between an award tab and a notice (mail) tab. The tab being opened gets its highlight
 * and box, the other tab's highlight and box are hidden, and only the other tab's button accepts
 * clicks. Enabling this object always opens the notice tab. Both data managers are read from the
 * same GameObject as this component.
 */
using UnityEngine;
using Holoville.HOTween;

public class AwardNoticeManage : MonoBehaviour {
	public GameObject AwardLight;
	public GameObject NoticeLight;
	
	public GameObject AwardBox;
	public GameObject NoticeBox;
	
	/// <summary>
	/// Each flag is true only when its tab is not the current one, so clicking the current tab
	/// plays the error sound instead.
	/// </summary>
	private bool AwardCanBeClick;
	private bool NoticeCanBeClick;
	
	private Vector3 RightHidePos = new Vector3(1000,0.0f,0.0f);
	private Vector3 LeftHidePos = new Vector3(-1000,0.0f,0.0f);
	private float ShowTime = 0.4f;
	
	public void InitAwardNoticeData()
	{
	}

	private void OnEnable()
	{
		ShowNotice();
	}

	private void AwardChooseOnClick()
	{
		if(!AwardCanBeClick)
		{
			AudioManger.Instance.Play("ClickError");
			return;
		}
		AudioManger.Instance.Play("ButtonClick");
		ShowAward();
		// HOTween.From animates from LeftHidePos (-1000) to the origin that ShowAward just set, so
		// the award box slides in from the left.
		HOTween.From(AwardBox.transform, ShowTime, new TweenParms().Prop("localPosition", LeftHidePos));
	}
	
	private void NoticeChooseOnClick()
	{
		if(!NoticeCanBeClick)
		{
			AudioManger.Instance.Play("ClickError");
			return;
		}
		AudioManger.Instance.Play("ButtonClick");
		ShowNotice();
		// This one starts at x=1000, so the notice box enters from the right.
		HOTween.From(NoticeBox.transform, ShowTime, new TweenParms().Prop("localPosition", RightHidePos));
	}
	
	private void ShowAward()
	{
		AwardCanBeClick = false;
		NoticeCanBeClick = true;
		AwardLight.SetActive(true);
		NoticeLight.SetActive(false);
		
		AwardBox.transform.localPosition = new Vector3(0,0,0);
		AwardBox.SetActive(true);
		NoticeBox.SetActive(false);
		GetComponent<AwardDataManage>().ShowNothingTip();
	}
	
	private void ShowNotice()
	{
		AwardCanBeClick = true;
		NoticeCanBeClick = false;
		NoticeLight.SetActive(true);
		AwardLight.SetActive(false);
		
		NoticeBox.transform.localPosition = new Vector3(0,0,0);
		NoticeBox.SetActive(true);
		AwardBox.SetActive(false);
		
		GetComponent<EMailDataManage>().ShowNothingTip();
	}
}
