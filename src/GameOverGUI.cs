using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Game-over popup; the back button shows a loading bar and returns to the main menu.
/// </summary>
public class GameOverGUI : MonoBehaviour, IPopUp
{
    public PopUpManager Manager { get; set; }

    public Button BtnBack;
    public Button BtnHistory;

    public void InitializeGUI()
    {
        BtnBack.onClick.AddListener(delegate
        {
            // The loading screen must be spawned and stored before the coroutine runs, because
            // Load reads it back from SettingsService.
            SettingsService.Instance.LoadingScreen = GUIUtilities.SpawnGUI(GUIManager.Instance.PrefabLib.LoadingBar, true, GUIManager.Instance.RefLib.MainCanvasAnchor.transform);

            // Marks the game as not ready before the scene change starts.
            GameManager.Instance.isReady = false;
            StartCoroutine(Load());
        });
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// On game over, send the player back to the main menu.
    /// </summary>
    IEnumerator Load()
    {
        // Scene index 0 is loaded through the loading screen, so the coroutine waits until that
        // load finishes.
        yield return SettingsService.Instance.LoadingScreen.GetComponent<LoadingScreenControl>().LoadingScreen(0);
    }
}
