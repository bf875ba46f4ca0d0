/*
 * Decides which save-game snippets can be brought up to date and runs that update. The constructor
 * keeps a DBUpdater only for snippets that fail IsSaveGameValid and for which
 * TryMakeSaveGameUpdater reports Success. IsLoadable accepts a snippet that is valid or updatable.
 * TryUpdateSaveGame is a coroutine whose outcome is read afterwards from IsLastUpdateSuccessful.
 * When ForceEverySaveGameNeedsPatch is set, every snippet counts as updatable, and the update
 * becomes a three-second real-time wait that returns a configured result.
 */
using Database.Updater;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SaveGameUpdateHelper
{
    ///<summary>
    ///Only the snippets that can be updated are in this dictionary.
    ///</summary>
    Dictionary<SaveGameSnippet, DBUpdater> updatableSnippets;
    /// <summary>
    /// Wraps the single snippet in a one-element array and delegates to the list constructor.
    /// </summary>
    public SaveGameUpdateHelper(SaveGameSnippet saveGameSnippet):this(new SaveGameSnippet[] { saveGameSnippet })
    {
        
    }
    public SaveGameUpdateHelper(IReadOnlyList<SaveGameSnippet> saveGameSnippets)
    {
        this.updatableSnippets = new Dictionary<SaveGameSnippet, DBUpdater>(saveGameSnippets.Count);

        int currentBuildNumber = VersionDisplayer.Instance.LastDBUpdateBuildNumber;//same as the source version of a vanilla database
        // The target ceiling is the higher of the app build and the last database-update build.
        // For example, an app build of 120 and a database build of 115 give 120.
        int max_BuildNumber = Mathf.Max(AppVersionReader.Version.BuildNumber, currentBuildNumber);
        foreach(SaveGameSnippet snippet in saveGameSnippets)
        {
            if(!snippet.IsSaveGameValid())//if is valid, can load full game. No need to update.
            {
                DBUpdater dbUpdater;
                //try make updater
                var updaterMakingReport = DBUpdater.TryMakeSaveGameUpdater(snippet.BuildNumber, currentBuildNumber, max_BuildNumber, snippet.FullPathToSaveGame, out dbUpdater);
                if (updaterMakingReport == DBUpdater.UpdaterCreateResult.Success)
                {
                    updatableSnippets.Add(snippet, dbUpdater);
                }
            }
        }
    }
    public bool IsLastUpdateSuccessful { get; private set; }
    public bool CanUpdateSnippet(SaveGameSnippet snippet)
    {
        return updatableSnippets.ContainsKey(snippet)||SettingsService.Instance.ForceEverySaveGameNeedsPatch;
    }
    public bool IsLoadable(SaveGameSnippet snippet)
    {
        return snippet.IsSaveGameValid() || CanUpdateSnippet(snippet);
    }
    public IEnumerator TryUpdateSaveGame(SaveGameSnippet snippet)
    {
        IsLastUpdateSuccessful = false;
        // Outside forced mode, a snippet not stored by the constructor throws KeyNotFoundException
        // here once the coroutine starts, so check CanUpdateSnippet first.
        DBUpdater updater = SettingsService.Instance.ForceEverySaveGameNeedsPatch ? null : updatableSnippets[snippet];
        if (SettingsService.Instance.ForceEverySaveGameNeedsPatch)
        {
            yield return new WaitForSecondsRealtime(3);
            IsLastUpdateSuccessful = SettingsService.Instance.ForcedSaveGamePatchWasSuccessful;
        }
        else
        {
            Debug.Log("Slowly patching save");
            // The result arrives only through the callback, so IsLastUpdateSuccessful stays false
            // unless PerformUpdate reports true.
            yield return updater.PerformUpdate((s) => IsLastUpdateSuccessful = s);
        }
        // In forced mode the updater is null, so even a simulated success leaves BuildNumber
        // unchanged. A real success stamps the snippet with the updater's target version.
        if (IsLastUpdateSuccessful && updater != null)
        {
            snippet.BuildNumber = updater.ToVersion;
        }
    }
}
