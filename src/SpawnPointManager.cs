using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The starting grid: spawn point 0 is the player's, point i + 1 the i-th AI car's. The points are
/// the children (names that are numbers belong to the waypoints); without any, a grid of six is
/// laid out behind the first waypoint.
/// </summary>
public class SpawnPointManager : MonoBehaviour
{
    public static SpawnPointManager instance;

    public Transform[] spawnPoints;

    private const int gridPoints = 6;

    void Awake()
    {
        instance = this;

        List<Transform> points = new List<Transform>();
        int n;
        foreach (Transform child in transform)
        {
            if (!int.TryParse(child.name, out n))
            {
                points.Add(child);
            }
        }
        if (points.Count == 0)
        {
            Transform start = WayPointManager.instance != null && WayPointManager.instance.wayPointArray.Length > 0 ?
                WayPointManager.instance.wayPointArray[0] : transform;
            // Two columns, 6 m apart, rows 8 m apart behind the start.
            for (int i = 0; i < gridPoints; i++)
            {
                GameObject point = new GameObject("SpawnPoint" + i);
                point.transform.parent = transform;
                point.transform.position = start.position - start.forward * (8f + 8f * (i / 2)) + start.right * (i % 2 == 0 ? -3f : 3f);
                point.transform.rotation = start.rotation;
                points.Add(point.transform);
            }
        }
        spawnPoints = points.ToArray();
    }
}
