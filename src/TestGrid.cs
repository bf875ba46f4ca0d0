/*
 * Builds a width × height grid of cell instances, spaced 1.25 apart on X and Z, in Awake. Every
 * frame it recolours each cell by testing its position against a polygon component on another
 * object. A cell outside the polygon's sorted-point bounds gets one colour, a cell inside the
 * polygon another, and any other cell a third. The three colours are created in Start, so Update
 * relies on Start having run.
 */
using UnityEngine;

public class TestGrid : MonoBehaviour {
    public GridCell GridcellPrefab;
    public int height = 6, width = 6;
    public UnityEngine.UI.Text CellLabelPrefab;
    GridCell[] cells;
    public GameObject CenterPrefab;
    public GameObject polygon;

    Color colored;
    Color colDefault;
    Color colBoundCheck;

    void Awake() {
        // Cells are stored row by row, with index z × width + x. Changing height or width after
        // Awake does not resize the grid.
        cells = new GridCell[height * width];
        for(int z = 0, i = 0; z < height; z++) {
            for(int x = 0; x < width; x++, i++) {
                CreateCell(x, z, i);
            }
        }
    }

    /// <summary>
    /// Even-odd ray test in the XZ plane that counts polygon edges crossed to the right of the
    /// point. For the square (0,0),(2,0),(2,2),(0,2) and the point (1,1), only the edge at x = 2
    /// counts, so the result is inside.
    /// </summary>
    bool PointInPolygon(Vector3 point, Vector3[] polygonPoints) {
        if(polygonPoints.Length < 3) {
            return false;
        }
        int j = polygonPoints.Length - 1;
        bool inside = false;

        float pointX = point.x;
        float pointZ = point.z;

        Vector3 oldPoint = polygonPoints[j];
        float oldPointX = oldPoint.x, oldPointY = oldPoint.z, newPointX, newPointY;

        for(int i = 0; i < polygonPoints.Length; i++) {
            Vector3 newPoint = polygonPoints[i];
            newPointX = newPoint.x;
            newPointY = newPoint.z;

            // A horizontal edge makes both comparisons equal, so the XOR is false and the && skips
            // the division, meaning no divide by zero. Each crossing to the right of the point
            // flips inside.
            inside ^= ((newPointY > pointZ ^ oldPointY > pointZ) && pointX - newPointX < (pointZ - newPointY) * (oldPointX - newPointX) / (oldPointY - newPointY));

            oldPointY = newPointY;
            oldPointX = newPointX;
        }
        return inside;
    }

    void PointInPolygonWN(Vector2 point, Vector2[] points, int n) {

    }

    void CreateCell(int x, int z, int i) {
        Vector3 position;
        position.x = x * 1.25f;
        position.y = 0f;
        position.z = z * 1.25f;

        GridCell cell = cells[i] = Instantiate(GridcellPrefab);
        cell.transform.SetParent(transform, false);
        cell.transform.localPosition = position;
    }

    void Start() {
        // Only the Color values are kept from these temporary materials.
        Material tempMat = new Material(Shader.Find("Diffuse"));
        tempMat.color = new Color(1, 0, 0, 1);
        colored = tempMat.color;
        tempMat = new Material(Shader.Find("Diffuse"));
        tempMat.color = new Color(1, 0.5f, 1, 1);
        colDefault = tempMat.color;
        tempMat = new Material(Shader.Find("Diffuse"));
        tempMat.color = new Color(0.5f, 1, 1, 1);
        colBoundCheck = tempMat.color;
    }
    void SetMaterial(Renderer renderer, Material material) {
        if(renderer.material != material) {
            renderer.material = material;
        }
    }
    /// <summary>
    /// Reading renderer.material gives the renderer its own material instance. The comparison skips
    /// redundant SetColor calls on every frame.
    /// </summary>
    void Colorize(Renderer renderer, Color col) {
        if(renderer.material.GetColor("_Color") != col) {
            renderer.material.SetColor("_Color", col);
        }
    }

    void Update() {
        PolygonGen polyGen = polygon.GetComponent<PolygonGen>();

        foreach(GridCell cell in cells) {
            Renderer rend = cell.gameObject.GetComponent<Renderer>();

            if(polyGen.ZSortedPoints.Length != 0 && polyGen.XSortedPoints.Length != 0) {
                // The bounding test reads indexes 0 and 3 of the sorted arrays as the extremes, so
                // PolygonGen must supply at least four sorted points. Cells are skipped while
                // either array is empty.
                Vector3 chPos = cell.transform.position;
                //quick boundary check;
                if(chPos.z > polyGen.ZSortedPoints[3].z ||
                chPos.z < polyGen.ZSortedPoints[0].z ||
                chPos.x > polyGen.XSortedPoints[3].x ||
                chPos.x < polyGen.XSortedPoints[0].x) {
                    Colorize(rend, colBoundCheck);
                }
                else if(PointInPolygon(cell.transform.position, polyGen.Points)) {
                    Colorize(rend, colored);
                }
                else {
                    Colorize(rend, colDefault);
                }

            }
        }
    }
}
