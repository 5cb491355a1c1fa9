/*
 * Returns its own object to ExplosionPool three seconds after Recycle is called, using a coroutine
 * on this component.
 */
using UnityEngine;
using System.Collections;

public class ExplosionRcycle : MonoBehaviour {
	public void Recycle()
	{
		StartCoroutine(DelaRecycle());
	}
	
	IEnumerator DelaRecycle()
	{
		yield return new WaitForSeconds(3);
		ExplosionPool.Instances.Recycle(transform);
	}
}
