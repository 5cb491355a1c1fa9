/*
 * Picks a ground sprite from the current level in bands of ten and puts it on every direct child.
 * Levels 1-10 get grass, 11-20 land, 21-30 desert, 31-40 ice, and anything above 40 falls back to
 * land. For example, level 15 gets Land.
 */
using UnityEngine;

public class GameMapControl : MonoBehaviour
{

	public Sprite Caodi;
	public Sprite Land;
	public Sprite Des;
	public Sprite IceMap;

	private Sprite CurSprite;
	// Use this for initialization
	void Start ()
	{
		SetMap();
	}

	public void SetMap ()
	{
		int curMapLevel = PlayerData.Instance.GetCurrentLevel();
		if (curMapLevel <= 10) {
			CurSprite = Caodi;
		} else if (curMapLevel <= 20) {
			CurSprite = Land;
		} else if (curMapLevel <= 30) {
			CurSprite = Des;
		} else if (curMapLevel <= 40) {
			CurSprite = IceMap;
		} else {
			CurSprite = Land;
		}

		foreach (Transform tran in this.transform) {
			// Every direct child must carry a SpriteRenderer, or the next line throws.
			SpriteRenderer MapSprite = tran.GetComponent<SpriteRenderer> ();
			MapSprite.sprite = CurSprite;
		}
	}
}
