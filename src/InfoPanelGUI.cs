/*
 * Info panel with a survey button that opens an external web page and a bug report button that is
 * disabled; it can also re-trigger the localized texts beneath it.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoPanelGUI : MonoBehaviour
{
    public Button Button_Survey;
    public Button Button_BugReport;

    // Use this for initialization
    void Start ()
    {

    }

    // Update is called once per frame
    void Update () {

    }

    public void Awake()
    {
        InitializeGUI();
    }

    void InitializeGUI()
    {
        // Clearing both listener lists first means a second call to InitializeGUI does not stack
        // another survey listener.
        Button_BugReport.onClick.RemoveAllListeners();
        Button_Survey.onClick.RemoveAllListeners();

        Button_Survey.onClick.AddListener(() =>
        {
            Application.OpenURL("https://www.sybevia.example");
        });

        Button_BugReport.interactable = false;
    }

    public void UpdateLocalization()
    {
        var localizedTexts = gameObject.GetComponentsInChildren<LocalizedText>();

        foreach (var loctext in localizedTexts)
        {
            // Turning each text off and on runs its OnDisable and OnEnable handlers again, so
            // texts that read their language on enable refresh in place.
            var behaviour = (Behaviour)loctext;
            behaviour.enabled = false;
            behaviour.enabled = true;
        }
    }
}
