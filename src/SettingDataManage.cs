/*
 * Fills the settings box: sets the music and sound-effect toggles from the saved player flags,
 * builds a multi-line info block from APPData values into InfoText, and shows the current network
 * user's objectId unless PlayerData.IsUsingLocal is set.
 */
using UnityEngine;
using System.Text;
using cn.bmob.io;

public class SettingDataManage : MonoBehaviour 
{
	public ToggleButtonControl MusicToggle;
	public ToggleButtonControl SoundEffectToggle;
	
	public Transform InfoText;
	public TextMesh PlayerIDText;
	
	public void InitSettingData()
	{
		MusicToggle.SetToggleState(PlayerData.Instance.GetMusicOn());
		SoundEffectToggle.SetToggleState(PlayerData.Instance.GetSoundEffectOn());
		

		StringBuilder str=new StringBuilder();
		str.Append("版本号：");
		str.Append(APPData.Instance.GetAppVersion() );
		str.Append("\n");
		str.Append( APPData.Instance.GetDeveloper());
		str.Append("\n");
		str.Append( APPData.Instance.GetRelease() );
		str.Append("\n");
		str.Append("客服电话：");
		str.Append( APPData.Instance.GetServicePhone());
		str.Append("\n");
		str.Append("客服邮箱：");
		str.Append( APPData.Instance.GetServiceEmail() );
		
		InfoText.GetComponent<TextMesh>().text=str.ToString();
		
		
		if(!PlayerData.IsUsingLocal){

			// Any exception from reading the user id or applying the text effect is caught and
			// only logged, so PlayerIDText keeps whatever text it already had.
			try{
				PlayerIDText.text=BmobUnityNet.Instance.MyGameUser.objectId.ToString();
				PlayerIDText.GetComponent<TextLayer>().ApplyWordEffect();
			}catch{
				LogCat.Log("NoUseInfo");
			}
		}
	}
}
