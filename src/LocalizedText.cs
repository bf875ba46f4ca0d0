/*
 * Writes a localized string into a legacy UI Text or a TextMeshProUGUI on the same GameObject each
 * time the component starts, is enabled, or is refreshed. The key is looked up in the chosen
 * category through SettingsService. With the multi-key option and a brace in the key, each {key}
 * is translated separately and the separators between keys are kept. Prefix and suffix are added
 * after translation, and upper-casing, when enabled, covers them too.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Component to get a localized string in a Text GameObject
/// Select the category containing the key you enter.
/// </summary>
public class LocalizedText : MonoBehaviour
{
    public string key;
    public LocalizationCategory category;
    public bool AllCapsOption;

    [Header("Pre- and Suffix (hover for tooltip):")]
    [Tooltip("The prefix will be applied AFTER the text has been localized. It will NOT change the key!")]
    [SerializeField] private string prefix = "";
    [Tooltip("The suffix will be applied AFTER the text has been localized. It will NOT change the key!")]
    [SerializeField] private string suffix = "";

    [Tooltip("Write keys in '{' and '}' (braces). Allowed chars in seperator are: ,.;:|/()[]&#~ and space")]
    [SerializeField] private bool _multikeyOverrideOption;
    /// <summary>
    /// Only add chars to the whitelist if you are 100% sure it's not parsing an additional key.
    /// Chars intentionally NOT whitelisted: -_@!$%^=+*?,\"'`
    /// </summary>
    private string allowedSeperatorChars = " ,.;:|/()[]&#~";

    void Start()
    {
        if (category == null)
            Debug.LogError("Category not set in LocalizedText on \"" + this.name + "\"");
        string locString = "";
        if (_multikeyOverrideOption && key.Contains('{'))
        {
            locString = LocalizeStringWithMultipleKeys(key);
        }
        else
        {

            if (SettingsService.Instance.showLocaKeys)
            {
                // Key display mode shows "key-Category", for example "Completed-Words".
                locString = key + "-" + category.ToString().Replace("(LocalizationCategory)", "");
            }
            else
            {
                locString = SettingsService.GetLocalizedText(key, category);
            }
        }
        

        locString = prefix + locString + suffix;

        // If both components exist, only the legacy Text is written.
        if (GetComponent<Text>() != null)
        {
            Text textComponent = GetComponent<Text>();
            
            textComponent.text = locString;

            if (AllCapsOption)
                textComponent.text = textComponent.text.ToUpper();
        }
        else if (GetComponent<TMPro.TextMeshProUGUI>() != null)
        {
            var textComponent = GetComponent<TMPro.TextMeshProUGUI>();

            textComponent.text = locString;

            if (AllCapsOption)
                textComponent.text = textComponent.text.ToUpper();
        }
    }

    /// <summary>
    /// Split on both braces puts keys at odd indices and separators at even ones. For example,
    /// "{Home} / {Away}" gives "", "Home", " / ", "Away", "" and produces the Home translation, " /
    /// ", then the Away translation. The first and last parts are never output, and position starts
    /// at 0, so the string must begin with '{'. position follows the original string to check that
    /// each key has '{' before it and '}' after it: in the example, index 0 and index 5 for Home,
    /// then index 9 after the three-character separator.
    /// </summary>
    private string LocalizeStringWithMultipleKeys(string stringWithMultipleKeys)
    {
        var result = "";
        var parsedParts = stringWithMultipleKeys.Split('{', '}');
        int position = 0;

        for (int i = 1; i < parsedParts.Length - 1; i++)
        {
            if (i % 2 == 0)
            {
                // separator between two keys
                var separator = parsedParts[i];
                foreach (var parsedChar in separator)
                {
                    if (!allowedSeperatorChars.Contains(parsedChar.ToString() ?? ""))
                        Debug.LogError(
                            $"Usage of forbidden char in LocalizedText with MultiKey option enabled. The char '{parsedChar}' was used, but only these are allowed: '{allowedSeperatorChars}'. (on \"{name}\"");
                }
                result += separator;
                position += parsedParts[i].Length;
            }
            else
            {
                // key in braces
                var parsedKey = parsedParts[i];
                if (stringWithMultipleKeys[position] != '{')
                    Debug.LogError("Mismatched braces in LocalizedText with MultiKey option enabled. You cannot have keys within keys! (expected '{', but was '}'. (on \"" + name + "\"");
                result += SettingsService.GetLocalizedText(parsedKey, category);
                position += parsedParts[i].Length + 1;
                if (stringWithMultipleKeys[position] != '}')
                    Debug.LogError("Mismatched braces in LocalizedText with MultiKey option enabled. Make sure to have a closing brace for every opening brace! (expected '}', but was '{'. (on \"" + name + "\"");
                position++;
            }
        }

        // In key display mode the raw template is returned, even though every key was already
        // looked up.
        if (SettingsService.Instance.showLocaKeys)
            return stringWithMultipleKeys;

        return result;
    }

    /// <summary>
    /// Use this if you want to trigger the refresh manually. 
    /// (e.g. After you loaded the language)
    /// </summary>
    public void RefreshText()
    {
        // Both RefreshText and OnEnable rerun Start, so the text follows language changes whenever
        // the object is re-enabled.
        Start();
    }

    void OnEnable()
    {
        Start();
    }
}
