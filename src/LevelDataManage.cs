/*
 * Builds the level-select map from saved progress and handles taps on levels. InitLevelData reads
 * star records and the level count from PlayerData, unlocks or locks each LevelItem child, hides
 * cloud groups up to the newest level and scrolls MapContent to it. Each active LevelItem calls
 * LevelItemClick, which tweens the map, stores the chosen level and opens the start-game box.
 * InitLevelData must run first, because LevelItems and UI stay null until it does.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class LevelDataManage : MonoBehaviour {

    public Transform MapContent;
    public Transform LevelItemContainer;
    public Transform ClickEffect;
    public Transform UnlockEffect;
    /// <summary>
    /// Children 0 to 3 are cloud groups, one for each block of ten item indices.
    /// </summary>
    public Transform Clouds;

	private LevelItem[] LevelItems;

	private int[] GameLevelStars;

    private int GameLevelCount;

    private UIControl UI;

	public void InitLevelData()
	{
        UI = GameObject.FindObjectOfType<UIControl>();

		GameLevelStars = PlayerData.Instance.GetGameLevelStar (PlayerData.PlayGameModel.Normal);

		GameLevelCount = PlayerData.Instance.GetGameLevel ();

		var visitedLevelCount = GameLevelStars.Length;

		// Init LevelItems 
		LevelItems = LevelItemContainer.GetComponentsInChildren<LevelItem>();

		// Items whose index is below the star array length become active with their saved stars,
		// and the rest are locked.
		for (int i=0; i<LevelItems.Length; i++) {
			LevelItems [i].LevelItemId = i;
            LevelItems[i].levelDataManage = this;
            if (i < visitedLevelCount)
            {
                LevelItems[i].ActiveLevelItem(GameLevelStars[i]);
            }
            else
            {
                LevelItems[i].UnActiveLevelItem();
            }

            // When the level count is ahead of the star records, the item at GameLevelCount-1 is
            // unlocked with zero stars. For example, 5 records and a count of 6 unlock index 5.
            if (visitedLevelCount != GameLevelCount && i == GameLevelCount - 1)
            {
                LevelItems[i].ActiveLevelItem(0);
                UnlockEffect.position = LevelItems[i].transform.position;
                UnActiveCloud(i);
                // The item's local y inside MapContent is negated and clamped to 0..1460 to give
                // the map's y. A local y of -300 gives 300, 200 gives 0 and -1600 gives 1460.
                var y = MapContent.InverseTransformPoint(LevelItems[i].transform.position).y;
                if (-y > 0 && -y < 1460)
                    MapContent.position = new Vector3(0, -y, 0);
                else if (-y < 0)
                    MapContent.position = new Vector3(0, 0, 0);
                else
                    MapContent.position = new Vector3(0, 1460, 0);
            }
            else if(visitedLevelCount == 40)
            {
                UnlockEffect.position = LevelItems[39].transform.position;
                UnActiveCloud(39);
                var y = MapContent.InverseTransformPoint(LevelItems[39].transform.position).y;
                if (-y > 0 && -y < 1460)
                    MapContent.position = new Vector3(0, -y, 0);
                else if (-y < 0)
                    MapContent.position = new Vector3(0, 0, 0);
                else
                    MapContent.position = new Vector3(0, 1460, 0);
            }
        }
	}

	public void SetLevelCanClick(bool canClick)
    {
		var can_visible_level = LevelItems.Length;
        
        if (canClick)
        {
            for (int i = 0; i < can_visible_level; i++)
            {
                // The loop stops at the first item that was never activated, so locked items keep
                // their colliders off either way.
                if (!LevelItems[i].GetLevelItemClickable())
                    break;
                LevelItems[i].EnableLevelItemClick();
            }
        }
        else 
        {
            for (int i = 0; i < can_visible_level; i++)
            {
                if (!LevelItems[i].GetLevelItemClickable())
                    break;
                LevelItems[i].UnableLevelItemClick();
            }
        }
    }

	public void LevelItemClick(Vector3 clickPos, int levelId)
	{
        AudioManger.Instance.Play("ButtonClick");
        ClickEffect.position = clickPos;
        ClickEffect.GetComponent<ParticleSystem>().Play();
        // This uses the same 0..1460 clamp as InitLevelData, but the map tweens there over half a
        // second instead of jumping.
        var y = MapContent.InverseTransformPoint(clickPos).y;
        if (-y > 0 && -y < 1460)
        {
            HOTween.To(MapContent, .5f, new TweenParms().Prop("position", new Vector3(0, -y, 0))
                                    .Ease(EaseType.EaseOutBack));
        }
        else if (-y < 0)
        {
            HOTween.To(MapContent, .5f, new TweenParms().Prop("position", new Vector3(0, 0, 0))
                                    .Ease(EaseType.EaseOutBack));
        }
        else
        {
            HOTween.To(MapContent, .5f, new TweenParms().Prop("position", new Vector3(0, 1460, 0))
                                    .Ease(EaseType.EaseOutBack));
        }

        // LevelItemId is zero-based, while PlayerData receives a one-based level, so index 4
        // stores level 5.
        int level_chosen = levelId + 1;

		PlayerData.Instance.SetCurrentLevel (level_chosen);

        var scaler = UI.StartGameBox.GetComponent<SelectLevelDataManage>();
        scaler.InitData();
        UI.ShowBox(UIControl.BoxType.StartGameBox);
        AudioManger.Instance.Play("StartGame");

    }

    /// <summary>
    /// Hides cloud groups 0 through levelId/10, capped at group 3. Index 25 hides groups 0, 1 and
    /// 2, and index 0 hides none.
    /// </summary>
    void UnActiveCloud(int levelId)
    {
        if (levelId == 0)
            return;
        var cloud_id = levelId / 10;
        for(int i = 0; i < 4; i++)
        {
            if(i <= cloud_id)
                Clouds.GetChild(i).gameObject.SetActive(false);
        }
    }

    void MoveCloudOut(int levelId)
    {
        // Only indices 1, 10, 20 and 30 act. Integer division maps them to groups 0, 1, 2 and 3,
        // and every cloud in that group is animated.
        if(levelId == 1 || levelId == 10 || levelId == 20 || levelId == 30)
        {
            var cloud_id = levelId / 10;
            var max = Clouds.GetChild(cloud_id).childCount;
            for (int i = 0; i < max; i++)
                MoveCloudAnima(Clouds.GetChild(cloud_id).GetChild(i));
        }
    }

    void MoveCloudAnima(Transform cloud)
    {
        // Slides the cloud to x = 500 or -500 depending on the sign of its current x, over 1.5 s,
        // and passes the cloud to the completion callback.
        HOTween.To(cloud, 1.5f, new TweenParms().Prop("localPosition", new Vector3( cloud.localPosition.x > 0 ? 500 : -500 , cloud.localPosition.y,0))
                                    .Ease(EaseType.Linear)
                                    .OnComplete(UnActiveCloud, cloud));
        HOTween.To(cloud.GetComponent<tk2dSprite>(), 3.0f, new TweenParms().Prop("color", new Color(1, 1, 1, 0))
                                    .Ease(EaseType.EaseOutBack));
    }

    void UnActiveCloud(TweenEvent e)
    {
        // parms is the object array given to OnComplete, and its first element is the cloud; the
        // cloud's parent group gets hidden.
        var cloud = (Transform)((object[])e.parms)[0];
        cloud.parent.gameObject.SetActive(false);
    }
}
