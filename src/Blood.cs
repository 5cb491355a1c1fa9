/*
 * Keeps a health display upright and floating above its parent, offset by half the weapon sprite's
 * height plus 10. It shows WeaponBlood 0.1 seconds after enabling and hides it on disable.
 */
using UnityEngine;
using System.Collections;

public class Blood : MonoBehaviour {
	public GameObject WeaponBlood;
	public tk2dSprite WeaponSprite;
	float LengthMove;
	void OnEnable()
	{
		LengthMove = WeaponSprite.GetBounds().size.y/2 + 10f;
		StartCoroutine( Delay() );
	}

	IEnumerator Delay()
	{
		yield return new WaitForSeconds(0.1f);
		WeaponBlood.SetActive(true);
	}
	// Update is called once per frame 
	void Update () {
		transform.up = Vector3.up; 
		transform.position = transform.parent.position + Vector3.up * LengthMove;
	}

	void OnDisable()
	{
		WeaponBlood.SetActive(false);
	}
}
