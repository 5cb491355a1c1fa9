/*
 * Bridges in-app payment to the Android activity. The lazily created singleton gets the current
 * Unity activity when enabled. Pay sends a charge code, this object's name and the callback method
 * name to that activity, and the activity's reply reaches CallBack, which runs the stored handler
 * once.
 */
using UnityEngine;

public class PayManage : MonoBehaviour {

	private static PayManage instance;

	private AndroidJavaClass androidJC;
	private AndroidJavaObject androidJO;

	private string AppId = "YOUR_APP_ID";
	private string AppKey = "YOUR_APP_KEY";

	// 计费点
	string[] QiangMMPayCode = { "30000881097205", "30000881097204", "30000881097203", "30000881097202", "30000881097201" };

	/// <summary>
	/// 实体实例
	/// </summary>
	public static PayManage Instance
	{

		get
		{
			
			if (instance == null)
			{
				// An instance already in the scene is reused, so only a newly created object is
				// kept across scene loads.
				instance = FindObjectOfType(typeof(PayManage)) as PayManage;

				if (instance == null)
				{
					GameObject obj = new GameObject("PayManage");
					instance = obj.AddComponent(typeof(PayManage)) as PayManage;
					DontDestroyOnLoad(obj);
				}
			}
			return instance;
		}
	}

	/// <summary>
	/// 启用时，初始化
	/// </summary>
	void OnEnable()
	{
		AndroidInit();
	}

	private void AndroidInit()
	{
		androidJC = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		androidJO = androidJC.GetStatic<AndroidJavaObject>("currentActivity");
		// Pay depends on androidJO being set here, so it must not run before this component has
		// been enabled.
		androidJO.Call("JustInit", "JustInit");
	}



	public void Pay(int jewelId, PayCallBack paycallback)
	{
		// Each call replaces any pending handler, so only the latest purchase is answered.
		payCallBack = paycallback;

		// jewelId is 1-based: jewelId 1 picks index 0, and values outside 1 to 5 throw; the object
		// and method names tell the Java side where to reply.
		androidJO.Call("Pay", QiangMMPayCode[jewelId-1],gameObject.name,"CallBack");
		
	}

	/// <summary>
	/// 回调
	/// </summary>
	/// <param name="result"></param>
	void CallBack(string result)
	{

		if (payCallBack != null) {
			
			payCallBack(result);
			// Cleared after use so a repeated reply does not reach the same handler twice.
			payCallBack = null;
		}
	}

	// 支付回调
	public delegate void PayCallBack(string result);
	event PayCallBack payCallBack;
}
