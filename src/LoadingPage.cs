/*
 * Drives the title page. When PlayerData reports local data, Awake runs the start-up checks at
 * once; otherwise LoadGame runs later, called from NoticeManager. On either path, a blocked app
 * instantiates the LimitApp dialog and limits input to the dialog layer. An unblocked app instead
 * wires the start button to the LoadingDor's ForwardSceneClick and shows the button. While this
 * component is enabled it subscribes to BeforeCloseDor, so closing the door blocks all UI input.
 */
using UnityEngine;
using Holoville.HOTween;

public class LoadingPage : MonoBehaviour {
	
	public enum EventLayer{
		EveryThing,
		Dialog,
		Nothing
	}
	
	public Transform StartGame;
    public Transform Title;
	
	public tk2dUICamera UICamera;

	/// <summary>
	/// Static, so only the first visit to this page instantiates the LoadingDor prefab. Later
	/// visits find the instance that LoadingDor kept alive with DontDestroyOnLoad.
	/// </summary>
	private static bool LoadingOnce = true;
	
	private Object StartGameStoryObj = null;
	private GameObject StartGameStoryGObj = null;
	public bool IsPlayStartStory = false ;
	
	private float CountTime;
	private bool IsToLarge;
	
	private Vector3 StartGameScaleDelta = new Vector3(0.002f,0.002f);
	private Vector3 TitleScaleDelta = new  Vector3(0.0005f, 0.0005f);
	
	private float BreathTime = 1f;
	
	private bool IsUseLocalData = false;
	
	private void Awake()
	{
		IsUseLocalData = PlayerData.IsUsingLocal;
		if(IsUseLocalData)
		{
			LoadGameLocal();
		}
	}
	
	private void LoadGameLocal()
	{
		PlayerData.Instance.RefreshNowGameDataToBeRead();
		GameObject.Find("InitPlayerData").SetActive(false);
		
		if(PlayerData.Instance.GetAppHasLimit())
		{
			GameObject LimitAppObj = (GameObject)Object.Instantiate(Resources.Load("LoadingScene/LimitApp"));
			LimitAppObj.SetActive(true);
			LimitAppObj.transform.localPosition = Vector3.zero;
			
			SetEventLayer(EventLayer.Dialog);
		}
		else 
		{
			// The stored limit time is parsed as a date, and an unparsable value throws. Once the
			// date has passed, the app is marked limited, so later runs take the first branch
			// directly.
			string Years3YearStr = PlayerData.Instance.GetAppLimitTime();
			System.DateTime Datetime_3Years = System.DateTime.Parse(Years3YearStr);
			System.TimeSpan TimeDet = Datetime_3Years - System.DateTime.Now;
			if(TimeDet.TotalDays < 0)
			{
				PlayerData.Instance.SetAppHasLimit(true);
				
				GameObject LimitAppObj = (GameObject)Object.Instantiate(Resources.Load("LoadingScene/LimitApp"));
				LimitAppObj.SetActive(true);
				LimitAppObj.transform.localPosition = Vector3.zero;
				
				SetEventLayer(EventLayer.Dialog);
			}
			else
			{	
			if (LoadingOnce)
			{
				LoadingOnce = false;
				GameObject LoadingDoorObj = (GameObject)Object.Instantiate(Resources.Load("LoadingScene/LoadingDor"));
				LoadingDoorObj.transform.position = Vector3.zero;
				LoadingDoorObj.SetActive(true);
				StartGame.GetComponent<tk2dUIItem>().OnClick += LoadingDoorObj.GetComponent<LoadingDor>().ForwardSceneClick;
			}
			else
			{
				StartGame.GetComponent<tk2dUIItem>().OnClick += Object.FindObjectOfType<LoadingDor>().ForwardSceneClick;
			}
				
            StartGame.gameObject.SetActive(true);
			
			
            if (!IsPlayStartStory)
            {
                this.LoginBy360();
            }
		  }
		}
	}
		
	public void LoadGame()
	{
		// Unlike the local path, this branch checks only the version reported by BmobUnityNet, not
		// the stored limit flag or the date.
		if(!BmobUnityNet.Instance.IsNewVersion())
		{
			GameObject LimitAppObj = (GameObject)Object.Instantiate(Resources.Load("LoadingScene/LimitApp"));
			LimitAppObj.SetActive(true);
			LimitAppObj.transform.localPosition = Vector3.zero;
			
			SetEventLayer(EventLayer.Dialog);
		}
		else
		{
	    	if (LoadingOnce)
			{
				LoadingOnce = false;
				GameObject LoadingDoorObj = (GameObject)Object.Instantiate(Resources.Load("LoadingScene/LoadingDor"));
				LoadingDoorObj.transform.position = Vector3.zero;
				LoadingDoorObj.SetActive(true);
				StartGame.GetComponent<tk2dUIItem>().OnClick += LoadingDoorObj.GetComponent<LoadingDor>().ForwardSceneClick;
			}
			else
			{
				StartGame.GetComponent<tk2dUIItem>().OnClick += Object.FindObjectOfType<LoadingDor>().ForwardSceneClick;
			}
				
            StartGame.gameObject.SetActive(true);
			
			
            this.LoginBy360();
		}
	}
	
	private void PlayStoryMachineGun()
	{
		AudioManger.Instance.Play("StoryMachineGun");
	}
	
	/// <summary>
	/// Restores raycasts on every layer, destroys the story object and reports the story end. It
	/// then continues with the local login or with BmobUnityNet.EnterGame, depending on the data
	/// source.
	/// </summary>
	public void DestoryStory()
	{
		StartGameStoryGObj.SetActive(false);
		
		SetEventLayer(EventLayer.EveryThing);
		GameObject.Destroy(StartGameStoryGObj);
		
		StartGameStoryGObj = null;
		StartGameStoryObj = null;
		
		Resources.UnloadUnusedAssets();
		
		CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.StartGameStory_End, "F", "F");
		if(IsUseLocalData)
		{
		 LoginBy360();
		}
		else
		{
		BmobUnityNet.Instance.EnterGame();
		}
	}
	
	private void LoginBy360()
	{
		
	}
	
	public void SetEventLayer(EventLayer layer)
	{
		LogCat.Log("Set Layer " + layer);
		switch(layer)
		{
			case EventLayer.EveryThing:
				// -1 sets every bit, so all layers receive hits; 1<<10 keeps only layer 10, used
				// here for dialogs; 0 blocks all UI input.
				UICamera.AssignRaycastLayerMask(-1);
				break;
			case EventLayer.Dialog:
				UICamera.AssignRaycastLayerMask(1<<10);
				break;
			case EventLayer.Nothing:
				UICamera.AssignRaycastLayerMask(0);
				break;
		}
		
	}
	
	private void BeforeCloseDor()
	{
		SetEventLayer(EventLayer.Nothing);
	}
	
	void OnEnable()
	{
            LoadingDor.BeforeCloseDor += BeforeCloseDor;
	}
	
	void  OnDisable()
	{
		LoadingDor.BeforeCloseDor -= BeforeCloseDor;
	}
}
