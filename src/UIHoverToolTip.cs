/*
 * Connects a UI element's hover callbacks to the shared ToolTip. Entering shows _toolTipText on
 * the alternate canvas, or on the default canvas when none is set; exiting hides it. The text is
 * looked up from a localization key when a key and a non-None category are set; otherwise the
 * serialized text is used.
 */
using UnityEngine;

/// <summary>
/// Provides mouse-driven tool tip behaviour to arbitrary
/// UI elements.
/// Override for specific cases if needed.
/// Works in tandem with ToolTip.cs.
/// </summary>
public class UIHoverToolTip : UIHover
{
    /// <summary>
    /// If null, the tool tip's default canvas is used.
    /// </summary>
    Canvas _alternateCanvas;

    [SerializeField]
    private LocalizationManager.Category _toolTipLocaCategory;

    [SerializeField]
    private string _toolTipLocaKey;

    private ToolTip _toolTipRef;

    [SerializeField]
    private string _toolTipText;

    public void ApplyLanguageChange()
    {
        // Looks the text up again only when a key and a non-None category are set. Otherwise the
        // current text is kept.
        if(_toolTipLocaKey != string.Empty && _toolTipLocaCategory != LocalizationManager.Category.None)
        {
            _toolTipText = SettingsService.GetLocalizedText(_toolTipLocaKey, _toolTipLocaCategory);
        }
    }

    public string GetToolTipText()
    {
        return _toolTipText;
    }

    public void SetAlternateCanvas(Canvas alternateCanvas)
    {
        _alternateCanvas = alternateCanvas;
    }

    /// <summary>
    /// A null or empty key clears the text and disables the component. A key turns the component
    /// back on and looks up its text in the current category.
    /// </summary>
    public void SetKey(string key)
    {
        _toolTipLocaKey = key;
        if (string.IsNullOrEmpty(key))
        {
            _toolTipText = null;
            enabled = false;
        }
        else
        {
            _toolTipText = SettingsService.GetLocalizedText(_toolTipLocaKey, _toolTipLocaCategory);
            enabled = true;
        }
    }

    public void UpdateToolTipText(string text)
    {
        _toolTipText = text;
        // Replaces EnterAction with one that shows this text on the default canvas, ignoring any
        // alternate canvas set earlier.
        EnterAction = () => { _toolTipRef.ShowToolTip(text); };
    }

    private void Start()
    {
        _toolTipRef = GUIManager.Instance.ToolTip;

        if (_toolTipLocaKey != string.Empty && _toolTipLocaCategory != LocalizationManager.Category.None)
        {
            _toolTipText = SettingsService.GetLocalizedText(_toolTipLocaKey, _toolTipLocaCategory);
        }

        // The lambda reads _toolTipText and _alternateCanvas when the pointer enters, so later
        // changes to either take effect without rebuilding it.
        EnterAction = () => { _toolTipRef.ShowToolTip(_toolTipText, _alternateCanvas); };
        ExitAction = () => { _toolTipRef.HideToolTip(); };
    }
}
