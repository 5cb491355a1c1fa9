using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Button bar at the bottom of a screen. Show drops it onto its layout spot from 200 units above,
/// as UpgradeInfo does with its BottomPart; Hide slides it 200 units down and then turns it off.
/// </summary>
public class UIBottomPartEffect : MonoBehaviour
{
	public float ShowTime = 0.5f;

	private Vector3 LayoutPos;
	private bool HasLayoutPos = false;

	public void Show()
	{
		SaveLayoutPos();
		HOTween.Kill(transform);
		gameObject.SetActive(true);
		transform.localPosition = LayoutPos;
		HOTween.From(transform, ShowTime, new TweenParms().Prop("localPosition", LayoutPos + new Vector3(0, 200, 0)).Ease(EaseType.EaseOutQuart));
	}

	public void Hide()
	{
		SaveLayoutPos();
		HOTween.Kill(transform);
		HOTween.To(transform, ShowTime, new TweenParms().Prop("localPosition", LayoutPos - new Vector3(0, 200, 0)).Ease(EaseType.EaseOutQuart).OnComplete(HideEnd));
	}

	// The first call sees the bar where the layout put it; later calls go back to that spot.
	private void SaveLayoutPos()
	{
		if (!HasLayoutPos)
		{
			LayoutPos = transform.localPosition;
			HasLayoutPos = true;
		}
	}

	private void HideEnd()
	{
		gameObject.SetActive(false);
	}
}
