using UnityEngine;

public class TacticsBoard_Team : TacticsBoard_InformationPanel
{
    #region Fields & Props

        [SerializeField]
        private MatchReportComparison comparison;
        [SerializeField]
        private MatchLiveFeedGUI gui;

    #endregion

    #region Methods

    private void Start()
    {
        comparison.ExternColorSet = false;
    }

    public override void OnEnd()
    {

    }

    public override void OnStart()
    {

    }

    public void UpdateComparison(MatchEngineProcessor mep)
    {
        // Total minutes are fixed once, at the first update after kickoff: a tied score where a
        // draw is not allowed adds extra time, e.g. 90 plus 30 gives 120.
        if (comparison.TotalMatchMinutes == 0 && mep.CurrentMinute > 0)
        {
            if (!mep.LiveMatchDataHandler.MatchStats.IsDrawAllowed && mep.CacheContainer.GoalsCache[0] == mep.CacheContainer.GoalsCache[1])
            {
                comparison.TotalMatchMinutes = mep.MatchEndingMinute + mep.ExtraTimeDuration;
            }
            else
            {
                comparison.TotalMatchMinutes = mep.MatchEndingMinute;
            }
        }
        comparison.UpdateClubComparison(mep.CacheContainer.IsInOvertime, false);
    }

    public void SubmitComparisonDataToGUI()
    {
        comparison.SubmitClubComparisonDataToGUI();
    }
		

    #endregion
}
