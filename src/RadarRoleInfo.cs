/*
 * Draws the six-axis radar chart for a driver's stats, with the same steps as the car chart. Awake
 * stores a unit hexagon of base directions. RoleInfo scales each direction by one stat, moves six
 * markers to those points, rebuilds the "roleInfo" mesh as a filled hexagon, and lays six line
 * sprites along its edges. It zeroes both parent objects before placement and shifts them to x
 * -419 afterwards.
 */
using UnityEngine;

public class RadarRoleInfo : MonoBehaviour
{
    public static RadarRoleInfo instance;
    /// <summary>
    /// Vertex markers. The edge loop reads six of them.
    /// </summary>
    public UISprite[] roleInfoList;
    /// <summary>
    /// Edge sprites. Entry i spans marker i to i+1, and entry 5 closes the shape back to marker 0.
    /// </summary>
    public UISprite[] roleInfoLine;
    public GameObject radarRoleInfoList;
    public GameObject radarRoleInfoLine;
    private System.Collections.Generic.List<float> distance;
    private System.Collections.Generic.List<float> angle;
    /// <summary>
    /// Base direction of each axis. Multiplying by a stat over 500 gives the chart point.
    /// </summary>
    private Vector3[] Actual;
    private int VERTICES_COUNT = 6;    

    /// <summary>
    /// Actual must be filled here before RoleInfo runs, because RoleInfo scales it.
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

    public void RoleInfo(float item0, float item1, float item2, float item3, float item4, float item5)
    {
        // The parents are zeroed before markers are set by world position, so the markers' local
        // positions come out the same on every call. The later -419 shift then carries markers and
        // lines together.
        radarRoleInfoList.gameObject.transform.localPosition = Vector3.zero;
        radarRoleInfoLine.gameObject.transform.localPosition = Vector3.zero;
        MeshFilter meshf = (MeshFilter)GameObject.Find("roleInfo").GetComponent(typeof(MeshFilter));
        // MeshFilter.mesh returns an instance owned by this filter, so only the roleInfo object's
        // mesh changes.
        Mesh mesh = meshf.mesh;
        Vector3[] vertices = new Vector3[VERTICES_COUNT];              //顶点
        int numTriangles = VERTICES_COUNT - 2;          //三角面片的个数
        int[] triangles = new int[numTriangles * 3];     //每3个确定一个三角片
        // Per-axis scaling: item0 and item5 are used directly, item1 is multiplied by 20, item2
        // halved and item3 multiplied by 10. item4 is inverted as 1250 / item4, so item4 = 2.5
        // reaches the full base vector, as does item0 = 500.
        vertices[0] = new Vector3(Actual[0].x / 500 * item0, Actual[0].y / 500 * item0, 0);
        vertices[1] = new Vector3(Actual[1].x / 500 * (item1 * 20), Actual[1].y / 500 * (item1 * 20), 0);
        vertices[2] = new Vector3(Actual[2].x / 500 * (item2 / 2), Actual[2].y / 500 * (item2 / 2), 0);
        vertices[3] = new Vector3(Actual[3].x / 500 * (item3 * 10), Actual[3].y / 500 * (item3 * 10), 0);
        vertices[4] = new Vector3(Actual[4].x / 500 * (1250 / item4), Actual[4].y / 500 * (1250 / item4), 0);
        vertices[5] = new Vector3(Actual[5].x / 500 * item5, Actual[5].y / 500 * item5, 0);
        for (int i = 0; i < roleInfoList.Length; i++)
        {
            // Markers sit at the vertex divided by 7.4 in world space. The loop bound is
            // roleInfoList.Length, which may not exceed six.
            roleInfoList[i].transform.position = vertices[i] / 7.4f;
        }
        // Triangles (0,1,2), (2,3,4), (0,2,4) and (4,5,0) fill the hexagon. The assignment order
        // of the slots is irrelevant.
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
                roleInfoLine[i].transform.localPosition = new Vector3((roleInfoList[i].transform.localPosition.x + roleInfoList[i + 1].transform.localPosition.x) / 2,
                    (roleInfoList[i].transform.localPosition.y + roleInfoList[i + 1].transform.localPosition.y) / 2, 0);
                // The Atan of the slope gives an angle between -90 and 90 degrees. A zero x
                // difference produces an infinite slope, so the edge is turned by ±90.
                angle.Add(Mathf.Rad2Deg * Mathf.Atan((roleInfoList[i].transform.position.y - roleInfoList[i + 1].transform.position.y) / (roleInfoList[i].transform.position.x - roleInfoList[i + 1].transform.position.x)));
                roleInfoLine[i].transform.eulerAngles = new Vector3(0, 0, angle[i]);
                distance.Add(Vector3.Distance(roleInfoList[i].transform.localPosition, roleInfoList[i + 1].transform.localPosition));
                // The edge sprite is stretched to a quarter of the local distance between its two
                // markers.
                roleInfoLine[i].transform.localScale = new Vector3(distance[i] / 4, 1, 1);
            }else
            {
                roleInfoLine[i].transform.localPosition = new Vector3((roleInfoList[i].transform.localPosition.x + roleInfoList[0].transform.localPosition.x) / 2,
                    (roleInfoList[i].transform.localPosition.y + roleInfoList[0].transform.localPosition.y) / 2, 0);
                angle.Add(Mathf.Rad2Deg * Mathf.Atan((roleInfoList[i].transform.position.y - roleInfoList[0].transform.position.y) / (roleInfoList[i].transform.position.x - roleInfoList[0].transform.position.x)));
                roleInfoLine[i].transform.eulerAngles = new Vector3(0, 0, angle[i]);
                distance.Add(Vector3.Distance(roleInfoList[i].transform.localPosition, roleInfoList[0].transform.localPosition));
                roleInfoLine[i].transform.localScale = new Vector3(distance[i] / 4, 1, 1);
            }
        }
        // Shifts both parents, and with them the finished chart, to x -419.
        radarRoleInfoList.gameObject.transform.localPosition = new Vector3(-419, 0, 0);
        radarRoleInfoLine.gameObject.transform.localPosition = new Vector3(-419, 0, 0);
    }
}
