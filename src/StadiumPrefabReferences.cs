/*
 * Holds Inspector-assigned prefab references for the stadium itself. These are four side sectors
 * and four corner sectors, each a reference component of its own, plus T0 to T3 display and field
 * prefabs. Start and Update are empty.
 */
using UnityEngine;

public class StadiumPrefabReferences : MonoBehaviour
{
    [Header("Stadium Sectors")]
    public StadiumSectorPrefabReferences NorthSector;
    public StadiumSectorPrefabReferences WestSector;
    public StadiumSectorPrefabReferences EastSector;
    public StadiumSectorPrefabReferences SouthSector;
    public StadiumSectorCornerPrefabReferences NorthWestSector;
    public StadiumSectorCornerPrefabReferences NorthEastSector;
    public StadiumSectorCornerPrefabReferences SouthWestSector;
    public StadiumSectorCornerPrefabReferences SouthEastSector;

    [Header("Displays")]
    public GameObject DisplayT0;
    public GameObject DisplayT1;
    public GameObject DisplayT2;
    public GameObject DisplayT3;

    [Header("Fields")]
    public GameObject FieldT0;
    public GameObject FieldT1;
    public GameObject FieldT2;
    public GameObject FieldT3;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
