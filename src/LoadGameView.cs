/*
 * Builds the load-game list. InitializeGUI sorts the shared snippet list newest first, creates an
 * update helper over it, and clones a hidden template row for each snippet. Each row's buttons
 * capture their own snippet. Loading first passes the helper's loadability check, and both the
 * delete popup and the incompatible-save popup call back into OnSavegameDeleted. That callback
 * destroys every row and rebuilds the list once snippets have been collected again. Only one
 * update coroutine runs at a time, tracked in updaterCoroutine. loadGameRows and saveGameSnippets
 * share indices, and TryUpdate relies on this.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LoadGameView : MonoBehaviour
{
    [SerializeField]
    Transform contentParent;
    /// <summary>
    /// Parallel to saveGameSnippets: row i shows snippet i, so both lists must be rebuilt together.
    /// </summary>
    List<LoadGameRow> loadGameRows = new List<LoadGameRow>();
    List<SaveGameSnippet> saveGameSnippets;

    [Space]
    [SerializeField]
    private GameObject saveGameTemplate;
    private SaveGameUpdateHelper updateHelper;
    private Coroutine updaterCoroutine;

    public Button backButton;


    public void InitializeGUI()
    {
        // The template lives under this view and must stay hidden. Each clone is activated on its
        // own in CreateSaveGameRow.
        saveGameTemplate.SetActive(false);

        saveGameSnippets = StartMenuControl.Instance.Data.SaveGameSnippetHolder.SaveGameSnippets;
        // The list is the holder's own list, so this sort reorders it in place. The comparison is
        // y against x, so larger UTC ticks (newer saves) come first; for example, ticks 100 and
        // 200 end up ordered 200, 100.
        saveGameSnippets.Sort((x, y) => y.SaveGameDateRealLife.GetUtcTicks().CompareTo(x.SaveGameDateRealLife.GetUtcTicks()));

        // A new helper is made on every InitializeGUI, so each rebuild works over the freshly
        // collected snippets.
        updateHelper = new SaveGameUpdateHelper(saveGameSnippets);

        for (int i = 0; i < saveGameSnippets.Count; ++i)
        {
            CreateSaveGameRow(i);
        }
    }

    void CreateSaveGameRow(int index)
    {
        var snippet = saveGameSnippets[index];
        var go = Instantiate(saveGameTemplate, contentParent);
        go.SetActive(true);

        LoadGameRow loadGameRow = go.GetComponent<LoadGameRow>();

        loadGameRow.RowIndex = index;

        
        
        loadGameRow.GameType.text = snippet.GameMode.ToString();
        loadGameRow.SaveName.text = MakeSaveName(snippet);
        loadGameRow.SaveDate.text = snippet.SaveGameDateRealLife.GetLocalizedDate() + " | " + snippet.SaveGameDateRealLife.GetLocalizedTime();
        loadGameRow.CoachName.text = snippet.CoachFirstName + " " + snippet.CoachLastName;
        loadGameRow.Season.text = "No Season in DB";
        loadGameRow.CCFlag.SetFlag(snippet.NationID);

        // Without a matching club entry, the club image keeps its default sprite.
        if (StartMenuControl.Instance.Data.selectableClubs.ContainsKey(snippet.ClubID))
        {
            loadGameRow.ClubImage.overrideSprite = StartMenuControl.Instance.Data.selectableClubs[snippet.ClubID].TeamLogo;
        }

        // Each lambda captures the snippet rather than the index, so a handler stays bound to its
        // save.
        loadGameRow.LoadButton.onClick.AddListener(() => OnLoadButtonClicked(snippet));
        loadGameRow.DeleteButton.onClick.AddListener(() => OnDeleteClicked(snippet));
        loadGameRow.UpdateButton.onClick.AddListener(() => OnUpdateClicked(snippet));
        loadGameRow.LoadButtonRoot.SetActive(true);
        // New rows show the load button and hide the update button, which is the same state
        // TryUpdate sets after a successful update.
        loadGameRow.UpdateButtonRoot.SetActive(false);

        loadGameRows.Add(loadGameRow);
    }

    private string MakeSaveName(SaveGameSnippet snippet)
    {
        // The incompatible marker is added when the save is invalid and cannot be updated, or
        // whenever ForceEverySaveGameNeedsPatch is on. An invalid save that can be updated shows
        // its plain description.
        if ((!snippet.IsSaveGameValid() 
            && !updateHelper.CanUpdateSnippet(snippet))
            || SettingsService.Instance.ForceEverySaveGameNeedsPatch)
        {
            return SettingsService.GetLocalizedText("SaveGameNotCompatibleMarker", LocalizationManager.Category.Tokens) + snippet.Description;
        }
        return snippet.Description;
    }

    /// <summary>
    /// The delete runs only if the user confirms in the warning popup. With doubleDespawnPopup
    /// true, one more popup is despawned after the delete starts.
    /// </summary>
    private void OnDeleteClicked(SaveGameSnippet snippet, bool doubleDespawnPopup = false)
    {
        GUIManager.Instance.PopUpMgr.SpawnWarningWindowDecision(
            SettingsService.GetLocalizedText("DeleteSaveGame", LocalizationManager.Category.Words),
            SettingsService.GetLocalizedText("SaveGamePermantlyWarning", LocalizationManager.Category.Phrases),
            () => {
                SavegameDeleteHelper.DeleteSaveGame(snippet, OnSavegameDeleted);
                if (doubleDespawnPopup)
                {
                    GUIManager.Instance.PopUpMgr.DespawnPopUp();
                }
            },
            () => { });
    }

    private void OnLoadButtonClicked(SaveGameSnippet snippet)
    {
        // A save the helper finds not loadable gets the incompatibility popup instead, with
        // OnSavegameDeleted as its callback.
        if (updateHelper.IsLoadable(snippet))
        {
            VersionDisplayer.ToggleChangelogButton(false);
            StartMenuControl.Instance.LoadSaveGame(snippet, updateHelper);
        }
        else
        {
            SavegameDeleteHelper.ShowIncompatiblePopup(snippet, OnSavegameDeleted);
        }
    }

    private void OnSavegameDeleted()
    {
        foreach (var item in loadGameRows)
        {
            // All rows are destroyed, not only the deleted one, because the sort order and row
            // indices are rebuilt from scratch.
            Destroy(item.gameObject);
        }
        loadGameRows.Clear();
        // ReInitGUI waits for CollectSaveGameSnippets to finish before InitializeGUI reads the
        // holder's list again.
        StartCoroutine(ReInitGUI());
    }

    private void OnUpdateClicked(SaveGameSnippet sgSnippet)
    {
        // Clicks during a running update are ignored. TryUpdate clears the field at its end,
        // whether the update succeeds or fails.
        if (updaterCoroutine == null) {
            updaterCoroutine = StartCoroutine(TryUpdate(sgSnippet));
        }
    }

    IEnumerator ReInitGUI()
    {
        yield return StartMenuControl.Instance.CollectSaveGameSnippets();
        InitializeGUI();
    }

    IEnumerator TryUpdate(SaveGameSnippet sgSnippet)
    {
        yield return updateHelper.TryUpdateSaveGame(sgSnippet);
        if (updateHelper.IsLastUpdateSuccessful)
        {
            // Finds the row through the snippet's position in saveGameSnippets, which depends on
            // the two lists staying parallel.
            LoadGameRow loadGameRow = loadGameRows[saveGameSnippets.IndexOf(sgSnippet)];
            loadGameRow.LoadButtonRoot.SetActive(true);
            loadGameRow.UpdateButtonRoot.SetActive(false);

            if (!SettingsService.Instance.ForceEverySaveGameNeedsPatch)
            {
                // Save games are searched again only when not every save is forced to need a
                // patch.
                yield return StartMenuControl.Instance.Data.SaveGameSnippetHolder.FindSaveGamesForMainMenu(StartMenuControl.Instance.Data);
            }
        }
        else
        {
            Debug.LogError("Failed to update save file");
        }
        // Cleared in both outcomes so another update can start.
        updaterCoroutine = null;
    }

    void UpdateRowIndices()
    {
        // Resets each row's RowIndex and name label from the current snippet order. Unlike
        // MakeSaveName, it does not consult the update helper or ForceEverySaveGameNeedsPatch.
        for (int i = 0; i < saveGameSnippets.Count; ++i)
        {
            loadGameRows[i].RowIndex = i;
            if (saveGameSnippets[i].IsSaveGameValid())
            {
                loadGameRows[i].SaveName.text = saveGameSnippets[i].Description;
            }
            else
            {
                loadGameRows[i].SaveName.text = saveGameSnippets[i].IsSaveGameValid()
                    ? saveGameSnippets[i].Description
                    : SettingsService.GetLocalizedText("SaveGameNotCompatibleMarker", LocalizationManager.Category.Tokens) + saveGameSnippets[i].Description;
            }

        }
    }

}
