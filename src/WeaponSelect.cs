/*
 * Input forwarding for a weapon: a click goes to the weapon's formation, and a press goes to the
 * scene's MapMoveManager, which is found once and then cached.
 */
using UnityEngine;

public class WeaponSelect : MonoBehaviour {
	
	public Weapon MyWeapon;
	private MapMoveManager MapMoveManagerScript;
	
	public void OnClick()
	{
        MyWeapon.Move.Formation.OnClick();
	}

	void OnDown()
	{
		if(MapMoveManagerScript == null)
		{
			MapMoveManagerScript = FindObjectOfType<MapMoveManager>();
		}
		MapMoveManagerScript.OnDown();
	}
}
