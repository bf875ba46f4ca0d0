/*
 * Builds a filled four-corner mesh from the x/y positions of four scene objects. Awake reads the
 * points, triangulates them with Triangulator, creates the mesh with transparent vertex colors,
 * adds a MeshRenderer using the Sprites/Default shader and a MeshFilter, then calls UpdatePolygon.
 * UpdatePolygon builds a new mesh from the current positions, assigns it to the existing
 * MeshFilter and refreshes Points along with copies sorted by x and by y. It depends on the
 * MeshFilter that Awake adds.
 */
using System.Linq;
using UnityEngine;
using System;

public class PolygonGenerator : MonoBehaviour
{

    /// <summary>
    /// At least four entries are needed; only the first four are read, and their z is ignored.
    /// </summary>
    public GameObject[] userPoints;

    public Vector2 one;
    public Vector2 two;
    public Vector2 three;
    public Vector2 four;

    public Vector3[] Points;
    public Vector3[] YSortedPoints;
    public Vector3[] XSortedPoints;

    public Mesh thisMesh;

    
    Color[] MeshColors;

    Matrix4x4 localToWorld;
    Vector3[] newVerts;

    // Use this for initialization
    void Awake()
    {
        one.x = userPoints[0].transform.position.x;
        two.x = userPoints[1].transform.position.x;
        three.x = userPoints[2].transform.position.x;
        four.x = userPoints[3].transform.position.x;
        one.y = userPoints[0].transform.position.y;
        two.y = userPoints[1].transform.position.y;
        three.y = userPoints[2].transform.position.y;
        four.y = userPoints[3].transform.position.y;

        Vector2[] vertices2D = new Vector2[] { one, two, three, four };
        // The implicit Vector2-to-Vector3 conversion sets every z to 0, so the mesh lies flat in
        // its local plane.
        Vector3[] vertices3D = System.Array.ConvertAll<Vector2, Vector3>(vertices2D, v => v);

        Triangulator tr = new Triangulator(vertices2D);
        int[] triangles = tr.Triangulate();

        // One Color.clear (alpha 0) per vertex. UpdatePolygon reuses this array, so color changes
        // written into it carry over to each rebuilt mesh.
        MeshColors = Enumerable.Range(0, vertices3D.Length).Select(i => Color.clear).ToArray();

        thisMesh = new Mesh
        {
            vertices = vertices3D,
            triangles = triangles,
            colors = MeshColors
        };
        thisMesh.RecalculateNormals();
        thisMesh.RecalculateBounds();

        // Added once here; calling Awake's setup again would try to add a second renderer and
        // filter.
        this.gameObject.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Sprites/Default"));
        
        MeshFilter filter = (this.gameObject.AddComponent(typeof(MeshFilter)) as MeshFilter);
        filter.mesh = thisMesh;

        

        // cache the vertices so we can check if the object changes
        newVerts = thisMesh.vertices;

        // actually move the vertices
        UpdatePolygon();

        // remember what matrix they're relative to
        if (localToWorld != this.transform.localToWorldMatrix)
        {
            localToWorld = this.transform.localToWorldMatrix;
        }
        // cache the vertices so we can check if the object changes
        newVerts = thisMesh.vertices;

        // Points hold the userPoints' world x/y, used unchanged as mesh-local vertices.
        Points = newVerts;
        // Sorted copies give the extreme points directly, e.g. XSortedPoints[0] has the smallest x
        // and YSortedPoints[3] the largest y.
        XSortedPoints = Points.OrderBy(p => p.x).ToArray();
        YSortedPoints = Points.OrderBy(p => p.y).ToArray();


    }

    /// <summary>
    /// Call this after moving any of the four userPoints; each call replaces the filter's mesh with
    /// a freshly triangulated one.
    /// </summary>
    public void UpdatePolygon()
    {
        one.x = userPoints[0].transform.position.x;
        two.x = userPoints[1].transform.position.x;
        three.x = userPoints[2].transform.position.x;
        four.x = userPoints[3].transform.position.x; 
        one.y = userPoints[0].transform.position.y;
        two.y = userPoints[1].transform.position.y;
        three.y = userPoints[2].transform.position.y;
        four.y = userPoints[3].transform.position.y;

        Vector2[] vertices2D = new Vector2[] { one, two, three, four };
        Vector3[] vertices3D = System.Array.ConvertAll<Vector2, Vector3>(vertices2D, v => v);

        // Triangulation runs again because moved points can change which corners form the two
        // triangles.
        Triangulator tr = new Triangulator(vertices2D);
        int[] triangles = tr.Triangulate();

        thisMesh = new Mesh
        {
            vertices = vertices3D,
            triangles = triangles,
            colors = MeshColors
        };
        thisMesh.RecalculateNormals();
        thisMesh.RecalculateBounds();

        

        (this.gameObject.GetComponent(typeof(MeshFilter)) as MeshFilter).mesh = thisMesh;

        // Records the transform matrix the cached vertices belong to, so later code can tell
        // whether the object moved.
        if (localToWorld != this.transform.localToWorldMatrix)
        {
            localToWorld = this.transform.localToWorldMatrix;
        }
        // cache the vertices so we can check if the object changes
        newVerts = thisMesh.vertices;

        Points = newVerts;
        XSortedPoints = Points.OrderBy(p => p.x).ToArray();
        YSortedPoints = Points.OrderBy(p => p.y).ToArray();

    }

    // Update is called once per frame
    void Update()
    {
    }
}
