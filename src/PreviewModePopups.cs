using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// In preview mode the back button quits the whole application.
/// </summary>
public class PreviewModeNextButtonPopUp : MonoBehaviour, IPopUp
{
    public Button Button_Back;

    public PopUpManager Manager { get; set; }

    public void InitializeGUI()
    {
        Button_Back.onClick.RemoveAllListeners();
        Button_Back.onClick.AddListener(() =>
        {
            StateMachines.StateControl.QuitGame();
        });
    }

    // Start is called before the first frame update
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }
}

public class PreviewModePopUp : MonoBehaviour, IPopUp
{
    public Button Button_StartGame;
    public Button Button_Back;

    public PopUpManager Manager { get; set; }

    public void InitializeGUI()
    {
        Button_Back.onClick.RemoveAllListeners();
        Button_Back.onClick.AddListener(() =>
        {
            Manager.DespawnPopUp();
        });

        Button_StartGame.onClick.RemoveAllListeners();
        Button_StartGame.onClick.AddListener(() =>
        {
            // Started on the SettingsService object so the coroutine keeps running after this
            // popup is despawned on the next line.
            SettingsService.Instance.StartCoroutine(StartMenuControl.Instance.StartGame(this.GetComponent<CanvasGroup>()));
            Manager.DespawnPopUp();
        });
    }

    // Start is called before the first frame update
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
