/*
 * Deletes a savegame together with its weekly training plan file, and shows a warning popup whose
 * only button triggers that deletion. The plan's file name comes from the savegame's file name,
 * and the caller's callback runs once the files are gone and the popup is closed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Mono.Data.Sqlite;
using UnityEngine;



public static class SavegameDeleteHelper
{
    public static void DeleteSaveGame(SaveGameSnippet snippet, Action onSavegameDeletedCallback)
    {
        // For a savegame file Slot1.db, this gives WeekPlan_Slot1.db, which becomes
        // WeekPlan_Slot1.json in the SaveGames folder under the persistent data path.
        string WeekPlanPath = "WeekPlan_" + Path.GetFileName(snippet.PathToSaveGame);
        DBBase.DeleteSaveGameDB(snippet.FullPathToSaveGame);
        DeleteTrainingPlanAtPath(Path.Combine(Application.persistentDataPath + "/SaveGames/",
            WeekPlanPath.Replace(".db", ".json")));
        // Closes the popup before the callback runs, so the callback can open new GUI without the
        // warning still showing.
        GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None);
        onSavegameDeletedCallback?.Invoke();
    }

    public static void ShowIncompatiblePopup(SaveGameSnippet snippet, Action onSavegameDeletedCallback)
    {
        Tuple<string, Action> deleteButton =
            new Tuple<string, Action>(SettingsService.GetLocalizedWord("Delete"),
                () =>
                {
                    DeleteSaveGame(snippet, onSavegameDeletedCallback);
                });

        List<Tuple<string, Action>> buttons = new List<Tuple<string, Action>>()
            {deleteButton};
        var popup = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.MultiOptionWarningPopUp);


        // The popup offers only the delete button, so the user's only choice here is to delete the
        // incompatible savegame.
        popup.GetComponent<MultiOptionWarningPopUp>().InstantiateOptionButtons(
            SettingsService.GetLocalizedPhrase("SaveGameNotCompatibleTitle"),
            SettingsService.GetLocalizedPhrase("SaveGameNotCompatibleText"), buttons);
    }

    /// <summary>
    /// A missing plan file is logged as an error and does not throw, so deletion of the savegame
    /// still completes.
    /// </summary>
    private static void DeleteTrainingPlanAtPath(string path)
    {
        if (File.Exists(path))
        {
            File.Delete(path);
            return;
        }

        Debug.LogError("File does not exist: " + path);
    }
}
