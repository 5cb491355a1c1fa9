/*
 * Spawns the UFO units listed for a level and wave: EnemyFactory creates each one, it is placed on
 * its start anchor and sent along a path built from the ring of middle anchors. The single
 * instance is created lazily and never replaced.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyUFOFactory
{
    private EnemyUFOFactory() { }

    private static EnemyUFOFactory _Instance = null;
    public static EnemyUFOFactory Instance
    {
        get
        {
            if (_Instance == null)
            {
                _Instance = new EnemyUFOFactory();
            }
            return _Instance;
        }
    }

    public void Create(int Level, int WaveNO)
    {
        List<LevelData.UFOUnit> list = null;

        list = LevelData.Instance.GetUFOInfo(Level, WaveNO);

        // A missing or empty wave list means no UFOs, so nothing is spawned.
        if (list == null || list.Count < 1)
        {
            return;
        }

        for (int i = 0; i < list.Count; i++)
        {
            LevelData.UFOUnit ufo = list[i];
            EnemyWeapon enemy = EnemyFactory.Instance.Create(ufo.Id);
            EnemyPostion posCon = GameObject.Find("EnemyPosition").GetComponent<EnemyPostion>();
            enemy.transform.position = posCon.StartPosition[ufo.PosIndex].position;
            enemy.gameObject.SetActive(true);
            List<Vector3> path = CreatePath(ufo.PosIndex, ufo.PathCount, 1);
            enemy.Move.MoveByPath(path);
        }
    }

    /// <summary>
    /// The path starts at the unit's own middle anchor and then visits the next PointCount anchors,
    /// wrapping after eight: PosIndex 6 with 3 points gives middle anchors 6, 7, 0, 1 and, for
    /// IsAttack 1 as Create passes, ends at start anchor 1. IsAttack 0 ends at the world origin
    /// instead, and zero points gives no path at all.
    /// </summary>
    private List<Vector3> CreatePath(int PosIndex, int PointCount, int IsAttack)
    {
        if (PointCount == 0)
        {
            return null;
        }

        EnemyPostion posCon = GameObject.Find("EnemyPosition").GetComponent<EnemyPostion>();
        List<Vector3> list = new List<Vector3>();

        list.Add(posCon.MiddlePosition[PosIndex].position);
        for (int i = 1; i <= PointCount; i++)
        {
            int index = (PosIndex + i) % 8;
            list.Add(posCon.MiddlePosition[index].position);
        }
        if (IsAttack == 0)
        {
            list.Add(Vector3.zero);
        }
        else
        {
            //最后一段-偏移位置
            int index = (PosIndex + PointCount) % 8;
            list.Add(posCon.StartPosition[index].position);
        }


        return list;
    }
}
