/*
 * One button on the level map, either locked or active, with an icon colour set by its index band
 * and up to three star sprites. Activation subscribes its click to LevelDataManage.LevelItemClick,
 * and locking removes that subscription.
 */
using UnityEngine;

public class LevelItem : MonoBehaviour {

	public Transform Star;

	public tk2dSprite Icon;

	public tk2dTextMesh LevelNum;

	public tk2dUIItem tk2duiItem;

	public BoxCollider boxCollider;

	[HideInInspector]
	public LevelDataManage levelDataManage;

	[HideInInspector]
	public int LevelItemId;

	[HideInInspector]
	public bool IsActive;

	/// <summary>
	/// Records activation, so clickability survives when SetLevelCanClick switches the collider
	/// off.
	/// </summary>
	private bool origClickable;

    /// <summary>
    /// The icon changes every ten indices: 0-9 blue, 10-19 green, 20-29 yellow, and 30 and up snow.
    /// Locked items always show the lock sprite.
    /// </summary>
    public void SetIcon()
    {
        if (! IsActive)
        {
            Icon.SetSprite("level_lock_btn");
        }
        else if (this.LevelItemId < 10)
        {
            Icon.SetSprite("level_blue_btn");
        }
        else if (this.LevelItemId < 20)
        {
            Icon.SetSprite("level_green_btn");
        }
        else if (this.LevelItemId < 30)
        {
            Icon.SetSprite("level_yellow_btn");
        }
        else
        {
            Icon.SetSprite("level_snow_btn");
        }
    }

	public void SetLevelNum(string levelNum)
	{
		LevelNum.text = levelNum;
	}
	
	public void SetLevelStar(int levelStar)
	{
		for (int i = 0; i < 3; i++) {
			// A negative count hides all three stars. Otherwise a count of 2 gives two filled
			// sprites and one unfinished sprite.
			if (levelStar < 0)
			{
				Star.GetChild(i).gameObject.SetActive(false);
			}
			else
			{
				if (i < levelStar) {
					Star.GetChild(i).GetComponent<tk2dSprite> ().SetSprite ("start");
				} else {
					Star.GetChild(i).GetComponent<tk2dSprite> ().SetSprite ("start_notfinish");
				}
				
				Star.GetChild(i).gameObject.SetActive (true);
			}
		}
	}

	public void EnableLevelItemClick()
	{
		boxCollider.enabled = true;
	}

	public void UnableLevelItemClick()
	{
		boxCollider.enabled = false;
	}

	public bool GetLevelItemClickable()
	{
		return origClickable;
	}

	public void ActiveLevelItem(int starNum)
	{
		// This guard stops the click handler from being subscribed twice when InitLevelData
		// activates an item again.
		if (IsActive)
			return;
		boxCollider.enabled = true;
		origClickable = true;
		tk2duiItem.OnClick += LevelItemOnClick;
		IsActive = true;
		SetIcon();
		SetLevelStar (starNum);
	}

	public void UnActiveLevelItem()
	{
		boxCollider.enabled = false;
		origClickable = false;
		tk2duiItem.OnClick -= LevelItemOnClick;
		IsActive = false;
		SetIcon();
		SetLevelStar (-1);
	}

	public void LevelItemOnClick()
	{
		levelDataManage.LevelItemClick (transform.position, LevelItemId);
	}
 }
