/*
 * Shows a fraction by clipping a sprite's right edge, set directly or tweened from empty to the
 * clamped value over 1.2 seconds.
 */
using UnityEngine;
using Holoville.HOTween;

public class TaskProgressBar : MonoBehaviour 
{
	public tk2dClippedSprite UpBar;

	float ShowTime = 1.2f;

	public void SetPercent(float percent)
	{
		percent = Mathf.Clamp(percent,0,1);
		UpBar.clipTopRight = new Vector2(percent, 1);
	}

	public void SetPercentWithEffect(float percent)
	{
		UpBar.clipTopRight = new Vector2(0, 1);

		percent = Mathf.Clamp(percent,0,1);
		// With time scale 0 the tween uses time-scale-independent updates so the bar still fills
		// while paused.
		if(Time.timeScale == 0)
		{
			HOTween.To (UpBar, ShowTime, new TweenParms().Prop ("clipTopRight", new Vector2(percent, 1)).UpdateType (UpdateType.TimeScaleIndependentUpdate));
		}
		else
		{
			HOTween.To (UpBar, ShowTime, new TweenParms().Prop ("clipTopRight", new Vector2(percent, 1)));
		}	
	}

	public void Stop()
	{
		HOTween.Kill(UpBar);
	}
}
