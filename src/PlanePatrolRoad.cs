/*
 * Moves the marker object to a given pose and returns its child points' world positions, so one
 * patrol shape can be placed and turned anywhere.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlanePatrolRoad : MonoBehaviour
{
    public Transform[] TransPoint;

    public List<Vector3> PutAndGetPath(Vector3 Position, Vector3 Direction)
    {
        transform.position = Position;
        transform.up = Direction;
        List<Vector3> Path = new List<Vector3>();
        for (int i = 0; i < TransPoint.Length; i++)
        {
            Path.Add(TransPoint[i].position);
        }
        return Path;
    }
}
