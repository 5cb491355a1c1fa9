/*
 * Drives a two-state slide switch. SetToggleState snaps the knob to one of two local positions
 * with no animation. ToggleButton animates the knob across, and when the tween completes,
 * ToggleEnd saves the state to PlayerData and starts or stops music.
 */
using UnityEngine;
using Holoville.HOTween;

public class ToggleButtonControl : MonoBehaviour 
{
	public Transform Toggle;
	
	private float ToggleTime=0.4f;
	private bool StateOn=true;
	
	private Vector3 StateOnPos=new Vector3(92,0,0);
	private Vector3 StateOffPos=new Vector3(168,0,0);
	
	
	public void SetToggleState(bool stateOn)
	{
		StateOn=stateOn;
		if(StateOn){
			Toggle.localPosition=StateOnPos;
		}else{
			Toggle.localPosition=StateOffPos;
		}
	}
	private void ToggleButton()
	{
		AudioManger.Instance.Play("ButtonClick");
		if(StateOn){
			HOTween.To(Toggle, 
				ToggleTime, 
				new TweenParms()
				.Prop("localPosition",StateOffPos)
				.OnComplete(ToggleEnd)
				.Ease(EaseType.EaseOutBounce)
				);
		}else{
			HOTween.To(Toggle, 
				ToggleTime, 
				new TweenParms()
				.Prop("localPosition",StateOnPos )
				.OnComplete(ToggleEnd)
				.Ease(EaseType.EaseOutBounce)
				);
		}
		// The flag flips as soon as the tween starts rather than when it ends, so ToggleEnd
		// already reads the new state.
		StateOn=!StateOn;
	}
	
	private void ToggleEnd()
	{
		// Only a GameObject named exactly MusicToggle controls music; any other name is handled as
		// the sound-effect switch.
		if(name.CompareTo("MusicToggle")==0){
			if(!StateOn)
				AudioManger.Instance.StopMusic();
			PlayerData.Instance.SetMusicOn(StateOn);
			
			if(StateOn)
				AudioManger.Instance.PlayMusic("Background");
		}else{
			PlayerData.Instance.SetSoundEffectOn(StateOn);
		}
	}
}
