using UnityEngine;
using System.Collections;

/// <summary>
/// The gun of a laser base. A press on the base takes it from the map; while held, the head aims at
/// the pointer, and on release it fires a laser that way if it has cooled down.
/// </summary>
public class LaserPlatform : MonoBehaviour
{
	/// <summary>
	/// 激光伤害
	/// </summary>
	[HideInInspector]
	public float Damage;

	/// <summary>
	/// 发射激光时调用
	/// </summary>
	public event System.Action LaunchEventCall;

	private int BaseId;
	private Transform LaserHead;
	private float CDTime;
	private bool IsCooling;
	private MapMoveManager MoveManager;

	public void SetData(int baseId, Transform laserHead)
	{
		BaseId = baseId;
		LaserHead = laserHead;
		Damage = BaseData.Instance.GetAttack(baseId);
		CDTime = BaseData.Instance.GetCDTime(baseId);
	}

	/// <summary>
	/// Bound to the base's tk2dUIItem.OnDown.
	/// </summary>
	public void OnDown()
	{
		if (MoveManager == null)
		{
			MoveManager = GameObject.Find("GameMap").GetComponent<MapMoveManager>();
		}
		// The map ignores this press, so it does not pan while the laser is aimed.
		MoveManager.LaserPlatformScript = this;
		StartCoroutine(OnDragAim());
	}

	IEnumerator OnDragAim()
	{
		while (Input.GetMouseButton(0))
		{
			Vector3 curScreenSpace = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0);
			curScreenSpace = Camera.main.ScreenToWorldPoint(curScreenSpace);
			AimAt(curScreenSpace);
			yield return null;
		}
		Fire();
	}

	/// <summary>
	/// The tutorial fires at a set point, as a drag to it would.
	/// </summary>
	public void LaserTipsFire(Vector3 target)
	{
		AimAt(target);
		Fire();
	}

	/// <summary>
	/// Points inside the head keep the last direction.
	/// </summary>
	private void AimAt(Vector3 target)
	{
		Vector3 dir = target - LaserHead.position;
		dir.z = 0;
		if (dir.magnitude > 20)
		{
			LaserHead.up = dir.normalized;
		}
	}

	private void Fire()
	{
		if (IsCooling)
		{
			return;
		}
		BulletPool.Instace.PlaceLaserBullet(BaseId, LaserHead.up, LaserHead.position, this);
		StartCoroutine(CoolDown());
		if (LaunchEventCall != null)
		{
			LaunchEventCall();
		}
	}

	IEnumerator CoolDown()
	{
		IsCooling = true;
		yield return new WaitForSeconds(CDTime);
		IsCooling = false;
	}
}
