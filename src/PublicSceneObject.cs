/*
 * Saves player data whenever the app is paused or this component is disabled, and raises a static
 * event on Escape (the Android back key) unless IsReceiveAndroidBackKeyEvent is false.
 */
using UnityEngine;

public class PublicSceneObject : MonoBehaviour {

	public delegate void AndroidBackKeyEventHandler();

	/// <summary>
	/// 返回键事件
	/// </summary>
	public static event AndroidBackKeyEventHandler AndroidBackKeyEvent;

	public static bool IsReceiveAndroidBackKeyEvent = true;
	
	// 保存所有数据
	void SaveAllData(){
		PlayerData.Instance.SaveData();
		PlayerData.Instance.SaveNetData();
	}
	// 当游戏暂停或者继续的时候。
	void OnApplicationPause(bool pauseStatus) {
		if (pauseStatus) {//暂停
			Application.targetFrameRate = 0;
			SaveAllData();
		}else {//继续
			// On resume a 30 fps cap is set again.
			Application.targetFrameRate = 30;
		}
	}
	
	void OnDisable() {
		SaveAllData();
	}
		
	// 更新
   	void Update(){
		if (Input.GetKeyDown(KeyCode.Escape) && IsReceiveAndroidBackKeyEvent && AndroidBackKeyEvent != null)
			AndroidBackKeyEvent();
	}
}
