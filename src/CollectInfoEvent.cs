/*
 * Reports analytics events. SendEvent flattens its string arguments into one key-value text and
 * writes it through BmobUnityNet. It then forwards the event to the current Android activity's
 * SendEvent method once for each enabled flag. Exceptions from either reporting channel are caught
 * and do not reach the caller.
 */
using UnityEngine;
using System.Text;

public class CollectInfoEvent {	
	
	private static bool Is_Umeng_Event = true;
	private static bool Is_Aliyu_Event = false;
	private static bool Is_Youshu_Event = true;
	
	public enum EventType
	{
		Purchase_Jewel,
		Buy_Golden,
		Selected_Skill,
		Unlock_Skill,
		Upgrade_Skill,
		Upgrade_Base,
		Player_Reborn,
		Enemy_AllKill,
		Create_Base,
		Level_End,
		Achievement_Get,
		Pay_Success,
		Pay_Fail,
		SignIn,
		Level_Finish_5,
		Level_Finish_10,
		Level_Finish_15,
		Level_Finish_20,
		Level_Finish_25,
		Level_Finish_30,
		Level_Finish_35,
		Level_Finish_40,
		StartGameStory_Begin,
		StartGameStory_End,
		LevelOne,
		LevelTwo,
	}
	
	private static AndroidJavaClass ajc;
	private static AndroidJavaObject ajo;
	
	/// <summary>
	/// Arguments are read as pairs, so ("A","1","B","2") becomes "A-1|B-2": even indexes append a
	/// key, a dash and its value, and odd indexes add a bar except at the last index.
	/// </summary>
	public static void SendEvent(EventType eventType, params string[] event_params)
	{
		StringBuilder sb = new StringBuilder();
		
		if(null != event_params && 0 != event_params.Length)
		{
			for(int i = 0; i < event_params.Length; i++)
			{
				if (i % 2 == 0)
				{
					sb.Append(event_params[i]).Append("-").Append(event_params[i + 1]);
				}
				else if ( i != event_params.Length - 1)
				{
					sb.Append("|");
				}
			}
		}
		else
		{
			sb.Append(string.Empty);
		}
		
		try
		{
			BmobUnityNet.Instance.WriteEventData(eventType.ToString(), sb.ToString());
		}
		catch
		{
			LogCat.Log("soem problem with bmob network");
		}
		
		try
		{
			// The Java class and activity handles are cached in static fields and are created only
			// on the first call that reaches this point.
			if(null == ajc)
				ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			
			if(null == ajo)
				ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity");
			
			// The first call sends the name and the parameter text; the second sends only the
			// name.
			if(Is_Umeng_Event)
			ajo.Call("SendEvent", new object[]{eventType.ToString(), sb.ToString()});
			if(Is_Youshu_Event)
			ajo.Call("SendEvent", new object[]{eventType.ToString()});
		}
		catch
		{
		}
	}
}
