/*
 * Builds a filled quadrilateral mesh from four user points and keeps it in step with them. Start
 * reads each point's world x and z into 2D vertices and triangulates them. It gives each vertex a
 * random color, attaches a renderer and filter, and turns the object 90° about x so the mesh plane
 * lines up with world x and z. Each Update rebuilds the mesh from the current points. It then
 * publishes the world-space vertices in Points, plus copies ordered by x and by z.
 */
using System;
using System.Linq;
using UnityEngine;

public class PolygonGen : MonoBehaviour
{
    public GameObject[] userPoints;
    public Vector2 one, two, three, four;
    public Vector3[] Points, ZSortedPoints, XSortedPoints;
    public Mesh thisMesh;
    private Color[] MeshColors;
    private Matrix4x4 localToWorld;
    Vector3[] newVerts;

    void Start()
    {
        one.x = userPoints[0].transform.position.x;
        two.x = userPoints[1].transform.position.x;
        three.x = userPoints[2].transform.position.x;
        four.x = userPoints[3].transform.position.x;

        one.y = userPoints[0].transform.position.z;
        two.y = userPoints[1].transform.position.z;
        three.y = userPoints[2].transform.position.z;
        four.y = userPoints[3].transform.position.z;

        Vector2[] points = {one,two,three,four};

        Vector3[] points3D = Array.ConvertAll(points, v => (Vector3)v);

        Triangulator Tr = new Triangulator(points);
        int[] indeces = Tr.Triangulate();

        // Colors are picked once and reused by UpdatePolygon, so they stay the same across
        // rebuilds.
        MeshColors = Enumerable.Range(0, points3D.Length).Select(i => UnityEngine.Random.ColorHSV()).ToArray();

        thisMesh = new Mesh();

        thisMesh.vertices = points3D;
        thisMesh.triangles = indeces;
        thisMesh.colors = MeshColors;
        thisMesh.RecalculateNormals();
        thisMesh.RecalculateBounds();

        gameObject.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Sprites/Default"));
        (gameObject.AddComponent(typeof(MeshFilter)) as MeshFilter).mesh = thisMesh;

        gameObject.transform.Rotate(Vector3.right * 90);
        newVerts = thisMesh.vertices;
    }

    void UpdatePolygon()
    {

        one.x = userPoints[0].transform.position.x;
        two.x = userPoints[1].transform.position.x;
        three.x = userPoints[2].transform.position.x;
        four.x = userPoints[3].transform.position.x;

        one.y = userPoints[0].transform.position.z;
        two.y = userPoints[1].transform.position.z;
        three.y = userPoints[2].transform.position.z;
        four.y = userPoints[3].transform.position.z;

        Vector2[] points = {one,two,three,four};

        Vector3[] points3D = Array.ConvertAll(points, v => (Vector3)v);

        Triangulator Tr = new Triangulator(points);
        int[] indeces = Tr.Triangulate();

        // Unity meshes created at runtime are not freed when their last reference goes, so the
        // previous mesh is destroyed before it is replaced.
        Destroy(thisMesh);
        thisMesh = new Mesh();

        thisMesh.vertices = points3D;
        thisMesh.triangles = indeces;
        thisMesh.colors = MeshColors;
        thisMesh.RecalculateNormals();
        thisMesh.RecalculateBounds();

        (gameObject.GetComponent(typeof(MeshFilter)) as MeshFilter).mesh = thisMesh;
    }
    
    void Update()
    {
        UpdatePolygon();

        if(localToWorld != transform.localToWorldMatrix)
        {
            localToWorld = transform.localToWorldMatrix;
        }
       

        // newVerts was sized in Start from the first mesh. This loop refills its four entries in
        // world space, and Points refers to that same array on every frame.
        for (int i = 0, l = newVerts.Length; i < l; i++)
        {
            newVerts[i] = localToWorld.MultiplyPoint3x4(thisMesh.vertices[i]);
        }

        Points = newVerts;
        
       
        XSortedPoints = Points.OrderBy(p => p.x).ToArray();
        ZSortedPoints = Points.OrderBy(p => p.z).ToArray();

    }
    
}
