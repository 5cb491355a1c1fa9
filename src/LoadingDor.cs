/*
 * Runs the sliding-door transition that hides scene loads. CloseDor slides two door halves shut,
 * shows a random tip and fires BeforeCloseDor. LoadScene then waits a second and loads the next
 * scene asynchronously, while LateUpdate moves the tank marker with the load progress. When the
 * new scene arrives, OnLevelWasLoaded calls OpenDor, which slides the halves apart, hides them and
 * fires AfterOpenDor. The door state is static, so other code can read it without a reference.
 */
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;
using System.Collections;

public class LoadingDor : MonoBehaviour
{
	public GameObject dor_up;
	public GameObject dor_down;
	public Transform LoadingBar;
	public Transform LoadingTank;
	public Transform LoadingTextPoints;
	public GameObject LoadingTip;

	private Vector3 CloseedUpPos = new Vector3(0, 268f, 0);
	private Vector3 CloseedDownPos = new Vector3(0, -313f, 0);
	private Vector3 OpenedUpPos = new Vector3(0, 1039f, 0);
	private Vector3 OpenedDownPos = new Vector3(0, -967f, 0);

	private static DoorState curDoorState = DoorState.Opened;
	public static DoorState CurDoorState
	{
		get { return curDoorState; }	
	}

	public static event AfterOpenDorHandler AfterOpenDor;
	public static event BeforeCloseDorHandler BeforeCloseDor;
	
	public delegate void AfterOpenDorHandler();
	public delegate void BeforeCloseDorHandler();
	
	private AsyncOperation Async;
	/// <summary>
	/// These static flags outlive instances. JustLoadOnce lets only the first enabled instance
	/// start the background music and survive scene loads. MoveOnce starts the endless bar and dot
	/// loops a single time, because those loops never stop.
	/// </summary>
	private static bool JustLoadOnce = true;
	private static bool MoveOnce = true;
	
	private void OnEnable()
	{		
		if(JustLoadOnce)
		{
			AudioManger.Instance.PlayMusic("Background");
			JustLoadOnce = false;
			DontDestroyOnLoad(this.gameObject);
		}
	}
		
	/// <summary>
	/// Clearing Async stops LateUpdate from moving the tank marker, and the time scale is set back
	/// to normal whatever the previous scene left it at.
	/// </summary>
	void OnLevelWasLoaded()
	{
		Async = null;
		OpenDor();
		
		Time.timeScale = 1;
	}
	
	private void SetLoadingTip()
	{
		int dataRow = TipData.Instance.GetDataRow();
		// Integer Random.Range excludes its upper bound, so with 10 rows the index is 1 to 9.
		int index = Random.Range(1,dataRow);
		LoadingTip.GetComponent<TextMesh>().text = TipData.Instance.GetContent(index);
		LoadingTip.GetComponent<TextLayer>().ApplyWordEffect();
	}
	
	/// <summary>
	/// open door
	/// </summary>
	public void OpenDor()
	{
		curDoorState = DoorState.Opening;
		
		Resources.UnloadUnusedAssets();
		
		dor_up.transform.position = CloseedUpPos;
		dor_down.transform.position = CloseedDownPos;
		// Both halves restart from their closed positions. With a 1 s delay and 0.8 s of travel,
		// the door is fully open about 1.8 s after the call; the sound at 0.7 s plays just before
		// the halves move.
		HOTween.To(dor_up.transform, 0.8f, 
		new TweenParms().
		Prop("position", OpenedUpPos).
		Ease(EaseType.Linear).
		Delay(1f).
		OnComplete(OpenDorCompleteHandler));
		HOTween.To(dor_down.transform, 0.8f, 
		new TweenParms().
		Prop("position", OpenedDownPos).
		Ease(EaseType.Linear).
		Delay(1f));
		
		Invoke("PlayLoadDorSound", 0.7f);
	}
	
	private void OpenDorCompleteHandler()
	{
		curDoorState = DoorState.Opened;
		
		if (AfterOpenDor != null)
		{
			AfterOpenDor();
		}
		
		PublicSceneObject.IsReceiveAndroidBackKeyEvent = true;
		
		dor_up.gameObject.SetActive(false);
		dor_down.gameObject.SetActive(false);
	}
	
	/// <summary>
	///  close door
	/// </summary>
	public void CloseDor()
	{
		curDoorState = DoorState.Closing;
		
		if (BeforeCloseDor != null)
		{
			BeforeCloseDor();
		}
		PublicSceneObject.IsReceiveAndroidBackKeyEvent = false ;
		
		PlayLoadDorSound();
		dor_up.gameObject.SetActive(true);
		dor_down.gameObject.SetActive(true);
		//restore to first
		dor_up.transform.position = OpenedUpPos;
		dor_down.transform.position = OpenedDownPos;
		
		SetLoadingTip();
		
		HOTween.To(dor_up.transform, 0.8f, 
		new TweenParms().
		Prop("position", CloseedUpPos).
		Ease(EaseType.Linear).
		OnComplete(CloseDorCompleteHandler));
		HOTween.To(dor_down.transform, 0.8f, 
		new TweenParms().
		Prop("position", CloseedDownPos).
		Ease(EaseType.Linear));
		if(MoveOnce)
		{
			MoveOnce = false;
			MoveBarToEnd();
			StartCoroutine(LoadingTextPointMove());
		}
	}
	
	private void CloseDorCompleteHandler()
	{
		curDoorState = DoorState.Closed;
	}
	
	private void PlayLoadDorSound()
	{
		AudioManger.Instance.Play("LoadingDoor");
	}
	
	private void MoveBarToEnd()
	{
		LoadingBar.localPosition = new Vector3(-250f ,-197f, 0.2f);
		
		// OnComplete calls this method again, which snaps the bar back to x -250 and replays the
		// 3-second sweep to 250, so the bar loops forever.
		HOTween.To(LoadingBar, 3f, 
		new TweenParms().
		Prop("localPosition", new Vector3(250f,-197f, 0.2f)).
		Ease(EaseType.Linear).
		OnComplete(MoveBarToEnd));
	}
	
	/// <summary>
	/// Turns on one dot every 0.4 s. After the last dot, every child except child 0 is hidden and
	/// the count restarts, so the first dot stays visible throughout.
	/// </summary>
	private IEnumerator LoadingTextPointMove()
	{
		int i = 0;
		int PointsCount = LoadingTextPoints.childCount;
		while(true)
		{
			LoadingTextPoints.GetChild(i).gameObject.SetActive(true);
			yield return new WaitForSeconds(0.4f);
			
			i++ ;
			if(i >= PointsCount )
			{
				for(int s = 1; s < PointsCount; s++)
				{
					LoadingTextPoints.GetChild(s).gameObject.SetActive(false);
				}
				
				i = 0 ;
			}
			
		}
	}
	
	public void LoadScene(string SceneName)
	{
		LoadingTank.localPosition = new Vector3(-160f, -125f,0);
		StartCoroutine(IELoadScene(SceneName));
	}
	
	private IEnumerator IELoadScene(string SceneName)
	{
		yield return new WaitForSeconds(1f);
		
		Async = Application.LoadLevelAsync(SceneName);
		yield return Async;
	}
	
	private void LateUpdate()
	{
		if(Async != null)
		{
			// Progress from 0 to 1 maps x from -160 to 160; at 0.5 the marker sits at 0.
			LoadingTank.localPosition = new Vector3(-160 + Async.progress * 320, -125f,0);
		}
	}
	
	public void ForwardSceneClick()
	{
		AudioManger.Instance.Play("ButtonClick");
		
		CloseDor();
		
		// From LoadingScene, a player on level 1 goes straight to FightScene with the music
		// paused, and any other player goes to UIScene. From UIScene the target is always
		// FightScene. In any other scene the door closes but nothing is loaded.
		if (Application.loadedLevelName.CompareTo("LoadingScene") == 0)
		{
			if (PlayerData.Instance.GetGameLevel() == 1)
			{
	           	AudioManger.Instance.PauseMusic();
				LoadScene("FightScene");
			}
			else
			{
				LoadScene("UIScene");
			}
		}
		else if (Application.loadedLevelName.CompareTo("UIScene") == 0)
		{
            AudioManger.Instance.PauseMusic();
			LoadScene("FightScene");
		}
	}
	
	public void BackSceneClick()
	{
		AudioManger.Instance.Play("ButtonClick");

		CloseDor();
		
		if (Application.loadedLevelName.CompareTo("FightScene") == 0)
		{
			LoadScene("UIScene");
			Invoke("PlayBackgrounMusic", 1.1f);
		}
		else if (Application.loadedLevelName.CompareTo("UIScene") == 0)
		{	
			LoadScene("LoadingScene");
		}
	}
	
	private void PlayBackgrounMusic()
	{
		AudioManger.Instance.PlayMusic("Background");
	}
	
	/// <summary>
	/// scene for reloadscene. do not need to check
	/// </summary>
	public void ReloadScentClick()
	{
		CloseDor();
		LoadScene(Application.loadedLevelName);
	}
}
