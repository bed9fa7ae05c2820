/*
 * Draws a six-axis radar chart of car stats. Awake stores a unit hexagon of base directions.
 * CarInfo scales each direction by one stat, moves six marker sprites to the scaled points,
 * rebuilds the "carInfo" mesh as a filled hexagon, and then places, rotates and stretches six line
 * sprites along its edges. Both parent objects are zeroed before the markers are placed and
 * shifted to x -419 at the end.
 */
using UnityEngine;

public class RadarCarInfo : MonoBehaviour
{
    public static RadarCarInfo instance;
    /// <summary>
    /// Marker sprites, one per hexagon vertex. The edge loop indexes six of them.
    /// </summary>
    public UISprite[] carInfoList;
    /// <summary>
    /// Edge sprites. Entry i joins marker i to marker i+1, and the last entry joins marker 5 back
    /// to marker 0.
    /// </summary>
    public UISprite[] carInfoLine;
    public GameObject radarCarInfoList;
    public GameObject radarCarInfoLine;
    private System.Collections.Generic.List<float> distance;
    private System.Collections.Generic.List<float> angle;
    /// <summary>
    /// Base direction of each axis. Scaling by a stat value over 500 turns it into the chart point.
    /// </summary>
    private Vector3[] Actual;
    private int VERTICES_COUNT = 6;   

    /// <summary>
    /// Actual must be filled here before any CarInfo call, which reads it.
    /// </summary>
    void Awake()
    {
        instance = this;        
        Actual = new Vector3[VERTICES_COUNT];
        Actual[0] = new Vector3(0, -2, 0);
        Actual[1] = new Vector3(-1.75f, -1.05f, 0);
        Actual[2] = new Vector3(-1.75f, 1.05f, 0);
        Actual[3] = new Vector3(0, 2, 0);
        Actual[4] = new Vector3(1.75f, 1.05f, 0);
        Actual[5] = new Vector3(1.75f, -1.05f, 0);
    }

    public void CarInfo(float item0,float item1, float item2, float item3, float item4, float item5)
    {
        // Markers are placed by world position, so the parents are reset to local zero first. This
        // makes the markers' resulting local positions the same on every call, and the final -419
        // shift then moves markers and lines together.
        radarCarInfoList.gameObject.transform.localPosition = Vector3.zero;
        radarCarInfoLine.gameObject.transform.localPosition = Vector3.zero;
        MeshFilter meshf = (MeshFilter)GameObject.Find("carInfo").GetComponent(typeof(MeshFilter));
        // Unity's MeshFilter.mesh gives this filter its own mesh instance, so the edits below
        // affect only this chart.
        Mesh mesh = meshf.mesh;
        Vector3[] vertices = new Vector3[VERTICES_COUNT];              //顶点
        int numTriangles = VERTICES_COUNT - 2;          //三角面片的个数
        int[] triangles = new int[numTriangles * 3];     //每3个确定一个三角片
        // Each axis has its own scale. item0 and item5 are used as is, item1 is multiplied by 20,
        // item2 halved and item3 multiplied by 10. item4 is inverted as 1250 / item4, so a smaller
        // item4 lies further out. For example, item0 = 500 or item4 = 2.5 both reach the full base
        // vector.
        vertices[0] = new Vector3(Actual[0].x / 500 * item0, Actual[0].y / 500 * item0, 0);
        vertices[1] = new Vector3(Actual[1].x / 500 * (item1 * 20), Actual[1].y / 500 * (item1 * 20), 0);
        vertices[2] = new Vector3(Actual[2].x / 500 * (item2 / 2), Actual[2].y / 500 * (item2 / 2), 0);
        vertices[3] = new Vector3(Actual[3].x / 500 * (item3 * 10), Actual[3].y / 500 * (item3 * 10), 0);
        vertices[4] = new Vector3(Actual[4].x / 500 * (1250 / item4), Actual[4].y / 500 * (1250 / item4), 0);
        vertices[5] = new Vector3(Actual[5].x / 500 * item5, Actual[5].y / 500 * item5, 0);
        for (int i = 0; i < carInfoList.Length; i++)
        {
            // The marker world position is the vertex divided by 7.4. The loop runs over
            // carInfoList.Length, so that array may not have more than six entries.
            carInfoList[i].transform.position = vertices[i] / 7.4f;
        }
        // The four triangles (0,1,2), (2,3,4), (0,2,4) and (4,5,0) tile the hexagon. The index
        // order of assignment does not matter.
        triangles[0] = 0;
        triangles[1] = 1;
        triangles[2] = 2;
        triangles[3] = 2;
        triangles[4] = 3;
        triangles[5] = 4;
        triangles[9] = 4;
        triangles[10] = 5;
        triangles[11] = 0;
        triangles[6] = 0;
        triangles[7] = 2;
        triangles[8] = 4;
        mesh.vertices = vertices;
        mesh.triangles = triangles;
        distance = new System.Collections.Generic.List<float>();
        angle = new System.Collections.Generic.List<float>();
        for (int i = 0; i < VERTICES_COUNT; i++)
        {
            if (i != VERTICES_COUNT - 1)
            {
                carInfoLine[i].transform.localPosition = new Vector3((carInfoList[i].transform.localPosition.x + carInfoList[i + 1].transform.localPosition.x) / 2,
                    (carInfoList[i].transform.localPosition.y + carInfoList[i + 1].transform.localPosition.y) / 2, 0);
                // Mathf.Atan of the slope yields -90 to 90 degrees. A vertical edge divides by
                // zero, which gives an infinite slope and therefore ±90.
                angle.Add(Mathf.Rad2Deg * Mathf.Atan((carInfoList[i].transform.position.y - carInfoList[i + 1].transform.position.y) / (carInfoList[i].transform.position.x - carInfoList[i + 1].transform.position.x)));
                carInfoLine[i].transform.eulerAngles = new Vector3(0, 0, angle[i]);
                distance.Add(Vector3.Distance(carInfoList[i].transform.localPosition, carInfoList[i + 1].transform.localPosition));
                // A line's x scale is a quarter of the edge length measured in local coordinates.
                carInfoLine[i].transform.localScale = new Vector3(distance[i] / 4, 1, 1);
            }
            else
            {
                carInfoLine[i].transform.localPosition = new Vector3((carInfoList[i].transform.localPosition.x + carInfoList[0].transform.localPosition.x) / 2,
                    (carInfoList[i].transform.localPosition.y + carInfoList[0].transform.localPosition.y) / 2, 0);
                angle.Add(Mathf.Rad2Deg * Mathf.Atan((carInfoList[i].transform.position.y - carInfoList[0].transform.position.y) / (carInfoList[i].transform.position.x - carInfoList[0].transform.position.x)));
                carInfoLine[i].transform.eulerAngles = new Vector3(0, 0, angle[i]);
                distance.Add(Vector3.Distance(carInfoList[i].transform.localPosition, carInfoList[0].transform.localPosition));
                carInfoLine[i].transform.localScale = new Vector3(distance[i] / 4, 1, 1);
            }
        }
        // Moves the finished chart, markers and lines together, to x -419 under their parents.
        radarCarInfoList.gameObject.transform.localPosition = new Vector3(-419, 0, 0);
        radarCarInfoLine.gameObject.transform.localPosition = new Vector3(-419, 0, 0);
    }
}
