/*
 * Resizes two sliced sprite bars to show fractions, tweening each bar's width over 0.8 seconds
 * while keeping its current height; the blue bar can also be hidden.
 */
using UnityEngine;
using Holoville.HOTween;

public class DetailProgress : MonoBehaviour
{
	public tk2dSlicedSprite GreenBar;
	public tk2dSlicedSprite BlueBar;
	
	private float GreenStartX = 30f;
	private float GreenEndX = 170f;
	private float BlueStartX = 15f;
	private float BlueEndX = 155f;
	
	// 设置绿条的百分比
	public void SetGreenBar (float Progress)
	{		
		if (Progress < 0 || Progress > 1) 
		{
			LogCat.LogError ("out of progress");
		}
		float Y = GreenBar.dimensions.y;
		// Maps 0..1 linearly onto 30..170, e.g. 0.5 gives 30 + 0.5 * 140 = 100; the blue bar does
		// the same over 15..155.
		float X = GreenStartX + Progress * (GreenEndX - GreenStartX);
		
		HOTween.To(GreenBar, 0.8f, new TweenParms().Prop ("dimensions", new Vector2(X, Y)));
	}
	
	// 设置蓝条的百分比
	public void SetBlueBar (float Progress)
	{
		if (Progress < 0 || Progress > 1) 
		{
			LogCat.LogError ("out of progress");
		}
		// Without a blue bar the call does nothing after the range check.
		if (BlueBar == null) 
		{
			return;
		}
		float Y = BlueBar.dimensions.y;
		float X = BlueStartX + Progress * (BlueEndX - BlueStartX);
		
		HOTween.To(BlueBar, 0.8f, new TweenParms().Prop ("dimensions", new Vector2(X, Y)));
	}
	
	// 关闭蓝条
	public void DisableBlueBar ()
	{
		BlueBar.gameObject.SetActive (false);
	}
}
