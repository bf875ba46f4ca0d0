/*
 * Keeps the UI references for one transfer row and shows or hides them together through Active;
 * the flags and background image are left untouched by that toggle.
 */
using UnityEngine;

public class KickerDataTransfersTab_DetailRow : MonoBehaviour
{
    [Header("Row Refs")]
    public TMPro.TextMeshProUGUI DateText;
    
    public UnityEngine.UI.Image FromCrest;
    public CellComponentFlag FromFlag;
    public TMPro.TextMeshProUGUI FromClubText;
    
    public UnityEngine.UI.Image ToCrest;
    public CellComponentFlag ToFlag;
    public TMPro.TextMeshProUGUI ToClubText;
    
    public TMPro.TextMeshProUGUI MarketworthText;
    public TMPro.TextMeshProUGUI TransferCostText;
    public UnityEngine.UI.Image BGImage;

    public bool Active
    {
        get { return _active; }
        // Each referenced text and crest must be assigned first, since every one is dereferenced
        // here.
        set
        {
            _active = value;
            this.DateText.gameObject.SetActive(_active);
            this.FromCrest.gameObject.SetActive(_active);
            this.FromClubText.gameObject.SetActive(_active);
            this.ToCrest.gameObject.SetActive(_active);
            this.ToClubText.gameObject.SetActive(_active);
            this.MarketworthText.gameObject.SetActive(_active);
            this.TransferCostText.gameObject.SetActive(_active);
        }
    }

    /// <summary>
    /// Starts false, yet nothing is hidden until Active is set.
    /// </summary>
    private bool _active;
}
