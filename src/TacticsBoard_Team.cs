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
        // Total minutes are set at the first update after kickoff and extended once the match
        // goes into extra time where a draw is not allowed, e.g. 90 plus 30 gives 120.
        if ((comparison.TotalMatchMinutes == 0 || mep.CacheContainer.IsInOvertime) && mep.CurrentMinute > 0)
        {
            if (!mep.LiveMatchDataHandler.MatchStats.IsDrawAllowed && mep.CacheContainer.IsInOvertime)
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
