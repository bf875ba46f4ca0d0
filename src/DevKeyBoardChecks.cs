/*
 * Exposes keyboard shortcut checks as static predicates that gameplay and GUI code can poll, each
 * named after the action it would trigger. Only DemoSceneKeys reads real input: it combines the
 * "." key held via DevKeyLock with a held D and a released digit key. Every other check returns a
 * fixed false or 0, so callers polling them never see their action requested. Unity's GetKeyUp is
 * true only in the frame a key is released, so DemoSceneKeys has to be polled every frame to catch
 * a press.
 */
using UnityEngine;

public static class DevKeyBoardChecks
{
    /// <summary>
    /// access to tool functionality (user interface, key handling...) is permitted?
    /// e.g. to trigger gui buttons via keyboard shortcuts.
    /// </summary>
    private static bool DevKeyLock()
    {
        // GetKey stays true for every frame the period key is down, so it works as a modifier that
        // must be held while the other keys are used.
        return Input.GetKey(KeyCode.Period); // = "."
    }

    /// <summary>
    /// Returns whether any key was pushed to activate automatic gameplay mode.
    /// </summary>
    public static bool ActivateAutomaticGameplay()
    {
        // Returns false on every call, so automatic gameplay is never started through this check.
        return false;
    }

    public static bool ShowVersionDisplay()
    {
        return false;
    }

    public static bool ShowFinalDesign()
    {
        return false;
    }

    #region KickerData

    public static bool KickerDataViewPreviousKicker()
    {
        return false;
    }

    public static bool KickerDataViewNextKicker()
    {
        return false;
    }

    #endregion

    // business keys. ==========================//
    public static bool GimmeMoney()
    {
        // Like the other bool checks here, this returns false on every call.
        return false;
    }

    #region yyy Localization helper

    public static bool ShowLocaKeys() // runtime flipping: Shows the localization keys for debugging in SettingsService.Localization.
    {
        return false;
    }

    #endregion

    // gui keys. ==========================//

    public static bool AccTakeMoneyKey()
    {
        return false;
    }

    public static bool AccGiveMoneyKey()
    {
        return false;
    }

    /// <summary>
    /// Returns the demo scene number, 1 to 4, chosen this frame, or 0 when none was chosen.
    /// Example: with "." and D held, releasing the 3 key yields 3.
    /// </summary>
    public static int DemoSceneKeys()
    {
        // The checks run in order and the first match wins, so if two digit keys are released in
        // the same frame the lower number is returned.
        if (DevKeyLock() && Input.GetKey(KeyCode.D) && Input.GetKeyUp(KeyCode.Alpha1))
            return 1;
        if (DevKeyLock() && Input.GetKey(KeyCode.D) && Input.GetKeyUp(KeyCode.Alpha2))
            return 2;
        if (DevKeyLock() && Input.GetKey(KeyCode.D) && Input.GetKeyUp(KeyCode.Alpha3))
            return 3;
        if (DevKeyLock() && Input.GetKey(KeyCode.D) && Input.GetKeyUp(KeyCode.Alpha4))
            return 4;
        // 0 covers every frame without the full combination, including frames where a digit is
        // released without both modifiers held.
        return 0;
    }

    #region yyy finance gui

    /// <summary>
    /// Returns 0 on every call, the same value DemoSceneKeys uses for no match.
    /// </summary>
    public static int FinaceManCheckPurchaseKeys()
    {
        return 0;
    }

    #endregion

    #region yyy popup manager

    /// <summary>
    /// forced clearing of popup queue..
    /// </summary>
    public static bool ClosePopUp()
    {
        return false;
    }

    /// <summary>
    /// open debug information popup
    /// </summary>
    public static bool OpenDebugPopUp()
    {
        return false;
    }

    /// <summary>
    /// For opening Popup with no content, but MailTo. Used by Beta testers to report a bug.
    /// </summary>
    public static bool OpenBugReportPopup()
    {
        return false;
    }

    #endregion

    #region Game Manager

    public static bool GameMgrEndGameKeys()
    {
        return false;
    }

    public static bool GameMgrLogClubStadium()
    {
        return false;
    }

    public static bool GameMgrForceRandomContractBoni()
    {
        return false;
    }

    #endregion

    #region Logfile

    public static bool DisplayFromBacklogKey()
    {
        return false;
    }

    #endregion

    public static bool StartTestKey()
    {
        return false;
    }

    #region GUI general stuff

    public static bool CanvSwitchForw()
    {
        return false;
    }

    public static bool CanvSwitchBackw()
    {
        return false;
    }

    #endregion

    #region XpResetKey

    public static bool XpResetKey()
    {
        return false;
    }

    #endregion

    #region Stadium Manager

    public static bool StadiumMgrPassDay()
    {
        return false;
    }

    public static bool StadiumMgrPassMonth()
    {
        return false;
    }

    public static bool StadiumGetWorth()
    {
        return false;
    }

    public static bool StadiumGetPoints()
    {
        return false;
    }

    public static bool BuildingsViewFullScreenSwitch()
    {
        return false;
    }

    #endregion

    #region World Map

    public static bool WorldMapUp()
    {
        return false;
    }

    public static bool WorldMapDown()
    {
        return false;
    }

    public static bool WorldMapLeft()
    {
        return false;
    }

    public static bool WorldMapRight()
    {
        return false;
    }

    public static bool WorldMapZoomIn()
    {
        return false;
    }

    public static bool WorldMapZoomOut()
    {
        return false;
    }

    #endregion

    #region Uefa Neu Block

    public static bool SpawnGroupDraw()
    {
        return false;
    }

    public static bool PlanSmallSponsorNegotiation()
    {
        return false;
    }

    public static bool PlanBigSponsorNegotiation()
    {
        return false;
    }

    public static bool RaiseManagerLevel()
    {
        return false;
    }

    public static bool LowerManagerLevel()
    {
        return false;
    }

    public static bool ResetManagerTalents()
    {
        return false;
    }

    public static bool StartUpgradeCurrentStadiumBuildingQuest()
    {
        return false;
    }

    public static bool StartUpgradeCurrentStadiumInteriorQuest()
    {
        return false;
    }

    #endregion
}
