/*
 * Shows the preseason overview page: a player summary, jersey preview, popup buttons for balance
 * sheet, squad and credits, and status rows for co-trainer, goalkeeper trainer and stamina
 * trainers. The parent CanvasGroup starts hidden and fades in after the first frame, once the
 * jersey designer has been set up. The staff rows are rebuilt every frame from the staff manager,
 * so changes made through the staff popups show on the next frame.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Controls the PreseasonOverView
/// </summary>
public class PreseasonOverViewGUI : MonoBehaviour
{
    public PreseasonPlayerSummary Summary;

    public ClubJerseyDesign JerseyDesigner;

    [SerializeField]
    private ButtonScript_Redesign squadButton;

    [SerializeField, Header("Button Targets")]
    private Button _balanceSheetPopUpButton;
    [SerializeField]
    private TextMeshProUGUI _balanceSheetPopUpButtonText;
    [SerializeField]
    private Image _balanceSheetPopUpButtonImage;

    [SerializeField]
    private Button _squadPopUpButton;

    [SerializeField]
    private Button _creditsPopUpButton;

    [SerializeField, Space]
    private ButtonScript_Redesign _coTrainerDataSheetBtn;
    [SerializeField]
    private TextMeshProUGUI coTrainerName;
    [SerializeField]
    private CellComponentTalent coTrainerTalentObj;

    [SerializeField, Space]
    private ButtonScript_Redesign _gkTrainerDataSheetBtn;
    [SerializeField]
    private TextMeshProUGUI gkTrainerName;
    [SerializeField]
    private CellComponentTalent gkTrainerTalentObj;

    [SerializeField, Space]
    private ButtonScript_Redesign _stamTrainerStaffListBtn;
    [SerializeField, Space]
    private ButtonScript_Redesign _stamTrainerCandidateBtn;
    [SerializeField]
    private TextMeshProUGUI stamTrainerCount;

    [SerializeField, Header("PopUps")]
    private UnityEngine.GameObject _balanceSheetPopUpPrefab;
    [SerializeField]
    private UnityEngine.GameObject _squadPopUpPrefab;
    [SerializeField]
    private UnityEngine.GameObject _creditsPopUpPrefab;

    /// <summary>
    /// Cached in Start and used by the staff button listeners.
    /// </summary>
    private StaffManager staffMan;

    // Start is called before the first frame update
    private void Start()
    {
        staffMan = GameManager.Instance.StaffMgr;
        // The parent must carry a CanvasGroup. Alpha 0 keeps the page hidden until showAfterFrames
        // fades it in.
        transform.parent.GetComponent<CanvasGroup>().alpha = 0;
        SetupButtons();

        Summary.UpdateSummary(GameManager.Instance);

        this.StartCoroutine<int>(showAfterFrames());
    }


    /// <summary>
    /// Polls the staff manager each frame rather than reacting to staff events.
    /// </summary>
    private void Update()
    {
        UpdateCoTrainer();
        UpdateGKTrainer();
        UpdateStaminaTrainer();
    }

    private void SetupButtons()
    {
        SetupSquadButton();

        // In preview mode the balance sheet button gets no listener. It is disabled instead, and
        // its text and image are drawn at half alpha.
        if (!SettingsService.IsPreviewModeOn)
        {
            _balanceSheetPopUpButton.onClick.AddListener(() =>
            {
                OnClickBalanceSheet();
            });
        }
        else
        {
            _balanceSheetPopUpButton.interactable = false;
            _balanceSheetPopUpButton.enabled = false;
            var tempColor = _balanceSheetPopUpButtonText.color;
            tempColor.a = .5f;
            _balanceSheetPopUpButtonText.color = tempColor;
            tempColor = _balanceSheetPopUpButtonImage.color;
            tempColor.a = .5f;
            _balanceSheetPopUpButtonImage.color = tempColor;
        }

        UpdateCoTrainer();
        // Opens the data sheet when a co-trainer exists, otherwise the candidate list.
        _coTrainerDataSheetBtn.GetButton().onClick.AddListener(() =>
        {
            Staff staffMember = GetCoTrainer();
            
            if (staffMember != null)
            {
                staffMan.ShowStaffDataSheet(staffMember, null);
                return;
            }
            staffMan.ShowStaffCandidateListPopUp(StaffConfigs.StaffType.CoTrainer, null);
        });

        UpdateGKTrainer();
        _gkTrainerDataSheetBtn.GetButton().onClick.AddListener(() =>
        {
            Staff staffMember = GetGKTrainer();

            if (staffMember != null)
            {
                staffMan.ShowStaffDataSheet(staffMember, null);
                return;
            }
            // The goalkeeper trainer row behaves the same way: data sheet if one exists, candidate
            // list if not.
            staffMan.ShowStaffCandidateListPopUp(StaffConfigs.StaffType.GoalkeeperTrainer, null);
        });

        UpdateStaminaTrainer();

        // The candidate list opens for the stamina trainer type and the staff list shows the hired
        // ones. UpdateStaminaTrainer decides which of the two buttons is interactable.
        _stamTrainerCandidateBtn.GetButton().onClick.AddListener(() =>
        {
            staffMan.ShowStaffCandidateListPopUp(StaffConfigs.StaffType.StaminaTrainer, null);
        });

        _stamTrainerStaffListBtn.GetButton().onClick.AddListener(() =>
        {
            staffMan.ShowStaffListPopUp(StaffConfigs.StaffType.StaminaTrainer, null);
        });

        _squadPopUpButton.onClick.AddListener(() => {
            OnClickSquad();
        });

        _creditsPopUpButton.onClick.AddListener(() => {
            OnClickCredits();
        });
    }

    /// <summary>
    /// The button label shows DataSheet or CandidateList to match what a click will open. With no
    /// co-trainer the name shows "-", the talent widget is hidden and talent 0 is set.
    /// </summary>
    private void UpdateCoTrainer()
    {
        Staff coTrainer = GetCoTrainer();
        _coTrainerDataSheetBtn.GetComponentInChildren<TextMeshProUGUI>().text = SettingsService.GetLocalizedWord(coTrainer != null ? "DataSheet" : "CandidateList");
        coTrainerName.text = coTrainer != null ? coTrainer.GetFullName() : "-";
        coTrainerTalentObj.gameObject.SetActive(coTrainer != null);
        coTrainerTalentObj.SetTalent(coTrainer != null ? coTrainer.Talent : 0, false);
    }

    private void UpdateGKTrainer()
    {
        Staff gkTrainer = GetGKTrainer();
        _gkTrainerDataSheetBtn.GetComponentInChildren<TextMeshProUGUI>().text = SettingsService.GetLocalizedWord(gkTrainer != null ? "DataSheet" : "CandidateList");
        gkTrainerName.text = gkTrainer != null ? gkTrainer.GetFullName() : "-";
        gkTrainerTalentObj.gameObject.SetActive(gkTrainer != null);
        gkTrainerTalentObj.SetTalent(gkTrainer != null ? gkTrainer.Talent : 0, false);
    }

    private void UpdateStaminaTrainer()
    {
        // With 1 hired of a maximum of 2, the row shows "(1 Of 2)" with a localized Of and enables
        // both buttons. At 2 of 2 the candidate button is disabled, and at 0 the staff list button
        // is.
        System.Collections.Generic.List<Staff> tmpStaffMemList = staffMan.GetStaffMembers(StaffConfigs.StaffType.StaminaTrainer);
        int maxHires = staffMan.GetStaffMaxHires(StaffConfigs.StaffType.StaminaTrainer);
        stamTrainerCount.text = "(" + tmpStaffMemList.Count.ToString() + " " + SettingsService.GetLocalizedWord("Of") + " " + maxHires.ToString() + ")";

        _stamTrainerCandidateBtn.GetButton().interactable = tmpStaffMemList.Count < maxHires;
        _stamTrainerStaffListBtn.GetButton().interactable = tmpStaffMemList.Count > 0;
    }

    /// <summary>
    /// Returns the first co-trainer, or null when the list is null or empty. GetGKTrainer uses the
    /// same rule for goalkeeper trainers.
    /// </summary>
    private Staff GetCoTrainer()
    {
        var coTrainers = GameManager.Instance.StaffMgr.GetStaffMembers(StaffConfigs.StaffType.CoTrainer);
        if (coTrainers == null || coTrainers.Count <= 0)
        {
            return null;
        }
        return coTrainers[0];
    }

    private Staff GetGKTrainer()
    {
        var goalkeeperTrainers = GameManager.Instance.StaffMgr.GetStaffMembers(StaffConfigs.StaffType.GoalkeeperTrainer);
        if (goalkeeperTrainers == null || goalkeeperTrainers.Count <= 0)
        {
            return null;
        }
        return goalkeeperTrainers[0];
    }

    private void SetupSquadButton()
    {
        squadButton.GetButton().onClick.AddListener(() =>
        {
        });
    }

    public void OnClickBalanceSheet ()
    {
        PopUpManager PopUpMgr = GUIManager.Instance.PopUpMgr;
        // The popup spawn is passed as a delegate to PushAndPeekPopUp rather than called directly.
        // The squad and credits handlers follow the same pattern.
        GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(delegate
        {
            PopUpMgr.SpawnPopUp(_balanceSheetPopUpPrefab);
        });
    }

    public void OnClickSquad()
    {
        PopUpManager PopUpMgr = GUIManager.Instance.PopUpMgr;
        GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(delegate
        {
            PopUpMgr.SpawnPopUp(_squadPopUpPrefab);
        });
    }

    public void OnClickCredits()
    {
        PopUpManager PopUpMgr = GUIManager.Instance.PopUpMgr;
        GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(delegate
        {
            PopUpMgr.SpawnPopUp(_creditsPopUpPrefab);
        });
    }

    /// <summary>
    /// Waits for the end of the first frame, sets up the jersey designer, then fades the parent
    /// group from 0 to 1 over 0.25 s.
    /// </summary>
    private System.Collections.IEnumerator showAfterFrames()
    {
        yield return new WaitForEndOfFrame();

        SetupJerseyDesigner();

        yield return GUIUtilities.FadeCanvasGroup(0, 1, transform.parent.GetComponent<CanvasGroup>(), 0.25f);
    }

    private void SetupJerseyDesigner()
    {
        JerseyDesigner.InitializeDefault(() =>
        {
        });
    }

    private void OnDestroy()
    {
    }
}
