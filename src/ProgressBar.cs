/*
 * Moves the end marker of a green bar and a blue bar to positions mapped linearly from a 0 to 1
 * progress.
 */
using UnityEngine;
using Holoville.HOTween;

public class ProgressBar : MonoBehaviour {
	public GameObject GreenBarEnd;
	public GameObject BlueBar;
	
	public float GreenBarFrom ;
	public float GreenBarTo ;
	
	public float BlueBarFrom ;
	public float BlueBarTo ;
    //初始化进度
    public void SetGreenBar(float Progress)
    {
		// Out-of-range values are only logged and are still applied, so they place the marker
		// outside From..To.
		if(Progress <0 || Progress > 1)
		{
			LogCat.LogError("out of progress");
		}
		// x = From + (To - From) * progress: From -50, To 150 and progress 0.25 give 0. The marker
		// tweens there over 0.8 s.
		float realLenth = GreenBarTo - GreenBarFrom;	
        realLenth *= Progress;
		float toX = realLenth + GreenBarFrom;
		HOTween.To(GreenBarEnd.transform,0.8f,new TweenParms().Prop("localPosition",new Vector3(toX,0,0)));
    }

    public void SetBlueBar(float Progress)
    {
		if(BlueBar == null)
		{
			return;
		}
		// Reactivates the bar, undoing DisableBlueBar.
		BlueBar.SetActive(true);
		
		if(Progress <0 || Progress > 1)
		{
			LogCat.LogError("out of progress");
		}
        
		float realLenth = BlueBarTo - BlueBarFrom;
        realLenth *= Progress;
		float toX = realLenth + BlueBarFrom;
		HOTween.To(BlueBar.transform,0.8f,new TweenParms().Prop("localPosition",new Vector3(toX,0,0)));
    }
	
	public void DisableBlueBar(){
		BlueBar.SetActive(false);
	}
	

	
}
