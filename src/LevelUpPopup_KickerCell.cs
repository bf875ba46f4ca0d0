/*
 * Holds the cell components of one kicker row in a level-up popup, plus its list index.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelUpPopup_KickerCell : MonoBehaviour
{
    public CellComponentText Position;
    public CellComponentText Name;
    public CellComponentText Age;
    public CellComponentFillBar Training;
    public CellComponentText Strength;
    public CanvasGroup TrainingGlow;
    public Button CellBtn;
    public GameObject BarEndMarker;
    /// <summary>
    /// Hidden in the inspector, so it is set at runtime.
    /// </summary>
    [HideInInspector] public int ListIndex;
}
