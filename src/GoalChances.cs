/*
 * Keeps a list of goal-chance records and draws them onto a UI panel. The query methods filter the
 * list by kicker or by team, and the Show methods filter it further by ChanceTypes. For each kept
 * record they create one prefab clone per kicker except the last, place it at the recorded
 * position, copy the shirt colour and text from that kicker's KickerInMatch, and draw a shot
 * toward the next entry's position. Each involved kicker must be present in the live-feed GUI's
 * KickerToKickerInMatch map.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class GoalChances
{
    /// <summary>
    /// Both keeps every record, Chances skips goals, and Goals skips everything that is not a goal.
    /// </summary>
    public enum ChanceTypes { 
    Both,
    Chances,    
    Goals}

    public List<GoalChanceRecord> Chances;

    ///--------------------------------------------------------------------------------
    public GoalChances()
    {
        Chances = new List<GoalChanceRecord>();
    }

    ///--------------------------------------------------------------------------------
    public List<GoalChanceRecord> GetChancesWhereKickerIsInvolved(Kicker kicker)
    {
        List<GoalChanceRecord> ret = new List<GoalChanceRecord>();
        foreach (var chance in Chances)
        {
            // A record is added once for each matching entry, so a kicker listed twice in one
            // chance returns that chance twice.
            foreach (var item in chance.InvolvedKickerWithPosition)
            {
                if(item.Key == kicker)
                {
                    ret.Add(chance);
                }
            }
        }
        return ret;

    }

    ///--------------------------------------------------------------------------------
    public List<GoalChanceRecord> GetChancesWhereTeamIsInvolved(MatchClubCache team)
    {
        List<GoalChanceRecord> ret = new List<GoalChanceRecord>();
        foreach (var chance in Chances)
        {
            if (chance.Team == team)
                ret.Add(chance);
        }
        return ret;
    }

    ///--------------------------------------------------------------------------------
    public void ShowChancesForTeam(GameObject TargetPanel, MatchClubCache team, ChanceTypes chancetype)
    {
        foreach (var chance in GetChancesWhereTeamIsInvolved(team))
        {
            // just show chances
            if (chance.ResultIsGoal && chancetype == ChanceTypes.Chances)
                continue;
            // just show goals
            if (!chance.ResultIsGoal && chancetype == ChanceTypes.Goals)
                continue;

            // The loop stops one entry short because each clone's shot targets entry i+1. With 3
            // entries, clones are made for 0 and 1, with shots 0→1 and 1→2. A record with 0 or 1
            // entries draws nothing.
            for (int i = 0; i < chance.InvolvedKickerWithPosition.Count-1; i++)
            {
                Kicker clone = chance.InvolvedKickerWithPosition[i].Key;
                // The dictionary indexer throws KeyNotFoundException if this kicker has no
                // KickerInMatch entry.
                KickerInMatch kim = SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef.KickerToKickerInMatch[clone];
                
                var go = GameObject.Instantiate(kim.ClonePrefab, TargetPanel.transform);

                go.transform.position = chance.InvolvedKickerWithPosition[i].Value;
                go.GetComponentInChildren<Image>().color = kim.TrikotImage.color;
                go.GetComponentInChildren<TextMeshProUGUI>().text = kim.TrikotText.text;
                // put shot visualisation on
                go.GetComponent<KickerShotVisualization>().ShowLastShot(chance.InvolvedKickerWithPosition[i+1].Value);                
                // i equal to Count-2 is the last drawn shot, the one ending at the final position,
                // so only a goal's finishing shot is turned white.
                if (chance.ResultIsGoal && i == chance.InvolvedKickerWithPosition.Count-2)
                {
                    go.GetComponent<KickerShotVisualization>().ShotDirection.color = Color.white;
                }

            }
        }
    }

    ///--------------------------------------------------------------------------------
    public void ShowAllChances(GameObject TargetPanel, ChanceTypes chancetype)
    {
        // Matches ShowChancesForTeam step for step, but it walks every record regardless of team.
        foreach (var chance in Chances)
        {
            // just show chances
            if (chance.ResultIsGoal && chancetype == ChanceTypes.Chances)
                continue;
            // just show goals
            if (!chance.ResultIsGoal && chancetype == ChanceTypes.Goals)
                continue;

            for (int i = 0; i < chance.InvolvedKickerWithPosition.Count - 1; i++)
            {
                Kicker clone = chance.InvolvedKickerWithPosition[i].Key;
                KickerInMatch kim = SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef.KickerToKickerInMatch[clone];

                var go = GameObject.Instantiate(kim.ClonePrefab, TargetPanel.transform);

                go.transform.position = chance.InvolvedKickerWithPosition[i].Value;
                go.GetComponentInChildren<Image>().color = kim.TrikotImage.color;
                go.GetComponentInChildren<TextMeshProUGUI>().text = kim.TrikotText.text;
                // put shot visualisation on
                go.GetComponent<KickerShotVisualization>().ShowLastShot(chance.InvolvedKickerWithPosition[i + 1].Value);
                if (chance.ResultIsGoal && i == chance.InvolvedKickerWithPosition.Count - 2)
                {
                    go.GetComponent<KickerShotVisualization>().ShotDirection.color = Color.white;
                }

            }
        }
    }

}
