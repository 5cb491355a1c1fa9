/*
 * Pops a small notice board in at a given local position, shows a localized message, and scales it
 * back out before switching it off.
 */
using UnityEngine;
using Holoville.HOTween;
public class LevelLockBoard : MonoBehaviour {
	
	
	public EasyFontTextMesh LevelNum;

	
	/// <summary>
	/// Shows the message for text id 2105, with every "N" in it replaced by LockLevel.
	/// </summary>
	public void Show(int LockLevel , Vector3 pos){
		
		transform.localPosition = pos;
		gameObject.gameObject.SetActive(true);
		LevelNum.Text = TutorialDiaData.Instance.GetWorld(2105).Replace("N",LockLevel.ToString());
		
		// Starts from zero scale so the first tween grows the board from nothing.
		transform.localScale = Vector3.zero;
		
		// Kills earlier tweens on this transform, so a hide tween still pending from a previous
		// call cannot switch off the board shown now.
		HOTween.Kill(transform);
		// Both tweens ignore time scale, so the board still animates while the game is paused.
		HOTween.To(transform,0.5f,new TweenParms().Prop("localScale",Vector3.one).UpdateType(UpdateType.TimeScaleIndependentUpdate));
		// The hide tween starts 2.6 s after the grow tween and runs 0.5 s; its OnComplete
		// deactivates the board.
		HOTween.To(transform,0.5f,new TweenParms().Prop("localScale",Vector3.zero).UpdateType(UpdateType.TimeScaleIndependentUpdate).Delay(2.6f).OnComplete(ShowComplete));
		
		
	}
	
	public void WeaponShow(int BaseId, Vector3 pos){
		int type = IDTool.GetWeaponType(BaseId);
		transform.localPosition = pos;
		gameObject.gameObject.SetActive(true);
		LevelNum.Text = TutorialDiaData.Instance.GetWorld(2400+type);
				
		transform.localScale = Vector3.zero;
		
		HOTween.Kill(transform);
		HOTween.To(transform,0.5f,new TweenParms().Prop("localScale",Vector3.one).UpdateType(UpdateType.TimeScaleIndependentUpdate));
		HOTween.To(transform,0.5f,new TweenParms().Prop("localScale",Vector3.zero).UpdateType(UpdateType.TimeScaleIndependentUpdate).Delay(2.6f).OnComplete(ShowComplete));
	}
	
	
	/// <summary>
	/// Runs only from the hide tween's OnComplete.
	/// </summary>
	void ShowComplete(){
		gameObject.SetActive(false);
	}
	
}
