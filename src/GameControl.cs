/*
 * Holds per-level game state, reached through Instance, which finds the scene's component on first
 * use: mine resource, waves, currencies, speed, explosion and reborn counters, and kill
 * statistics. Setters for shown values raise static events so listeners can refresh.
 * InitGameControl runs at level start: it resets counters, sets the camera zoom, subscribes to
 * PlayerData.ChangeGoldenJewel and LoadingDor.AfterOpenDor, initialises the pools, and starts the
 * game now or after the door opens. ReplayGame, NextLevelGame, GoToUIScene and EndGame each remove
 * those two subscriptions.
 */
using UnityEngine;

public class GameControl : MonoBehaviour {
	public delegate void ChangeEnemyLeftHandler(int enemyLeft);
	public delegate void ChangeMineCountHandler(float mineCount, float maxMineCount);
	public delegate void ChangePlayerGoldenHandler(int curGolden);
	public delegate void ChangePlayerJewelHandler(int curJewel);
	public delegate void ChangeTimeHandler(float timeScale);
	public delegate void ChangeWaveHandler(int maxWave, int curWave);
	public delegate void EndExplosionEventHandler();
	public delegate void GameEndHandler(bool IsWin);
	public delegate void JewelShopCloseHandler();
	public delegate void MainBaseExplosionHandler();
	public delegate void RebornMainBaseHandler();
	public delegate void StartExplosionEventHandler();

	public static event ChangeMineCountHandler ChangeMineCount;
	public static event ChangeWaveHandler ChangeWave;
	public static event ChangeEnemyLeftHandler ChangeEnemyLeft;
	public static event StartExplosionEventHandler StartExplosionEvent;
	public static event EndExplosionEventHandler EndExplosionEvent;
	public static event ChangePlayerJewelHandler ChangePlayerJewel;
	public static event JewelShopCloseHandler JewelShopClose;
	public static event ChangePlayerGoldenHandler ChangePlayerGolden;
	public static event ChangeTimeHandler ChangeTime;
	public static event RebornMainBaseHandler RebornMainBase;
	public static event MainBaseExplosionHandler MainBaseStartExplosionEvent;
	public static event MainBaseExplosionHandler MainBaseEndExplosionEvent;
	public static event GameEndHandler GameEnd;

	public static float TimeScale = 1f;

	private static GameControl instance;

	float InitMineCount;
	float CurMineCount;
	float MaxMineCount;
	int CurWave;
	int MaxWave;
	public int ClickExplosionTimes;
	int ExplosionTimes;
	public bool IsPlayingExplosion;
	int PlayerJewelNum;
	int GameJewelNum;
	int PlayerGoldenNum;
	int GameGoldenNum;
	int RebornTimes;
	public int EnemyAwayCount;
	public int KillEnemyCount;
	public int KillSelfExplosionEnemyCount;
	public int KillBomberEnemyCount;
	public int KillTransportEnemyCount;
	public int KillBossEnemyCount;
	public int BaseDestoryCount;
	public int BaseCreatCount;
	public int BasePosCreatCount;
	bool GamePauseState;
	LoadingDor LoadingDorScript;
	StartGameBar StartGameBarScript;
	public bool IsGameEnd;
	int CurLevel = 1;
	/// <summary>
	/// Starts at -1, so the first SetEnemyLeft call with a real count differs and raises the event;
	/// repeats of the same count are skipped.
	/// </summary>
	int EnemyLeft = -1;
	float ExplosionCostPercent = 1f;
	/// <summary>
	/// Last speed of 1 or more set through SetTimeScale; lower values such as a pause at 0 leave it
	/// alone, so ResumeGameSpeed can return to it.
	/// </summary>
	float OrigTimeScale = 1f;

	private GameControl()
	{
	}

	public static GameControl Instance
	{
		get
		{
			if(instance == null)
			{
				instance = FindObjectOfType<GameControl>();
			}
			return instance;
		}
	}

	public float GetCurMine()
	{
		return CurMineCount;
	}

	/// <summary>
	/// Caps at the maximum: current 80, max 100, add 30 gives 100. The event is raised even when
	/// nothing changed.
	/// </summary>
	public void AddCurMine(float MineCount)
	{
		if(CurMineCount + MineCount > MaxMineCount)
		{
			CurMineCount = MaxMineCount;
		}
		else
		{
			CurMineCount += MineCount;
		}
		if(ChangeMineCount != null)
		{
			ChangeMineCount(CurMineCount, MaxMineCount);
		}
	}

	public bool IsFullMine()
	{
		return CurMineCount >= MaxMineCount;
	}

	public void ReduceCurMine(float MineCount)
	{
		if(CurMineCount - MineCount < 0)
		{
			CurMineCount = 0;
		}
		else
		{
			CurMineCount -= MineCount;
		}
		if(ChangeMineCount != null)
		{
			ChangeMineCount(CurMineCount, MaxMineCount);
		}
	}

	public void AddMaxMine(float mineCount)
	{
		MaxMineCount += mineCount;
		if(ChangeMineCount != null)
		{
			ChangeMineCount(CurMineCount, MaxMineCount);
		}
	}

	/// <summary>
	/// The maximum floors at 0 and the current amount is pulled down to it: max 100, current 90,
	/// reduce 30 gives 70 and 70. Reducing by exactly the maximum also gives 0.
	/// </summary>
	public void ReduceMaxMine(float mineCount)
	{
		if(MaxMineCount > mineCount)
		{
			MaxMineCount -= mineCount;
		}
		else
		{
			MaxMineCount = 0;
		}
		if(CurMineCount > MaxMineCount)
		{
			CurMineCount = MaxMineCount;
		}
		if(ChangeMineCount != null)
		{
			ChangeMineCount(CurMineCount, MaxMineCount);
		}
	}

	public void InitCurLevel(int curLevel)
	{
		CurLevel = curLevel;
	}

	public void InitWave(int maxWave, int curWave)
	{
		MaxWave = maxWave;
		CurWave = curWave;
		if(ChangeWave != null)
		{
			ChangeWave(MaxWave, CurWave);
		}
	}

	public int GetWaveCount()
	{
		return MaxWave;
	}

	public void SetEnemyLeft(int enemyLeft)
	{
		if(enemyLeft == EnemyLeft)
			return;
		EnemyLeft = enemyLeft;
		if(ChangeEnemyLeft != null)
		{
			ChangeEnemyLeft(EnemyLeft);
		}
	}

	/// <summary>
	/// Waves past MaxWave are ignored; from wave 2 on, Android back key events are accepted.
	/// </summary>
	public void SetWave(int wave)
	{
		if(wave > MaxWave)
			return;
		CurWave = wave;
		if(ChangeWave != null)
		{
			ChangeWave(MaxWave, CurWave);
		}
		if(wave > 1)
		{
			PublicSceneObject.IsReceiveAndroidBackKeyEvent = true;
		}
	}

	public int GetCurWave()
	{
		return CurWave;
	}

	public int GetCurLevel()
	{
		return CurLevel;
	}

	public int GetExplosionTimes()
	{
		return ClickExplosionTimes;
	}

	/// <summary>
	/// Cost grows by 20 per earlier explosion click, scaled by the skill discount and truncated:
	/// after 2 clicks with a 25% discount, 3 × 20 × 0.75 = 45.
	/// </summary>
	public int GetExplosionCostJewel()
	{
		return (int)((ClickExplosionTimes + 1) * 20 * ExplosionCostPercent);
	}

	/// <summary>
	/// Skill slot 11 gives a percentage discount: a value of 25 makes ExplosionCostPercent 0.75. At
	/// level 0 it stays at the 1 that InitData set.
	/// </summary>
	void AddSkillAttribute()
	{
		int[] skilllist = PlayerData.Instance.GetSkillState();
		if(IDTool.GetCurLevel(skilllist[11]) == 0)
			return;
		float Attrivalue = SkillData.Instance.GetAttriValue(skilllist[11]);
		ExplosionCostPercent = 1f - Attrivalue / 100f;
	}

	public void StartExplosion()
	{
		ExplosionTimes++;
		IsPlayingExplosion = true;
		if(StartExplosionEvent != null)
		{
			StartExplosionEvent();
		}
	}

	public void ClickToExplosion()
	{
		ClickExplosionTimes++;
	}

	public void EndExplosion()
	{
		IsPlayingExplosion = false;
		if(EndExplosionEvent != null)
		{
			EndExplosionEvent();
		}
	}

	public void HideJewelShop()
	{
		if(JewelShopClose != null)
		{
			JewelShopClose();
		}
	}

	public void SetPlayerJewel(int jewelCount)
	{
		PlayerJewelNum = jewelCount;
		if(ChangePlayerJewel != null)
		{
			ChangePlayerJewel(PlayerJewelNum);
		}
	}

	public int GetPlayerJewel()
	{
		return PlayerJewelNum;
	}

	public void PlayerChangeJewel(int golden, int jewel)
	{
		SetPlayerJewel(jewel);
	}

	public void AddGameJewel(int jewelCount)
	{
		GameJewelNum += jewelCount;
	}

	public int GetGameJewel()
	{
		return GameJewelNum;
	}

	public void SetPlayerGolden(int curGolden)
	{
		PlayerGoldenNum = curGolden;
		if(ChangePlayerGolden != null)
		{
			ChangePlayerGolden(PlayerGoldenNum);
		}
	}

	public void AddGameGolden(int num)
	{
		GameGoldenNum += num;
	}

	public int GetGameGoldenNum()
	{
		return GameGoldenNum;
	}

	/// <summary>
	/// Setting the speed already in use does nothing. Speeds of 1 or more are remembered, so after
	/// a toggle to 2 and a pause at 0, ResumeGameSpeed goes back to 2.
	/// </summary>
	public void SetTimeScale(float timeScale)
	{
		if(Time.timeScale == timeScale)
			return;
		if(timeScale >= 1f)
		{
			OrigTimeScale = timeScale;
		}
		Time.timeScale = timeScale;
		if(ChangeTime != null)
		{
			ChangeTime(timeScale);
		}
	}

	/// <summary>
	/// Forces speed 1 without updating OrigTimeScale, so a later ResumeGameSpeed restores the
	/// earlier speed.
	/// </summary>
	public void NormalTimeScale()
	{
		Time.timeScale = 1f;
		if(ChangeTime != null)
		{
			ChangeTime(1f);
		}
	}

	public void ResumeGameSpeed()
	{
		SetTimeScale(OrigTimeScale);
	}

	/// <summary>
	/// Flips between 1 and 2 using the remembered speed; any other remembered value does nothing.
	/// </summary>
	public void ToggleTimeScale()
	{
		if(OrigTimeScale == 1f)
		{
			SetTimeScale(2f);
		}
		else if(OrigTimeScale == 2f)
		{
			SetTimeScale(1f);
		}
	}

	public float GetTimeScale()
	{
		return OrigTimeScale;
	}

	public int GetRebornTimes()
	{
		return RebornTimes;
	}

	/// <summary>
	/// Grows by 20 per reborn: 20 at first, 40 after one.
	/// </summary>
	public int GetRebornCost()
	{
		return (RebornTimes + 1) * 20;
	}

	public void Reborn()
	{
		RebornTimes++;
		if(RebornMainBase != null)
		{
			RebornMainBase();
		}
	}

	public void MainBaseStartExplosion()
	{
		if(MainBaseStartExplosionEvent != null)
		{
			MainBaseStartExplosionEvent();
		}
	}

	public void MainBaseEndExplosion()
	{
		if(MainBaseEndExplosionEvent != null)
		{
			MainBaseEndExplosionEvent();
		}
	}

	void InitData()
	{
		EnemyAwayCount = 0;
		KillEnemyCount = 0;
		KillSelfExplosionEnemyCount = 0;
		KillBomberEnemyCount = 0;
		KillTransportEnemyCount = 0;
		KillBossEnemyCount = 0;
		BaseDestoryCount = 0;
		BaseCreatCount = 1;
		BasePosCreatCount = 0;
		ClickExplosionTimes = 0;
		ExplosionTimes = 0;
		ExplosionCostPercent = 1f;
		InitMineCount = 0;
		CurMineCount = 0;
		MaxMineCount = 0;
	}

	public void InitGameControl()
	{
		InitData();

		// 后期关卡镜头拉远
		float zoom = 1f;
		// Levels above 10 zoom the camera out to 0.8.
		if(PlayerData.Instance.GetCurrentLevel() > 10)
		{
			zoom = 0.8f;
		}
		GameObject.Find("tk2dCamera").GetComponent<tk2dCamera>().ZoomFactor = zoom;

		LoadingDorScript = FindObjectOfType<LoadingDor>();
		StartGameBarScript = FindObjectOfType<StartGameBar>();

		AddSkillAttribute();
		SetPlayerGolden(PlayerData.Instance.GetGolden());
		SetPlayerJewel(PlayerData.Instance.GetJewel());

		PlayerData.ChangeGoldenJewel += PlayerChangeJewel;
		LoadingDor.AfterOpenDor += AfterOpenDor;

		InitCurLevel(PlayerData.Instance.GetCurrentLevel());
		InitWave(LevelData.Instance.GetWaveCount(CurLevel), 1);

		BulletPool.Instace.Init();
		ExplosionPool.Instances.Init();
		EnemyMarkPool.Instance.Init();

		TimeScale = 1f;
		IsGameEnd = false;

		// Without a LoadingDor the game starts now; otherwise AfterOpenDor starts it when the door
		// event fires.
		if(LoadingDorScript == null)
		{
			StartGameBarScript.StartGameAction();
		}
	}

	void AfterOpenDor()
	{
		StartGameBarScript.StartGameAction();
	}

	public void ReplayGame()
	{
		ClearData();
		if(LoadingDorScript == null)
		{
			Application.LoadLevel(Application.loadedLevelName);
		}
		else
		{
			LoadingDorScript.ReloadScentClick();
		}
	}

	/// <summary>
	/// Advances the saved level, then removes the two subscriptions directly instead of through
	/// ClearData, so on this path the managers are not cleared and the music is not paused before
	/// reloading.
	/// </summary>
	public void NextLevelGame()
	{
		PlayerData.Instance.SetCurrentLevel(Instance.GetCurLevel() + 1);
		PlayerData.ChangeGoldenJewel -= PlayerChangeJewel;
		LoadingDor.AfterOpenDor -= AfterOpenDor;
		if(LoadingDorScript == null)
		{
			Application.LoadLevel(Application.loadedLevelName);
		}
		else
		{
			LoadingDorScript.ReloadScentClick();
		}
	}

	void ClearData()
	{
		WeaponFormationManage.Instance.Clear();
		CannonManager.Instacne.Clear();
		MineSupFactory.Instance.Clear();
		AudioManger.Instance.PauseMusic();
		// These events are static and outlive the scene, so removing the handlers keeps a reloaded
		// scene from holding this subscription alongside its own.
		PlayerData.ChangeGoldenJewel -= PlayerChangeJewel;
		LoadingDor.AfterOpenDor -= AfterOpenDor;
	}

	/// <summary>
	/// Always clears, restores speed 1, shows the end bar and reports the level end. Milestone
	/// events follow only on a win of the level matching PlayerData's game level, and only for
	/// levels 5, 10 and so on up to 40.
	/// </summary>
	public void EndGame(bool isWin)
	{
		ClearData();
		SetTimeScale(1f);
		IsGameEnd = true;
		StartGameBarScript.EndGameAction(isWin);

		CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Level_End, new string[] { "Level", GetCurLevel().ToString(), "IsWin", isWin.ToString() });

		if(!isWin)
			return;

		// 首次通关指定关卡时统计
		int gameLevel = PlayerData.Instance.GetGameLevel();
		if(GetCurLevel() != gameLevel)
			return;

		string[] finishArgs = new string[] { "F", "F" };
		if(gameLevel == 5)
		{
			CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Level_Finish_5, finishArgs);
		}
		else if(gameLevel == 10)
		{
			CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Level_Finish_10, finishArgs);
		}
		if(gameLevel == 15)
		{
			CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Level_Finish_15, finishArgs);
		}
		if(gameLevel == 20)
		{
			CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Level_Finish_20, finishArgs);
		}
		if(gameLevel == 25)
		{
			CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Level_Finish_25, finishArgs);
		}
		if(gameLevel == 30)
		{
			CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Level_Finish_30, finishArgs);
		}
		if(gameLevel == 35)
		{
			CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Level_Finish_35, finishArgs);
		}
		if(gameLevel == 40)
		{
			CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.Level_Finish_40, finishArgs);
		}
	}

	public void GoToUIScene()
	{
		ClearData();
		if(LoadingDorScript == null)
		{
			Application.LoadLevel("UIScene");
		}
		else
		{
			LoadingDorScript.BackSceneClick();
		}
	}

	public void SetGamePause(bool isGamePause)
	{
		GamePauseState = isGamePause;
	}

	public bool IsGamePause()
	{
		return GamePauseState;
	}

	/// <summary>
	/// Finds CreatBaseManage on each call and returns the main base's HP fraction, so 300 of 1200
	/// gives 0.25.
	/// </summary>
	public float GetMainBaseBloodRate()
	{
		BaseBuildingWeaponDamageCal mainBaseDamageCal = FindObjectOfType<CreatBaseManage>().MainBase.GetComponent<BaseBuildingWeaponDamageCal>();
		return mainBaseDamageCal.Hp / mainBaseDamageCal.Maxhp;
	}

	/// <summary>
	/// Share of enemies killed out of those killed or escaped: 30 kills and 10 away give 0.75; with
	/// both at 0 the float division yields NaN.
	/// </summary>
	public float GetKillRate()
	{
		return (float)KillEnemyCount / (float)(KillEnemyCount + EnemyAwayCount);
	}
}
