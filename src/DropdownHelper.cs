/*
 * Adds type-to-search, a highlighted and scrolled-to current row, and arrow and caption styling to
 * a CM_DropDown on the same GameObject. A click while interactable starts WaitForDropdownList,
 * which waits for the opened list's ScrollRect, marks the selected row, optionally resizes the
 * list and snaps to that row. Update notices the expansion and snapshots the options. It also
 * turns letter keys into a search string that filters the options and reopens the list, and
 * handles Backspace. Leaving with the pointer starts TrackIfDataTableWasClosed, which detects that
 * the list closed and then restores the full option list through OnClose.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

/// <summary>
/// This class holds helper methods for dropdown menus
/// </summary>
public class DropdownHelper : MonoBehaviour, IPointerUpHandler, IPointerExitHandler, IPointerClickHandler
{
    public bool ScaleDropdownTable = true;

    public Sprite ArrowButtonNormal;
    public Sprite ArrowButtonSelected;
    public Sprite ArrowNormal;
    public Sprite ArrowSelected;
    public Image ArrowButton;
    public Image Arrow;
    public Image OverlapImage;

    [SerializeField]
    private DataTable dataTable;
    private ScrollRect DropdownList;
    [SerializeField]
    private CM_DropDown Selection;
    [SerializeField]
    private bool active = false;

    [SerializeField]
    private int initialChildCount;

    /// <summary>
    /// These handles keep each coroutine to one running instance. Each coroutine clears its own
    /// handle when it ends.
    /// </summary>
    private Coroutine<int> TrackRoutine;
    private Coroutine<int> TrackDropDownListInit;

    /// <summary>
    /// KeyCode values A through Z, checked on each frame while the list is open.
    /// </summary>
    private List<KeyCode> letters = Enum.GetValues(typeof(KeyCode)).Cast<KeyCode>().Where(k => k >= KeyCode.A && k <= KeyCode.Z).ToList();

    /// <summary>
    /// Keys pressed while the list is open, kept until released. Created in OnEnable and set to
    /// null in OnDisable, matching when Update can run.
    /// </summary>
    private List<KeyCode> _keysDown;

    #region dropDownSearchFields
    private class LabelData
    {
        public string LabelText;
        public int MinSize;
        public int MaxSize;
        public GameObject LabelObject;

        public LabelData(string labelText, int minSize, int maxSize, GameObject labelObject)
        {
            LabelText = labelText;
            MinSize = minSize;
            MaxSize = maxSize;
            LabelObject = labelObject;
        }
    }

    #endregion

    #region dropDownSearchFields

    /// <summary>
    /// originalData is the full option list captured by OnOpen. filteredData is rebuilt from it on
    /// each search change and shown in place of the options.
    /// </summary>
    private List<TMP_Dropdown.OptionData> originalData = new List<TMP_Dropdown.OptionData>();
    private List<TMP_Dropdown.OptionData> filteredData = new List<TMP_Dropdown.OptionData>();

    /// <summary>
    /// New characters are refused only once the string is longer than this, so with 14 a fifteenth
    /// character is still accepted.
    /// </summary>
    [SerializeField]
    private int maxSearchLength = 14;

    private string searchString = "";

    private bool isOpen = false;
    private int originalValue = 0;

    /// <summary>
    /// Caption colour saved while the dropdown shows as deactivated. Null means nothing is saved,
    /// so disabling it again keeps the first colour.
    /// </summary>
    private Color? savedCaptionColor;

    #endregion

    /// <summary>
    /// Sets the dropdown interactable.
    /// </summary>
    public void SetDropdownInteractable(bool isInteractable)
    {
        Selection.interactable = isInteractable;

        // Disabling the component also stops Update, so no keyboard search runs while the dropdown
        // can't be used.
        this.enabled = isInteractable; // update method in this script also for waiting for click selection

        SetDropDownTextColors();
        SetArrowButtonState();
    }

    # region dropdownSearchStuff
    public void OnPointerClick(PointerEventData eventData)
    {
        if (Selection.interactable)
        {
            Arrow.sprite = this.ArrowSelected;

            this.active = (this.active) ? this.active : true;
            if (this.OverlapImage.enabled != this.active) this.OverlapImage.enabled = this.active;
            // Starts the list initialisation only if it isn't already running.
            if (TrackDropDownListInit == null) TrackDropDownListInit = this.StartCoroutine<int>(WaitForDropdownList());
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
    }

    public void OnPointerExit(PointerEventData eventData)
    {
       if ((this.active) && (this.TrackRoutine == null))
        {
            TrackRoutine = this.StartCoroutine<int>(TrackIfDataTableWasClosed());
        }             
    }

    private void Awake()
    {
        Selection = this.transform.GetComponent<CM_DropDown>();
    }

    private void Start()
    {
        Selection = this.transform.GetComponent<CM_DropDown>();

        // Recorded before any list opens, as the baseline used to detect the list closing.
        initialChildCount = Selection.transform.childCount;

        SetArrowButtonState();
        SetDropDownTextColors();
    }

    private void SetDropDownTextColors()
    {
        if (!Selection.interactable)
        {
            if (savedCaptionColor == null) savedCaptionColor = Selection.captionText.color;
            Selection.captionText.color = GameDesignData.Colors.GuiBase.GetFontColor(GUIColors.FontColorStyle.Deactive);            
        }
        else if (savedCaptionColor != null)
        {
            Selection.captionText.color = savedCaptionColor.Value;
            savedCaptionColor = null;
        }
    }

    private void SetArrowButtonState()
    {
        if (Selection.interactable)
        {
            ArrowButton.enabled = true;
            Arrow.enabled = true;
        }
        else
        {
            ArrowButton.enabled = false;
            Arrow.enabled = false;
        }
    }

    public void OnEnable()
    {
        this._keysDown = new List<KeyCode>();
    }

    public void OnDisable()
    {
        this._keysDown = null;
    }

    private void OnOpen()
    {
        isOpen = true;

        // Separate lists are made so the snapshot survives while search results replace the
        // dropdown's options. originalValue records the selection at opening.
        originalData = new List<TMP_Dropdown.OptionData>(Selection.options);
        filteredData = new List<TMP_Dropdown.OptionData>(originalData);
        originalValue = Selection.value;
    }

    private void OnClose()
    {
        isOpen = false;
        searchString = "";

        // The selected text is read from the filtered options before they are replaced, then
        // looked up by text in the full list so the same entry stays selected. With duplicate
        // texts the first match wins.
        string selectedOption = Selection.options.Count > 0 ? Selection.options[Selection.value].text : string.Empty;

        Selection.options = new List<TMP_Dropdown.OptionData>(originalData);

        if (selectedOption != string.Empty)
        {
            for (int i = 0; i < Selection.options.Count; i++)
            {
                if (Selection.options[i].text == selectedOption)
                {
                    Selection.value = i;
                    break;
                }
            }
        }
    }

    public void Update()
    {
        // OnOpen runs once per opening, because isOpen is cleared only by OnClose.
        if (Selection.IsExpanded && !isOpen) OnOpen();
        
        if (!Selection.IsExpanded) return;
        
        // Each letter key pressed this frame is appended. Quote, BackQuote and Semicolon append Ä,
        // Ö and Ü.
        if (Input.anyKeyDown)
        {
            for (var i = 0; i < letters.Count; i++)
            {
                KeyCode kc = letters[i];
                
                if (Input.GetKeyDown(kc))
                {
                    _keysDown.Add(kc);
                    OnKeyDown(kc.ToString());
                }
            }
            
            if (Input.GetKeyDown(KeyCode.Quote))
            {
                _keysDown.Add(KeyCode.Quote);
                OnKeyDown("Ä");
            }
            
            if (Input.GetKeyDown(KeyCode.BackQuote))
            {
                _keysDown.Add(KeyCode.BackQuote);
                OnKeyDown("Ö");
            }
            
            if (Input.GetKeyDown(KeyCode.Semicolon))
            {
                _keysDown.Add(KeyCode.Semicolon);
                OnKeyDown("Ü");
            }
        }
        
        // Released keys are removed. j steps back after RemoveAt so the element shifted into slot
        // j isn't skipped.
        if (_keysDown.Count > 0)
        {
            for (var j = 0; j < _keysDown.Count; j++)
            {
                if (Input.GetKeyUp(_keysDown[j]))
                {
                    _keysDown.RemoveAt(j);
                    j--;
                }
            }
        }

        if (Input.GetKeyDown(KeyCode.Backspace)) DeleteString();       
    }
    
    private void OnKeyDown(string kc)
    {
        if ((kc.Length != 1) || (searchString.Length > maxSearchLength)) return;

        searchString += kc;
        OnSearchChange();

        // The search uses the filtered options. The first one that starts with the search string,
        // ignoring case, is highlighted and scrolled to. Example: with Abacus and Banana, the
        // search BA keeps both and picks index 1.
        for (var i = 0; i < Selection.options.Count; i++)
        {
            if (Selection.options[i].text.Length < searchString.Length) continue;

            var subString = Selection.options[i].text.Substring(0, searchString.Length).ToLower();            
            if (string.Equals(searchString.ToLower(), subString))
            {
                StartCoroutine(ScrollAndHighlight(i));
                break;
            }            
        }
    }

    private void DeleteString()
    {
        if (searchString.Length > 0) searchString = searchString.Remove(searchString.Length - 1);

        OnSearchChange();
    }

    
    private void OnSearchChange()
    {
        // Filtering is a case-insensitive substring match against the full snapshot, so deleting
        // characters brings options back.
        filteredData.Clear();
        
        foreach (TMP_Dropdown.OptionData data in originalData)
        {
            if (data.text.ToLower().Contains(searchString.ToLower())) filteredData.Add(data);
        }
        
        Selection.ClearOptions();
        Selection.AddOptions(filteredData);

        // The list is hidden and shown again a frame later so it is rebuilt from the new options.
        // ShowSelection then refreshes DropdownList and dataTable for the new list.
        Selection.Hide();
        StartCoroutine(ShowSelection());

        // The caption shows the first character as typed and the rest in lower case, so BAN
        // becomes Ban; an empty search clears it.
        Selection.captionText.text = (searchString.Length == 0) ? "" : searchString[0].ToString() + searchString.ToLower().Substring(1);
    }

    
    private IEnumerator ShowSelection()
    {
        yield return 0;
        Selection.Show();
        yield return 0;        
        DropdownList = Selection.GetComponentInChildren<ScrollRect>();
        dataTable = DropdownList.GetComponent<DataTable>();
        Selection.GetComponentInChildren<Canvas>().sortingLayerName = "PopUps";
    }
    
    private IEnumerator ScrollAndHighlight(int index)
    {
        // wait for 3 frames to give the dropdown menu the chance to initialize
        for (var i = 0; i < 3; i++)
        {
            yield return 0;
        }
        
        SetOptionAsHighlighted(index);
        ScrollToSelected(index);
    }

    private void ScrollToSelected(int index)
    {
        // Maps the index linearly from the top (1) to the last row (0). childCount - 1 leaves out
        // the content's first child, as SetOptionAsHighlighted and ScaleList do. Example: 11
        // children and index 5 give 1 - 5/10 = 0.5.
        dataTable.scrollRect.normalizedPosition = new Vector2(0, 1 - (index / (float)(dataTable.ScrollTable.transform.childCount - 1)));
    }

    private void ScaleList()
    {
        // The height is (children - 1) times the first child's height, with 50 as the default.
        // Passed as SpecificSize, it is set directly by ScaleScrollTable. Example: 7 children of
        // 40 give 240.
        float SpecificSize = 50.0f;
        if (DropdownList.content.GetChild(0) != null)
        {
            SpecificSize = DropdownList.content.GetChild(0).GetComponent<RectTransform>().sizeDelta.y;
        }

        dataTable.ScaleScrollTable(null, (DropdownList.content.childCount - 1) * SpecificSize);
    }

    private GameObject SetOptionAsHighlighted(int OptionCount)
    {
        DropdownList = Selection.GetComponentInChildren<ScrollRect>();
        dataTable = DropdownList.GetComponent<DataTable>();
        List<GameObject> tableObjects = new List<GameObject>();

        // Rows start at child 1, so OptionCount indexes options, not content children.
        for (int i = 1; i < DropdownList.content.transform.childCount; i++)
        {
            tableObjects.Add(DropdownList.content.transform.GetChild(i).gameObject);
        }

        // With no rows the upper bound is -1, the clamp yields -1, and the check below returns
        // null.
        OptionCount = Mathf.Clamp(OptionCount, 0, tableObjects.Count - 1);

        foreach (GameObject go in tableObjects)
        {
            // Each row's fourth child is taken as its checkmark. All are hidden before the chosen
            // one is shown.
            Transform checkmark = go.transform.GetChild(3);
            if ((checkmark) && (checkmark.GetComponent<Image>()))
            {
                checkmark.GetComponent<Image>().enabled = false;
            }
        }

        // Marks and returns the row at the index, when there is one.
        if (OptionCount >= 0 && tableObjects.Count > OptionCount)
        {
            Transform checkmark = tableObjects[OptionCount].transform.GetChild(3);
            if ((checkmark) && (checkmark.GetComponent<Image>()))
            {
                checkmark.GetComponent<Image>().enabled = true;
            }

            return tableObjects[OptionCount];
        }

        return null;
    }

    private IEnumerator WaitForDropdownList()
    {
        GameObject selectedObject = null;

        // Polls once per frame until the opened list's ScrollRect exists, marking the chosen row
        // in the same step. That call also sets dataTable, which ScaleList and SnapTo below rely
        // on.
        while (this.DropdownList == null)
        {
            if (Selection.GetComponentInChildren<ScrollRect>() != null)
            {
                DropdownList = Selection.GetComponentInChildren<ScrollRect>();
                selectedObject = SetOptionAsHighlighted(Selection.value);
            }

            yield return new WaitForEndOfFrame();
        }

        if (ScaleDropdownTable == true) ScaleList();

        if (selectedObject != null)
        {
            dataTable.SnapTo(selectedObject.GetComponent<RectTransform>());
        }

        Selection.GetComponentInChildren<Canvas>().sortingLayerName = "PopUps";
        TrackDropDownListInit = null;
    }

    private IEnumerator TrackIfDataTableWasClosed()
    {
        while (this.active)
        {
            // Once the child count drops below initialChildCount + 1, the list counts as closed
            // and the arrow and overlay are reset.
            if (Selection.transform.childCount < (initialChildCount + 1))
            {
                active = false;
                if (this.OverlapImage.enabled != this.active) this.OverlapImage.enabled = this.active;
                Arrow.sprite = ArrowNormal;
            }
            yield return new WaitForEndOfFrame();
        }

        TrackRoutine = null;
        // The loop ends only after active went false, so the full options and the selection are
        // restored after the list closes.
        OnClose();
    }
    #endregion
}
