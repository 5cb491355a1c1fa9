/*
 * Lazy singleton around the SpawnPool registered as "EnemyMarkPool", which hands out and takes
 * back EnemyMark objects. It also keeps a show flag that callers can set and read. The first
 * Instance access runs Init, so the pool must already be registered with PoolManager by then.
 */
using UnityEngine;
using PathologicalGames;
using Holoville.HOTween;

public class EnemyMarkPool
{
	public enum Direction{
		Up,RightUp,Right,RightDown,Down,LeftDown,Left,LeftUp
	}

	private SpawnPool EnemyMarkManagerPool;

    public Vector3 Init_Pos = new Vector3(-1000, -1000, 0);

    /// <summary>
    /// The entries follow the Direction enum's order, so an index like (int)Direction.RightUp gives
    /// -45 degrees around z (clockwise), and Left gives 90.
    /// </summary>
    public Vector3[] EnemyMarkDirection = { new Vector3(0, 0, 0), new Vector3(0, 0, -45), new Vector3(0,0,-90), new Vector3(0,0,-135), new Vector3(0,0,180), new Vector3(0,0,135), new Vector3(0,0,90), new Vector3(0,0,45) };
    
    private Transform obj_tran;

	private string obj_name = "EnemyMark";

	private static EnemyMarkPool instance = null;

    private bool IsShow = true;

	public static EnemyMarkPool Instance {
		get {
			if (instance == null) {
				instance = new EnemyMarkPool ();
			}
			return instance;
		}
	}

	private EnemyMarkPool ()
	{
		Init ();
	}

	public void Init ()
	{
		// Throws if no pool of this name has been registered yet.
		EnemyMarkManagerPool = PoolManager.Pools ["EnemyMarkPool"];
        IsShow = true;
    }

    public void SetShow(bool show)
    {
        IsShow = show;
    }

    public bool GetShow()
    {
        return IsShow;
    }

	public Transform GetEnemyMark ()
	{
		return EnemyMarkManagerPool.Spawn (obj_name);
	}

	public void Recycle (GameObject Obj)
	{
        // The mark is parked far off screen before despawning, so it does not flash at its old
        // spot when it is spawned again.
        Obj.transform.position = Init_Pos;
		EnemyMarkManagerPool.Despawn (Obj.transform);
	}

    public void Clear()
    {
        EnemyMarkManagerPool.DespawnAll();
    }
}
