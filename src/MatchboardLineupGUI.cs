using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Bench and substitution panel for the user's club during a live match.
/// </summary>
public class MatchboardLineupGUI : MonoBehaviour
{
    public Transform BenchAnchor;
    public Button GoOnButton;
    public TextMeshProUGUI SubCounter;
    public List<MatchData.Substitution> TempSubstitutions;
    public List<KeyValuePair<Kicker, Kicker>> KickerForKickerSubstitutions;
    public Button SwitchGlyphs;

    private MatchDayData data;
    private MatchLiveFeedGUI guiScript;

    /// <summary>
    /// Note that the substitution done was sent
    /// </summary>
    /// <param name="kickerIn">Kicker that comes into the match</param>
    /// <param name="kickerOut">kicker that goes output from the match</param>
    /// <returns></returns> none
    public void NotePlayerDoneSubstitutions(Kicker kickerIn, Kicker kickerOut) {
        
        // Import user match data
        MatchData userData = GameManager.Instance.MatchMgr.UserMatchData;
        int userClubIndex = userData.GetUserClubIndex();

        // Check if there is injury issue
        var actType = StateMachines.MatchViewStates.UpdateLiveFeed.ActionType.Substitution;

        // If either player is injured, the feed shows an injury entry instead of a plain
        // substitution.
        if (kickerIn.Injured || kickerOut.Injured) {
            actType = StateMachines.MatchViewStates.UpdateLiveFeed.ActionType.Injury;
        }

        // Update the state of the ccell according to the current minute
        guiScript.MEP.SetGUIData(userData.MatchTeams[userClubIndex], actType, guiScript.MEP.CurrentMinute, kickerIn.MatchKicker, kickerOut, null);

        // Note the substitutions
        userData.NoteSubstitution(kickerIn.MatchKicker, kickerOut.MatchKicker, guiScript.MEP.CurrentMinute, kickerIn.CurrentClub);
    }

    /// <summary>
    /// Adds a persistent substitution 
    /// </summary>
    /// <param name="team"></param>
    /// <param name="currentMinute"></param>
    /// <param name="kickerOut"></param>
    /// <param name="kickerIn"></param>
    public void AddTempSubstitution(MatchClubCache team, int currentMinute, MatchKickerCache kickerOut, MatchKickerCache kickerIn)
    {
        TempSubstitutions.Add(new MatchData.Substitution(kickerIn.Kicker, kickerOut.Kicker, currentMinute, team.Club));
    }

    /// <summary>
    /// Removes the last substitution
    /// </summary>
    public void RemoveLastSubstitution() {
        // Throws if there are no pending substitutions.
        TempSubstitutions.RemoveAt(TempSubstitutions.Count - 1);
    }

    /// <summary>
    /// Called even if the object is disabled
    /// </summary>    
    void Awake() {
        data = GameManager.Instance.MatchMgr.MatchDayData;
        guiScript = SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef;
        TempSubstitutions = new List<MatchData.Substitution>();
        KickerForKickerSubstitutions =
            new List<KeyValuePair<Kicker, Kicker>>();

        FillBench();
        SwitchGlyphs.onClick.AddListener(()=> {
            ToggleGlyphs();
        });
    }

    private void FillBench() {
        foreach (var kicker in data.UserLineUp.Bench)
        {
            // Empty bench entries and kickers already shown in the match view are skipped so none
            // appears twice.
            if (kicker.Key != null && !guiScript.KickerToKickerInMatch.ContainsKey(kicker.Key))
            {
                guiScript.CreateBenchKicker(kicker.Key, false, BenchAnchor);
            }
        }
    }

    private void ToggleGlyphs() {
        KickerInMatch.ToggleKickerGlyphs(guiScript.KickerToKickerInMatch.Values);
    }
}
