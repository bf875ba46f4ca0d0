/*
 * Holds inspector-assigned references for a kicker detail popup in the training screen. It has
 * images for the face, injury state and three progress bars, text fields for the kicker's name,
 * position, strength, injury and values, and buttons for moving between kickers, going back, three
 * stat views and four intensity levels. It joins the popup system by implementing IPopUp through a
 * settable Manager property.
 */
using Enums;
using Enums.Training;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class KickerDataTrainingView : MonoBehaviour, IPopUp
{
	#region Interface
	/// <summary>
	/// Auto-property required by IPopUp. Nothing in this class reads it.
	/// </summary>
	public PopUpManager Manager { get; set; }
	#endregion

	#region Variables
	[Header("Images")]
    public Image																	ImgKickerFace;
	public Image																	ImgInjuryStatus;
    public Image																	ImgTrainingProgressBar;
    public Image																	ImgFreshnessProgressBar;
    public Image																	ImgStaminaProgressBar;

    /// <summary>
    /// Space and Header only change the inspector layout, not behaviour.
    /// </summary>
    [Space(10)]
    [Header("TextData")]
    public TextMeshProUGUI													        TxtKickerName;
    public TextMeshProUGUI													        TxtKickerPosition;
    public TextMeshProUGUI													        TxtKickerStrength;
	public TextMeshProUGUI														    TxtInjuryStatus;
    public TextMeshProUGUI													        TxtKickerTrainingValue;
    public TextMeshProUGUI													        TxtKickerFreshnessValue;
    public TextMeshProUGUI													        TxtKickerStaminaValue;


    [Space(10)]
    [Header("Buttons")]
    public Button                                                                   BtnPreviousKicker;
    public Button                                                                   BtnNextKicker;
    public Button																	BtnBack;
    public Button																	BtnTraining;
    public Button																	BtnFreshness;
    public Button																	BtnEndurance;
    public Button                                                                   BtnIntensityEasygoing;
    public Button                                                                   BtnIntensityNormal;
    public Button                                                                   BtnIntensityChallenging;
    public Button                                                                   BtnIntensityDragging;
    /// <summary>
    /// HideInInspector hides the field in the editor, but as a public field it is still serialized.
    /// Nothing in this class reads it.
    /// </summary>
    [HideInInspector]
    public int												                        SelectedKickerIndex;
    #endregion

    public void InitializeGUI()
    {

    }
}
