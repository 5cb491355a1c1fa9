/*
 * Jitters a transform around its starting local position for a set time. Play records the target,
 * origin, duration and radius. LateUpdate then applies a fresh random offset each frame until the
 * time runs out and puts the object back.
 */
using UnityEngine;

public class Shake : MonoBehaviour
{
	private Transform ShakeObject;
	
	private bool IsShake = false;
	private float ShakeAmount;		
	private float ShakeTime;
	
	private Vector3 OrigPos;	
	private float decreaseFactor = 1.0f;
	
	public void Play(float shakeTime,float shakeAmout)
	{
		Play(transform,shakeTime,shakeAmout);
	}
	
	public void Play(Transform shakeObj,float shakeTime,float shakeAmout)
	{
		ShakeObject = shakeObj;
		OrigPos = ShakeObject.localPosition;
		ShakeTime = shakeTime;
		ShakeAmount = shakeAmout;
		
		IsShake = true;
	}
	
	public void Stop()
	{
		// Only clears the flag, leaving the object at its last offset.
		IsShake = false;
	}
	
	void LateUpdate()
	{
		// A zero deltaTime, as with a time scale of 0, pauses the shake without using up its time.
		if (IsShake && Time.deltaTime != 0)
		{
			if(ShakeTime > 0)
			{
				ShakeObject.localPosition = OrigPos + (Vector3)(Random.insideUnitCircle * ShakeAmount);
				ShakeTime -= Time.deltaTime * decreaseFactor;
			}
			else
			{
				ShakeTime = 0.0f;
				IsShake = false;
				ShakeObject.localPosition = OrigPos;
			}
		}
	}	
}
