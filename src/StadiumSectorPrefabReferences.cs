/*
 * Stores inspector-assigned prefab references for blocks, roofs and guard walls; its Start and
 * Update are empty. Block and roof fields use the same names as
 * StadiumSectorCornerPrefabReferences, while guard walls have left and right fields where that
 * class has long and short.
 */
using UnityEngine;

public class StadiumSectorPrefabReferences : MonoBehaviour
{
    [Header("Blocks")]
    public GameObject Block_T0;
    public GameObject Block_T1;
    public GameObject Block_T2;
    public GameObject Block_T3;

    [Header("Roofs")]
    public GameObject B0_Roof_T0;
    public GameObject B0_Roof_T1;
    public GameObject B0_Roof_T2;
    public GameObject B0_Roof_T3;

    [Space(10)]
    public GameObject B1_Roof_T0;
    public GameObject B1_Roof_T1;
    public GameObject B1_Roof_T2;
    public GameObject B1_Roof_T3;
    
    [Space(10)]
    public GameObject B2_Roof_T0;
    public GameObject B2_Roof_T1;
    public GameObject B2_Roof_T2;
    public GameObject B2_Roof_T3;

    [Space(10)]
    public GameObject B3_Roof_T0;
    public GameObject B3_Roof_T1;
    public GameObject B3_Roof_T2;
    public GameObject B3_Roof_T3;

    /// <summary>
    /// Guard walls cover B1 to B3 only, each with T1 up to its own number on both sides. The BLock
    /// spellings are the names Unity stores assignments under, so renaming a field loses its
    /// prefab.
    /// </summary>
    [Header("GuardWalls")]
    public GameObject B1_LeftBlock_T1;
    public GameObject B1_RightBlock_T1;
    
    [Space(10)]
    public GameObject B2_LeftBlock_T1;
    public GameObject B2_LeftBLock_T2;
    public GameObject B2_RightBlock_T1;
    public GameObject B2_RightBLock_T2;
    
    [Space(10)]
    public GameObject B3_LeftBlock_T1;
    public GameObject B3_LeftBLock_T2;
    public GameObject B3_LeftBLock_T3;
    public GameObject B3_RightBlock_T1;
    public GameObject B3_RightBLock_T2;
    public GameObject B3_RightBLock_T3;

    private void Start() {
        
    }

    // Update is called once per frame
    private void Update() {
        
    }
}
