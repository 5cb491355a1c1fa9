/*
 * Shows and hides a notice object for an empty award list, sets its TextMesh text, and plays a
 * HOTween scale tween each time it is shown.
 */
using UnityEngine;
using Holoville.HOTween;


public class AwardNoticeEmpty : MonoBehaviour
{
	/// <summary>
	/// Scale holds the local scale captured in Start, so it is only meaningful once Start has run.
	/// </summary>
	private Vector3 Scale ;//用于保存原本的大小

    public TextMesh EmptyText;	//空提示文字

	/// <summary>
	/// 初始化
	/// </summary>
    void Start()
    {
		//保存初始大小
		Scale = transform.localScale ;

    }	

	
	public void ShowAwardItemEmpty()
	{   
		gameObject.SetActive(true);
		ScaleChange();
	}

	public void HideAwardItemEmpty()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// 设置空提示文字
	/// </summary>
	public void SetEmptyText(string textStr)
	{
		EmptyText.GetComponent<TextMesh>().text = textStr;
	}
    
    void ScaleChange()
    {
        // Starts a half-second EaseInExpo tween toward scale (2,2,0), then at once writes back the
        // scale saved in Start.
        HOTween.To(transform, 0.5f, new TweenParms().Prop("localScale", new Vector3(2f, 2f, 0f)).Ease(EaseType.EaseInExpo));
        transform.localScale = Scale;
    }
}
