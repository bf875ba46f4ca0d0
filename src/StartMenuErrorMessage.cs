/*
 * A coroutine that shows an error screen for a database updater result and waits for its button.
 * After one frame it mutes all audio, shows the result's enum member name, activates itself and
 * its parent canvas, and starts hiding the loading screen.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class StartMenuErrorMessage : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI text;
    [SerializeField] private Button button;

    public IEnumerator Show(Database.Updater.DBUpdater.UpdaterPatchResult result)
    {
        yield return null;
        // Inactive parents are searched too, because the canvas is activated only further down.
        Canvas canvas = GetComponentInParent<Canvas>(true);

        AudioListener.volume = 0;

        text.text = MessageFromErrorCode(result);
        var wait = true;
        button.onClick.AddListener(() =>
        {
            wait = false;
        });

        gameObject.SetActive(true);
        canvas.gameObject.SetActive(true);
        StartCoroutine(GUIUtilities.HideLoadingScreen(false));
        yield return new WaitWhile(() => wait);
    }

    public static string MessageFromErrorCode(Database.Updater.DBUpdater.UpdaterPatchResult result)
    {
        return result.ToString();
    }
}
