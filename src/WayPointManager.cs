using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The track's waypoints: the children named "1".."N", in that order (cars read their progress
/// from the names). Without any, a closed loop around the origin stands in for the track.
/// </summary>
public class WayPointManager : MonoBehaviour
{
    public static WayPointManager instance;

    public Transform[] wayPointArray;

    private const int loopPoints = 20;
    private const float loopRadius = 150f;

    void Awake()
    {
        instance = this;

        List<Transform> points = new List<Transform>();
        int n;
        foreach (Transform child in transform)
        {
            if (int.TryParse(child.name, out n))
            {
                points.Add(child);
            }
        }
        if (points.Count == 0)
        {
            for (int i = 1; i <= loopPoints; i++)
            {
                float angle = (i - 1) * 2 * Mathf.PI / loopPoints;
                GameObject point = new GameObject(i.ToString());
                point.transform.parent = transform;
                point.transform.localPosition = new Vector3(Mathf.Cos(angle), 0, Mathf.Sin(angle)) * loopRadius;
                points.Add(point.transform);
            }
            // Each point faces the next one, the direction of the race.
            for (int i = 0; i < loopPoints; i++)
            {
                points[i].LookAt(points[(i + 1) % loopPoints]);
            }
        }
        points.Sort((a, b) => int.Parse(a.name).CompareTo(int.Parse(b.name)));
        wayPointArray = points.ToArray();
    }

    /// <summary>
    /// The waypoint of the array nearest to the position.
    /// </summary>
    public Transform GetClosestWP(Transform[] points, Vector3 position)
    {
        Transform closest = null;
        float min = float.MaxValue;
        foreach (Transform point in points)
        {
            float d = (point.position - position).sqrMagnitude;
            if (d < min)
            {
                min = d;
                closest = point;
            }
        }
        return closest;
    }
}
