/*
 * On SureOnClick, opens a fixed external page in the browser and then quits the application.
 */
using UnityEngine;

public class LimitApp : MonoBehaviour {
	void SureOnClick () {
		
		Application.OpenURL("http://openbox.mobilem.360.cn/index/d/sid/2303876");
		Application.Quit();	
	}
}
