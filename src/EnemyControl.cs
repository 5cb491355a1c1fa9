/*
 * Launches a level's waves in sections of up to CurrentWaveCount waves and ends the level when the
 * last wave is cleared. LaunchSection starts one LaunchWave coroutine per wave without waiting for
 * it, and pauses between waves for an interval taken from the level data. CheckEnemyAllDead then
 * polls EnemyPanel until no active enemy is left. It then calls back either WaitForNextSection,
 * which starts the next section, or EndLevel. LaunchWave spawns a formation for each wave entry,
 * fills it, and sends it along a route that CreatePath builds on a ring of eight points.
 * IEWaitTime supplies the pause-aware delays.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class EnemyControl : MonoBehaviour
{
    public delegate void EveryWaveCall();
	
	private delegate void CheckAllCallBack();

    public bool IsPause = false;
  
    /// <summary>
    /// Raised once per wave, after all of that wave's formations have been spawned and launched.
    /// </summary>
    public static event EveryWaveCall WaveCallFunc = null;

    [HideInInspector]
    public int CurrentLevel;
    [HideInInspector]
	public int MaxWaveCount;

    public GameObject FightNextSection;

    public Transform EnemyPanel;
    public GameObject StoryDialog;
    [HideInInspector]
    public int CurrentWave = 1;
    private int EnemyLeftCount = 0;
    /// <summary>
    /// Waves per section; the next section starts only after the field is clear.
    /// </summary>
    private int CurrentWaveCount = 50;
    [HideInInspector]
    public float SectionWaitTime = 15.0f;
    [HideInInspector]
    public float WaveInterval = 10.0f;
    public void LaunchEnemy()
    {
        this.CurrentLevel = GameControl.Instance.GetCurLevel();
        this.CurrentWave = 1;
        this.MaxWaveCount = GameControl.Instance.GetWaveCount();
		
		StartCoroutine(LaunchSection(1,this.CurrentWaveCount));
    }

    IEnumerator LaunchSection(int StartWave,int WaveCount)
    {
        FightNextSection.SetActive(false);
        int WaveNO = StartWave;
        while (WaveNO < StartWave + WaveCount)
        {
            this.CurrentWave = WaveNO;
            // Not awaited, so a wave's formations keep spawning while the interval below runs.
            StartCoroutine(this.LaunchWave(this.CurrentLevel, WaveNO));
            // The last wave ends the level once every enemy is gone, without waiting for an
            // interval.
            if (CurrentWave == MaxWaveCount)
            {
                StartCoroutine(this.CheckEnemyAllDead(() => EndLevel()));
                yield break;
            }
            WaveInterval = LevelData.Instance.GetWaveInterval(this.CurrentLevel,this.CurrentWave);
            // Pause-aware through IEWaitTime.
            yield return StartCoroutine(this.IEWaitTime(WaveInterval));
            WaveNO++;
        }
        if (CurrentWave == MaxWaveCount)
        {
            yield break;
        }
        // Example: with 50 waves per section, waves 1 to 50 run, and once the field is clear the
        // next section starts at wave 51.
        StartCoroutine(this.CheckEnemyAllDead(() => WaitForNextSection()));
        
    }

    void WaitForNextSection()
    {
        // CurrentWave still holds the last wave launched, so the new section continues from the
        // one after it.
        StartCoroutine(LaunchSection(this.CurrentWave + 1, this.CurrentWaveCount));
    }

    IEnumerator IEWaitForNextSection()
    {
        FightNextSection.SetActive(true);
        yield return StartCoroutine(this.IEWaitTime(this.SectionWaitTime));
        StartCoroutine(LaunchSection(this.CurrentWave + 1, this.CurrentWaveCount));
    }

    public void LaunchNextSection()
    {
        StopCoroutine("IEWaitForNextSection");
        StartCoroutine(LaunchSection(this.CurrentWave + 1, this.CurrentWaveCount));
    }
    private void EndLevel()
    {
        // Stops the polling and any wave still spawning before the end sequence begins.
        StopAllCoroutines();
        int level = GameControl.Instance.GetCurLevel();
        // The dialog always receives wave 50, not the current wave.
        int wave = 50;
        if (null != StoryDialog)
        {
            this.StoryDialog.GetComponent<StoryDialog>().ShowStoryDialogGameEnd(level, wave);

            // The game ends half a second after the dialog's delay, or after 5 s when there is no
            // dialog.
            float showTime = StoryDialogData.Instance.DelayTime + 0.5f;
            Invoke("InvokeEndGame", showTime);
        }
        else
        {
            this.Invoke("InvokeEndGame", 5.0f);
        }
    }

    void InvokeEndGame()
    {
        GameControl.Instance.EndGame(true);
    }

    IEnumerator CheckEnemyAllDead(CheckAllCallBack CallBack)
    {
		// This first wait uses WaitForSeconds, so unlike the later waits it also passes while
		// paused.
		yield return new WaitForSeconds(1.0f);
		
        while (true)
        {
			EnemyLeftCount = 0;
			// Only direct children of EnemyPanel are visited, and only active ones that have an
			// EnemyWeapon are counted.
			foreach(Transform Child in EnemyPanel){
				EnemyWeapon Weapon = Child.GetComponent<EnemyWeapon>();
				if(null != Weapon && Weapon.gameObject.activeSelf){
					EnemyLeftCount ++; 	
				}
			}
			// The count is sent to GameControl on every poll.
			GameControl.Instance.SetEnemyLeft(EnemyLeftCount);
			
			if(EnemyLeftCount == 0){
				// After the field clears, one more pause-aware second passes before the callback.
				yield return StartCoroutine(IEWaitTime(1.0f));
				CallBack();
				yield break;
			}

            yield return StartCoroutine(IEWaitTime(0.5f));
        }
    }

    IEnumerator LaunchWave(int Level, int Wave)
    {
        List<LevelData.WaveInfo> InfoList = LevelData.Instance.GetWaveInfo(Level, Wave);
        Transform FormationObj ;
        Vector3 FormatPosition;
        EnemyFormation Formation;
        Vector3 Dir;
        int WavePositionIndex ;
        int FormationID;
        int RoadPointCount;
        int IsAttack;
        for (int NO = 0; NO < InfoList.Count; NO++)
        {
            WavePositionIndex = InfoList[NO].Pos;
			FormationID = InfoList[NO].FormatIndex;
            RoadPointCount = InfoList[NO].PathPointCount;
            IsAttack = InfoList[NO].IsAttack;

            FormationObj = PathologicalGames.PoolManager.Pools["WeaponPool"].Spawn("EnemyFormation");
            // Start and ring positions come from the scene object named EnemyPosition, which is
            // looked up by name for every entry.
            EnemyPostion PositionSet = GameObject.Find("EnemyPosition").GetComponent<EnemyPostion>();
			FormatPosition = PositionSet.StartPosition[WavePositionIndex].position;
            FormationObj.position = FormatPosition;

            // The formation faces the world origin in the XY plane.
            Dir = Vector3.zero - FormatPosition;
            Dir.z = 0.0f;
            Dir = Dir.normalized;
            FormationObj.up = Dir;

            Formation = FormationObj.GetComponent<EnemyFormation>();

			// Waits until every enemy in the formation exists, one per frame, before moving them.
			yield return StartCoroutine(Formation.CreateWeaponFormation(FormationID));
            List<Vector3> Path = null;
            // A nonzero count of either sign gives a route; zero sends the formation straight to
            // the origin.
            if (Mathf.Abs(RoadPointCount) > 0)
            {
                Path = CreatePath(WavePositionIndex, RoadPointCount, IsAttack);
                Formation.LaunchByPath(Path);
            }
            else
            {
                Formation.LaunchToPoint(Vector3.zero);
            }
        }
        // These steps run once, after every entry of the wave has been launched.
        MineSupFactory.Instance.Create(Level, Wave);
        GameControl.Instance.SetWave(Wave);
        if (null != WaveCallFunc)
        {
            WaveCallFunc();
        }

        EventRecord(Level, Wave);
    }

    List<Vector3> CreatePath(int PosIndex, int PointCount, int IsAttack)
    {
        if (PointCount == 0) return null;
        EnemyPostion PositionSet = GameObject.Find("EnemyPosition").GetComponent<EnemyPostion>();
        List<Vector3> Path = new List<Vector3>();
        // The route starts at the ring point matching the start position and moves one ring point
        // per step, forward for a positive count and backward for a negative one, wrapping modulo
        // 8; for example, PosIndex 6 with count 3 visits 6, 7, 0 and 1.
        Path.Add(PositionSet.MiddlePosition[PosIndex].position);
        int AbsCounter = Mathf.Abs(PointCount);
		if (PointCount >= 0)
        {
            for (int Count = 1; Count <= AbsCounter; Count++)
            {
                int Pos = (PosIndex + Count) % 8;
                Path.Add(PositionSet.MiddlePosition[Pos].position);
            }
        }
        else
        {
            for (int Count = 1; Count <= AbsCounter; Count++)
            {
				int Pos = (PosIndex - Count + 8) % 8;
                Path.Add(PositionSet.MiddlePosition[Pos].position);
            }
        }
        // IsAttack 0 ends the route at the origin. Any other value leaves through the outer start
        // position at the index the walk ended on, so 6 with count 3 exits at StartPosition[1].
        if (IsAttack == 0)
        {
            Path.Add(Vector3.zero);
        }
        else
        {
            if(PointCount < 0){
				// For reverse paths, AbsCounter becomes the same steps taken forward, so the exit is
				// the finishing ring index. For example, PosIndex 1 with count -3 exits at 6.
				AbsCounter = (8 - AbsCounter % 8) % 8;
			}
            int Index = (PosIndex + AbsCounter) % 8;
            Path.Add(PositionSet.StartPosition[Index].position);
        }
        return Path;
    }

    IEnumerator IEWaitTime(float time)
    {
        // Counts only unpaused time in 0.2 s steps and stops once the count exceeds time, so the
        // wait lasts at least time plus any paused time.
        float CalTime = 0.0f;
        float TimeInterval = 0.2f;
        while (CalTime <= time)
        {
            if (!IsPause)
            {
                CalTime += TimeInterval;
            }
            yield return new WaitForSeconds(TimeInterval);
        }
    }

    public void Pause()
    {
    }

    public void LaunchAgain()
    {
    }

	void EventRecord(int Level, int Wave){
        // Sends a wave event only when the level being played and the player's game level are both
        // 1, or both 2.
        if (Level > 2)
        {
            return;
        }
        if (PlayerData.Instance.GetGameLevel() > 2)
        {
            return;
        }
        if (Level == 1 && PlayerData.Instance.GetGameLevel() == 1)
        {
			CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.LevelOne, new string[]{"Wave", Wave.ToString()});
        }
        else if (Level == 2 && PlayerData.Instance.GetGameLevel() == 2)
        {
			CollectInfoEvent.SendEvent(CollectInfoEvent.EventType.LevelTwo, new string[]{"Wave", Wave.ToString()});
        }
    }
}
