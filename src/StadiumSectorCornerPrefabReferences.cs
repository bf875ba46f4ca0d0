/*
 * Stores prefab GameObject references assigned in the Unity inspector, grouped under headers for
 * blocks, roofs, guard walls, roof lights and standalone lights. Nothing in the class reads these
 * fields.
 */
using UnityEngine;

public class StadiumSectorCornerPrefabReferences : MonoBehaviour {
    /// <summary>
    /// Header and Space attributes only group fields in the inspector and have no effect at
    /// runtime.
    /// </summary>
    [Header("Blocks")]
    public GameObject Block_T0;
    public GameObject Block_T1;
    public GameObject Block_T2;
    public GameObject Block_T3;

    /// <summary>
    /// The roof fields form a grid of four B groups by four T variants, named
    /// B&lt;group&gt;_Roof_T&lt;variant&gt;, sixteen fields in all.
    /// </summary>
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
    /// Guard walls exist only for B1 to B3, and each group has long and short fields for T1 up to
    /// its own number: B1 has T1, B2 has T1 and T2, and B3 has T1 to T3.
    /// </summary>
    [Header("GuardWalls")]
    public GameObject B1_LongBlock_T1;
    public GameObject B1_ShortBlock_T1;
    
    [Space(10)]
    public GameObject B2_LongBlock_T1;
    /// <summary>
    /// Field names mix Block and BLock; Unity stores inspector assignments under these exact names,
    /// so renaming a field drops its assigned prefab unless the old name is mapped with
    /// FormerlySerializedAs.
    /// </summary>
    public GameObject B2_LongBLock_T2;
    public GameObject B2_ShortBlock_T1;
    public GameObject B2_ShortBLock_T2;
    
    [Space(10)]
    public GameObject B3_LongBlock_T1;
    public GameObject B3_LongBLock_T2;
    public GameObject B3_LongBLock_T3;
    public GameObject B3_ShortBlock_T1;
    public GameObject B3_ShortBLock_T2;
    public GameObject B3_ShortBLock_T3;

    /// <summary>
    /// B0 has only a RoofT0 set, while B1 to B3 each have a RoofT0 set and a RoofT123 set, and
    /// every set has light variants T0 to T3, 28 fields in all.
    /// </summary>
    [Header("Roof Lights")]
    public GameObject B0_RoofT0_LightT0;
    public GameObject B0_RoofT0_LightT1;
    public GameObject B0_RoofT0_LightT2;
    public GameObject B0_RoofT0_LightT3;
    
    [Space(10)]
    public GameObject B1_RoofT0_LightT0;
    public GameObject B1_RoofT0_LightT1;
    public GameObject B1_RoofT0_LightT2;
    public GameObject B1_RoofT0_LightT3;
    [Space(10)]
    public GameObject B1_RoofT123_LightT0;
    public GameObject B1_RoofT123_LightT1;
    public GameObject B1_RoofT123_LightT2;
    public GameObject B1_RoofT123_LightT3;
    
    [Space(10)]
    public GameObject B2_RoofT0_LightT0;
    public GameObject B2_RoofT0_LightT1;
    public GameObject B2_RoofT0_LightT2;
    public GameObject B2_RoofT0_LightT3;
    [Space(10)]
    public GameObject B2_RoofT123_LightT0;
    public GameObject B2_RoofT123_LightT1;
    public GameObject B2_RoofT123_LightT2;
    public GameObject B2_RoofT123_LightT3;

    
    [Space(10)]
    public GameObject B3_RoofT0_LightT0;
    public GameObject B3_RoofT0_LightT1;
    public GameObject B3_RoofT0_LightT2;
    public GameObject B3_RoofT0_LightT3;
    [Space(10)]
    public GameObject B3_RoofT123_LightT0;
    public GameObject B3_RoofT123_LightT1;
    public GameObject B3_RoofT123_LightT2;
    public GameObject B3_RoofT123_LightT3;
    
    /// <summary>
    /// Pole lights form a grid of four B groups by four light variants, sixteen fields in all.
    /// </summary>
    [Header("Standalone Lights")]
    public GameObject B0_LightT0_Pole;
    public GameObject B0_LightT1_Pole;
    public GameObject B0_LightT2_Pole;
    public GameObject B0_LightT3_Pole;
    
    [Space(10)]
    public GameObject B1_LightT0_Pole;
    public GameObject B1_LightT1_Pole;
    public GameObject B1_LightT2_Pole;
    public GameObject B1_LightT3_Pole;
    
    [Space(10)]
    public GameObject B2_LightT0_Pole;
    public GameObject B2_LightT1_Pole;
    public GameObject B2_LightT2_Pole;
    public GameObject B2_LightT3_Pole;
    
    [Space(10)]
    public GameObject B3_LightT0_Pole;
    public GameObject B3_LightT1_Pole;
    public GameObject B3_LightT2_Pole;
    public GameObject B3_LightT3_Pole;

    /// <summary>
    /// Start and Update have empty bodies, so the component does nothing at runtime and only holds
    /// references.
    /// </summary>
    private void Start() {
        
    }

    // Update is called once per frame
    private void Update() {
        
    }
}
