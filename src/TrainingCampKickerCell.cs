using UnityEngine;

public class TrainingCampKickerCell : MonoBehaviour
{
    //Column 1
    public CellComponentText Position;
    //Column 2
    public CellComponentText Strength;
    //Column 3
    public CellComponentText Age;
    //Column 4
    public CellComponentText Name;
    //Column 5
    public CellComponentFillBar Morale;
    //Column 6
    public CellComponentFillBar Training;
    //Column 7
    public CellComponentFillBar Freshness;
    //Column 8
    public CellComponentFillBar Endurance;
    //Glow Canvas
    public CanvasGroup MoraleGlow, TrainingGlow, FreshnessGlow, StaminaGlow;
    /// <summary>
    /// Columns are assigned in the prefab; their order matches the on-screen table.
    /// </summary>
    public GameObject BarEndMarker;

    //This ID correlates to the list this is stored in, not to any external list
    [HideInInspector]
    public int ListIndex;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
