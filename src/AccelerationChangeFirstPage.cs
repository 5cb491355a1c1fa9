/*
 * Moves the allaround transform by adding device tilt every frame, with the running offset clamped
 * to ±350 horizontally and ±640 vertically.
 */
using UnityEngine;

public class AccelerationChangeFirstPage : MonoBehaviour {
	
	public Transform leftrigth;
	public Transform allaround;
	private float x;
	private float y;
	
	void Update () {
		x += Input.acceleration.x * 30;
		y += Input.acceleration.y * 30;
		if(x < -350)
			x = -350;
		else if(x > 350)
			x = 350;
		if(y < -640)
			y = -640;
		else if(y > 640)
			y = 640;
		allaround.localPosition = new Vector3(x,y,0);
	}
}
