/*
 * Merges the meshes of this object's children into one new mesh on its own MeshFilter, gives it
 * top-down UVs, then hides the direct children. DeleteGeneratedMesh reverses this: it destroys
 * that mesh and shows the children again. It reads sharedMesh, so it expects CombineMeshes to have
 * run first.
 */
using UnityEngine;

public class MeshCombiner : MonoBehaviour
{
    public void Awake()
    {
    }

    public void CombineMeshes()
    {
        Quaternion oldRot = transform.rotation;
        Vector3    oldPos = transform.position;
        // The pose is saved and zeroed here and restored after combining, so the mesh is built
        // while the object sits at the origin with no rotation.
        transform.rotation = Quaternion.identity;
        transform.position = Vector3.zero;

        MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();
        Debug.Log(name + "is combining " + meshFilters.Length + "meshes ");
        Mesh finalMesh = new Mesh();
        finalMesh.name = "GeneratedMesh";

        CombineInstance[] combine = new CombineInstance[meshFilters.Length];

        for (int i = 0; i < meshFilters.Length; i++)
        {
            // GetComponentsInChildren also returns this object's own MeshFilter, so that entry is
            // skipped and its slot keeps default values.
            if (meshFilters[i].transform == transform) continue;

            combine[i].subMeshIndex = 0;
            combine[i].mesh         = meshFilters[i].sharedMesh;
            // Maps the child's vertices from its local space into this object's local space.
            combine[i].transform    = transform.worldToLocalMatrix * meshFilters[i].transform.localToWorldMatrix;
        }

        finalMesh.CombineMeshes(combine);

        GetComponent<MeshFilter>().sharedMesh = finalMesh;

        Vector3[] verts = finalMesh.vertices;
        Vector2[] uvs   = new Vector2[verts.Length];

        for (int i = 0; i < uvs.Length; i++)
        {
            // Projects each vertex onto the XZ plane; for example, a vertex at (2, 5, 3) gets UV
            // (2, 3).
            uvs[i] = new Vector2(verts[i].x, verts[i].z);
        }

        GetComponent<MeshFilter>().sharedMesh.uv = uvs;

        GetComponent<MeshFilter>().sharedMesh.RecalculateNormals();
        GetComponent<MeshFilter>().sharedMesh.RecalculateTangents();
        GetComponent<MeshFilter>().sharedMesh.RecalculateBounds();

        transform.rotation = oldRot;
        transform.position = oldPos;

        for (int j = 0; j < transform.childCount; j++)
        {
            transform.GetChild(j).gameObject.SetActive(false);
        }
    }

    public void DeleteGeneratedMesh()
    {
        GetComponent<MeshFilter>().sharedMesh.Clear();
        // Passing true lets DestroyImmediate remove the mesh even when it is an asset.
        DestroyImmediate(GetComponent<MeshFilter>().sharedMesh, true);
        GetComponent<MeshFilter>().sharedMesh = null;
        for (int j = 0; j < transform.childCount; j++)
        {
            transform.GetChild(j).gameObject.SetActive(true);
        }
    }

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void OnDisable()
    {
    }
}
