/*
 * Shows or hides this object; while it is shown, Update spins Front five degrees each frame about
 * its own position.
 */
using UnityEngine;

public class WaitLoading : MonoBehaviour {
	public Transform Front;
	private bool IsRotate;

	public void Show()
	{
		gameObject.SetActive(true);
		IsRotate=true;
	}
	public void Hide()
	{
		gameObject.SetActive(false);
		IsRotate=false;
	}

	void Update()
	{
		if(IsRotate)
		{
			Front.RotateAround(Front.position,Vector3.back,5);
		}
	}
}
