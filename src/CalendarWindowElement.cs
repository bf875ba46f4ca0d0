/*
 * Drives one day cell of a calendar grid, with separate setups for a normal day that shows a match
 * entry prefab, an empty placeholder and a greyed-out day. Init and InitDeactivated both call
 * ResetPanel, which destroys the previous entry and clears click listeners, so a cell can be
 * reused. SetCurDay highlights and enlarges today's cell and can lift it above its neighbours with
 * a temporary Canvas, which SetCurDay(false) removes. When preview mode is off, the pointer
 * handlers swap the date for an add icon on future days.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CalendarWindowElement : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    /// <summary>
    /// Applied to the main image by InitBlanko.
    /// </summary>
    [SerializeField] public Color blankoAlpha = Color.white;

    /// <summary>
    /// Tint used by WeekColor and MarkActiveDay.
    /// </summary>
    [SerializeField] private Color _color = Color.white;

    [SerializeField] private Color _curDayFontColor = Color.white;

    [SerializeField] private Color _curDayImageColor = Color.white;

    /// <summary>
    /// Interactable state the button gets when the cell becomes the current day.
    /// </summary>
    [SerializeField] private bool currDayInteractable = true;

    [SerializeField] private GameObject _activeDayImage;

    [SerializeField] private GameObject _addIcon;

    [SerializeField] private Animator _animationPanel;

    [SerializeField] private Button _button;

    [SerializeField] private Sprite _calendarDaySprite;

    [SerializeField] private Sprite _curDaySprite;

    [SerializeField] private GameObject _date;

    [SerializeField] private GameObject _dateCentered;

    [SerializeField] private TextMeshProUGUI _dateCenteredText;

    [SerializeField] private TextMeshProUGUI _dateText;

    [SerializeField] private TextMeshProUGUI _day;

    [SerializeField] private GameObject _dummyObj;

    /// <summary>
    /// Week colour images, hidden by default and shown only for the current day or by WeekColor.
    /// </summary>
    [SerializeField] private List<Image> _images;

    [SerializeField] private Image _mainImage;

    [SerializeField] private CalendarEventsSettings _settings;

    [SerializeField] private List<Sprite> _weatherSprites;

    [SerializeField] private Color defaultFontColor;

    [SerializeField] private Color defaultImageColor;

    /// <summary>
    /// Taken from GameManager in Init; the pointer handlers compare the cell's date against its
    /// current date.
    /// </summary>
    private CalendarManager _calendarMgr;

    private CalDate _calDate;

    private bool _isCurrentDay;

    private ICalendarEventLinker _linkWindow;

    private bool _showAddIcon;

    /// <summary>
    /// Assigned only in Init; SetDateEnabled reads showDate from it.
    /// </summary>
    private CalendarWindowElementSettings settings;

    /// <summary>
    /// Canvas added by SetCurDay when forceCurrDayToFront is set, and destroyed by
    /// SetCurDay(false).
    /// </summary>
    private Canvas tempCanvas;

    public Button ButtonField
    {
        get
        {
            return _button;
        }
    }

    public CalDate CalDate
    {
        get { return _calDate; }
    }

    public bool forceCurrDayToFront;

    public bool isDatePickerElement;

    public void ForceDeactivateWeekColor()
    {
        foreach (Image image in _images)
        {
            image.gameObject.SetActive(false);
        }
    }

    public TextMeshProUGUI GetDateText()
    {
        return _dateText;
    }

    public Color GetMainImageColor()
    {
        return _mainImage.color;
    }

    public TextMeshProUGUI GetWeekText()
    {
        return _day;
    }

    public void Init(CalDate calDate, CalendarWindowElementSettings settings, CalendarMatchEntryData data)
    {
        this.settings = settings;

        _calendarMgr = GameManager.Instance.Calendar;

        _calDate = calDate;
        _dateText.text = data.dayText;
        // The cell background sprite comes from the entry data's weather sprite.
        gameObject.GetComponent<Image>().sprite = data.wheather;

        if (settings.isWeeklySchedule)
        {
            _day.gameObject.SetActive(false);
        }

        // Reset before the new prefab is created, so old entries and listeners do not stack up.
        ResetPanel();
        SetAlpha(1);
        CreatePrefab(_settings.prefab, data);
        SetWeekColorsActive();
    }

    public void InitBlanko()
    {
        if (_mainImage != null)
        {
            _mainImage.color = blankoAlpha;
        }

        _button.interactable = false;
        if ((_date != null) && !isDatePickerElement)
        {
            _date.SetActive(false);
        }

        if (_dateCentered != null)
        {
            _dateCentered.SetActive(false);
        }

        // Alpha 0 makes the cell's own background image invisible.
        gameObject.GetComponent<Image>().color = new Color(255f, 255f, 255f, 0f);

        if (_dateText != null)
        {
            _dateText.text = "";
        }

        if (_day != null)
        {
            _day.text = "";
        }

        SetWeekColorsActive();
    }

    public void InitDeactivated(CalDate calDate)
    {
        _calDate = calDate;
        if (_dateText)
        {
            _dateText.text = calDate.GetDay().ToString();
        }

        if (_day)
        {
            // The day label is the first three characters of the localized day name; a shorter
            // name would make Substring throw.
            _day.text = calDate.GetDayName("localized").ToString().Substring(0, 3);
        }

        if (_button)
        {
            _button.interactable = true;
        }

        ResetPanel();
        // Drawn at 60% opacity, with week colours hidden.
        SetAlpha(.6f);
        ForceDeactivateWeekColor();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!SettingsService.IsPreviewModeOn)
        {
            // The add icon appears only for cells marked to show it, not today, strictly after the
            // calendar's current date, and not in a date picker; exit reverses it under the same
            // test.
            if (_showAddIcon && !_isCurrentDay && (_calDate > _calendarMgr.GetCurrentDate()) && !isDatePickerElement)
            {
                _addIcon.SetActive(true);
                SetDateEnabled(false);
            }
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (!SettingsService.IsPreviewModeOn)
        {
            if (_showAddIcon && !_isCurrentDay && (_calDate > _calendarMgr.GetCurrentDate()) && !isDatePickerElement)
            {
                _addIcon.SetActive(false);
                SetDateEnabled(true);
            }
        }
    }

    public void SetCurDay()
    {
        _isCurrentDay = true;
        _mainImage.color = _curDayImageColor;
        _dateText.color = _curDayFontColor;
        _day.color = _curDayFontColor;
        SetWeekColorsActive(true);
        _button.interactable = currDayInteractable;
        // Today is drawn 25% larger; SetCurDay(false) restores scale 1.
        SetScale(new Vector3(1.25f, 1.25f, 1.25f));
        if (forceCurrDayToFront)
        {
            // An extra Canvas with sorting override puts the cell on the PopUps sorting layer at
            // order 1, so the enlarged cell draws over its neighbours.
            gameObject.AddComponent<Canvas>();
            tempCanvas = GetComponent<Canvas>();
            tempCanvas.overrideSorting = true;
            tempCanvas.sortingOrder = 1;
            tempCanvas.sortingLayerName = "PopUps";

            if (isDatePickerElement)
            {
                // The ancestor five levels up is taken as the date picker; if it is on layer 15,
                // the cell joins that layer.
                Transform datepicker = transform.parent.parent.parent.parent.parent;
                if ((datepicker != null) && (datepicker.gameObject.layer == 15))
                {
                    gameObject.layer = 15;
                }
            }
        }

        MarkActiveDay();
    }

    public void SetCurDay(bool activate)
    {
        if (activate)
        {
            SetCurDay();
            return;
        }

        _isCurrentDay = false;
        _activeDayImage.SetActive(false);
        if (_calendarDaySprite != null)
        {
            _mainImage.sprite = _calendarDaySprite;
        }

        // The image colour is reset only for interactable cells; a disabled cell keeps its current
        // colour.
        _mainImage.color = _button.interactable ? defaultImageColor : _mainImage.color;
        _dateText.color = defaultFontColor;
        _day.color = defaultFontColor;
        SetWeekColorsActive();
        SetScale(Vector3.one);
        // The layer change and canvas removal are undone only if a canvas was added.
        if (forceCurrDayToFront && tempCanvas)
        {
            gameObject.layer = 5;
            Destroy(tempCanvas);
        }
    }

    public void SetDateText(string text)
    {
        _dateText.SetText(text);
    }

    public void SetDateTextVisible(bool b)
    {
        _dateCenteredText.enabled = b;
    }

    public void SetMainImageColor(Color color)
    {
        _mainImage.color = color;
    }

    public void SetWeekColorsActive(bool state = false)
    {
        foreach (Image image in _images)
        {
            image.gameObject.SetActive(state);
        }
    }

    public void SetWeekText(string text)
    {
        _day.SetText(text);
    }

    public void TriggerButtonPressed(GUICalendar calendar = null)
    {
        if (_linkWindow != null)
        {
            _linkWindow.LinkToWindow();
        }
    }

    public void WeekColor()
    {
        foreach (Image image in _images)
        {
            if (!image.gameObject.activeInHierarchy)
            {
                image.gameObject.SetActive(true);
            }

            image.color = _color;
        }
    }

    private void CheckEvent(CalendarMatchEntryData data)
    {
    }

    private void CreatePrefab(GameObject prefab, CalendarMatchEntryData data)
    {
        // The entry is parented to the animation panel, where ResetPanel later finds and destroys
        // it.
        GameObject matchEntry = Instantiate(prefab, _animationPanel.gameObject.transform);
        matchEntry.GetComponent<CalendarMatchEntry>().Init(data);
    }

    private void MarkActiveDay()
    {
        _activeDayImage.SetActive(true);
        // GetComponentsInChildren includes the active-day object's own Image, so it is tinted too.
        foreach (Image tempImage in _activeDayImage.GetComponentsInChildren<Image>())
        {
            tempImage.color = _color;
        }
    }

    private void ResetPanel()
    {
        // Children are removed from last to first; Destroy takes effect at the end of the frame.
        for (int i = _animationPanel.transform.childCount - 1; i >= 0; i--)
        {
            Destroy(_animationPanel.transform.GetChild(i).gameObject);
        }

        ButtonField.onClick.RemoveAllListeners();
        _linkWindow = null;
    }

    private void SetAlpha(float percent)
    {
        Color color = _mainImage.color;
        // Only alpha changes; the colour channels stay as they were.
        color.a = percent;
        _mainImage.color = color;
    }

    private void SetDateEnabled(bool b)
    {
        if (_dateCentered != null)
        {
            // The centered date shows only when requested and also allowed by settings.showDate.
            _dateCentered.SetActive(b && settings.showDate);
        }
    }

    private void SetScale(Vector3 scale)
    {
        gameObject.transform.localScale = scale;
    }
}
