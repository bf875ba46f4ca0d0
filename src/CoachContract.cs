/*
 * Holds a coach's contract terms: salary, bonuses, an optional season goal, a duration, a start
 * date and the contracting club, plus the dates of the last renegotiation and cancellation
 * attempts. Each constructor fills every field and then sets both attempt dates from StartDate.
 * The end date is derived from StartDate plus Duration years. Load reads a database row, storing
 * dates as Int64 timestamps and resolving the club before the season goal that depends on it. The
 * IDataReader overload always returns false. Save logs the contract and then writes it as command
 * parameters.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using UnityEngine;

#endregion

public class CoachContract : ISaveGame
{
	public int ID { get; private set; }
	public decimal Salary { get; set; }
	public decimal PointBonus { get; set; }
	public decimal CupRoundBonus { get; set; }
	public decimal TitlePromotionBonus { get; set; }
	public SeasonLeagueQuest SeasonGoal { get; set; }
	public decimal SeasonGoalBonus { get; set; }
	/// <summary>
	/// Also drives EndDate and RemainingDays, both computed from StartDate plus this many years.
	/// </summary>
	public int Duration { get; set; }                       // Duration in years before new negotiation can or must tkae place
	public int OptionForClub { get; set; }
	public CalDate StartDate { get; set; }
	/// <summary>
	/// Recomputed on every read, so changing StartDate or Duration moves the end date at once.
	/// </summary>
	public CalDate EndDate => new CalDate(StartDate.AddYears(Duration), EventDefinitions.Season.None);

	/// <summary>
	/// The days the user has to fulfill the current season goal.
	/// </summary>
	public int RemainingDays => (EndDate.GetDateTime() -
                                     GameManager.Instance.Calendar.GetCurrentDate().GetDateTime()).Days;

	public CalDate LastRenegotiationAttempt { get; set; }
	public CalDate LastCancellationAttempt { get; set; }
	public Club ContractClub { get; set; }

	public int ContractExtensionFailedDuration { get; set; }
	public bool IsExpired { get; set; }

	/// <summary>
	/// Copies StartDate and moves it by Duration + 1 in the second ModifyDate unit. It then
	/// subtracts (day − 1) days to land on day 1, e.g. day 17 minus 16 gives 1. A final day back
	/// gives the day before that first.
	/// </summary>
	[Obsolete("Use EndDate property instead")]
	public CalDate GetEndDate()
	{
		var endDate = new CalDate(StartDate);
		endDate.SetTimeStamp(StartDate.GetTimeStamp());
		endDate.ModifyDate(0, Duration + 1, 0);
		endDate.ModifyDate(-(endDate.GetDay() - 1), 0, 0);
		endDate.ModifyDate(-1, 0, 0);
		return endDate;
	}

	public CoachContract()
	{
	}

	public CoachContract(int id, decimal salary, decimal pointBonus, decimal cupBonus, decimal titleBonus, SeasonLeagueQuest seasonGoal, decimal seasonGoalBonus, int duration, int optionForClub, CalDate startDate, Club contractClub, int contractExtensionFailedDuration = 0)
    {
        IsExpired = false;
        ID = id;
        Salary = salary;
        PointBonus = pointBonus;
        CupRoundBonus = cupBonus;
        TitlePromotionBonus = titleBonus;
        SeasonGoal = seasonGoal;
        SeasonGoalBonus = seasonGoalBonus;
        Duration = duration;
        OptionForClub = optionForClub;
        StartDate = startDate;
        ContractClub = contractClub;
        ContractExtensionFailedDuration = contractExtensionFailedDuration;
        SetInitialDatesForNegotiationAttempts();
    }

    /// <summary>
    /// IsExpired is reset to false rather than copied, and the attempt dates are rebuilt from
    /// StartDate instead of taken from the source contract.
    /// </summary>
    public CoachContract(CoachContract contractToCopy)
    {
        IsExpired = false;
        ID = contractToCopy.ID;
        Salary = contractToCopy.Salary;
        PointBonus = contractToCopy.PointBonus;
        CupRoundBonus = contractToCopy.CupRoundBonus;
        TitlePromotionBonus = contractToCopy.TitlePromotionBonus;
        SeasonGoal = contractToCopy.SeasonGoal;
        SeasonGoalBonus = contractToCopy.SeasonGoalBonus;
        Duration = contractToCopy.Duration;
        OptionForClub = contractToCopy.OptionForClub;
        StartDate = contractToCopy.StartDate;
        ContractClub = contractToCopy.ContractClub;
        ContractExtensionFailedDuration = contractToCopy.ContractExtensionFailedDuration;
        SetInitialDatesForNegotiationAttempts();
    }

    /// <summary>
    /// A contract made from an offer gets ID 1, Duration 0, no club option and a fresh StartDate,
    /// so its EndDate equals its start.
    /// </summary>
    public CoachContract(ClubOffer clubOffer, Club club)
    {
        IsExpired = false;
        ID = 1;
        Salary = clubOffer.YearlySalary;
        PointBonus = clubOffer.PointsBonus;
        CupRoundBonus = clubOffer.CupRoundBonus;
        TitlePromotionBonus = clubOffer.TitleOrPromotionBonus;
        SeasonGoal = clubOffer.SeasonGoal;
        SeasonGoalBonus = clubOffer.SeasonGoalBonus;
        Duration = 0;
        OptionForClub = 0;
        StartDate = new CalDate();
        ContractClub = club;
        ContractExtensionFailedDuration = 0;
        SetInitialDatesForNegotiationAttempts();
    }

    /// <summary>
    /// The isDummy value is never read; any call yields an empty contract with no season goal and
    /// no club.
    /// </summary>
    public CoachContract(bool isDummy)
    {
        IsExpired = false;
        ID = 1;
        Salary = decimal.Zero;
        PointBonus = decimal.Zero;
        CupRoundBonus = decimal.Zero;
        TitlePromotionBonus = decimal.Zero;
        SeasonGoal = null;
        SeasonGoalBonus = decimal.Zero;
        Duration = 0;
        OptionForClub = 0;
        StartDate = new CalDate();
        ContractClub = null;
        ContractExtensionFailedDuration = 0;
        SetInitialDatesForNegotiationAttempts();
    }

    public void DebugContractData()
    {
        var lineBreak = Environment.NewLine;
        // A null SeasonGoal is what marks the contract as a default one in this log.
        Debug.Log((SeasonGoal != null ? "CurrentContract:" : "DefaultContract") + lineBreak +
                  "Salary: " + Salary + lineBreak + "PointBonus: " + PointBonus + lineBreak +
                  "CupRoundBonus: " + CupRoundBonus + lineBreak + "TitlePromotionBonus: " +
                  TitlePromotionBonus + lineBreak + "SeasonGoal: " +
                  (SeasonGoal != null ? SeasonGoal.DescriptionLocaKey : "No Season Goal on default Contracts") +
                  lineBreak + "SeasonGoalBonus: " + SeasonGoalBonus + lineBreak + "Duration: " + Duration +
                  lineBreak + "OptionForClub: " + OptionForClub + lineBreak + "StartDate: " +
                  StartDate.ToString("d") + lineBreak + "ContractorClub: " +
                  (ContractClub != null ? ContractClub.Name : "No Club on default Contracts") + lineBreak +
                  "FailedContractDurationTrash: " + ContractExtensionFailedDuration);
    }

    private void SetInitialDatesForNegotiationAttempts()
    {
        // Each attempt date is built as its own CalDate from StartDate, so a new contract starts
        // with no attempt after its start.
        LastRenegotiationAttempt = new CalDate(StartDate);
        LastCancellationAttempt = new CalDate(StartDate);
    }

    public bool Load(DataRow dataRow, CoreData tempCoreData)
    {
        ID = Convert.ToInt32(dataRow["ID"]);
        Salary = Convert.ToDecimal(dataRow["Salary"]);
        PointBonus = Convert.ToDecimal(dataRow["PointBonus"]);
        CupRoundBonus = Convert.ToDecimal(dataRow["CupRoundBonus"]);
        TitlePromotionBonus = Convert.ToDecimal(dataRow["TitlePromotionBonus"]);
        SeasonGoalBonus = Convert.ToDecimal(dataRow["SeasonGoalBonus"]);
        Duration = Convert.ToInt32(dataRow["Duration"]);
        OptionForClub = Convert.ToInt32(dataRow["OptionForClub"]);
        // Dates are stored as Int64 timestamps, the same values Save writes with GetTimeStamp.
        StartDate = new CalDate(Convert.ToInt64(dataRow["StartDate"]), EventDefinitions.Season.None);
        LastRenegotiationAttempt = new CalDate(Convert.ToInt64(dataRow["LastRenegotiationAttempt"]), EventDefinitions.Season.None);
        LastCancellationAttempt = new CalDate(Convert.ToInt64(dataRow["LastCancellationAttempt"]), EventDefinitions.Season.None);
        var TempClubID = Convert.ToInt32(dataRow["ClubID"]);
        // An unknown club ID leaves ContractClub as it was, instead of throwing.
        if (tempCoreData.Clubs.ContainsKey(TempClubID))
            ContractClub = tempCoreData.Clubs[TempClubID];
        var TempSeasonQuestID = Convert.ToInt32(dataRow["QuestID"]);
        // A stored 0 means no season goal, matching Save's 0 for a null goal. The quest lookup
        // receives ContractClub, so the club has to be resolved first.
        if (TempSeasonQuestID != 0)
            SeasonGoal = GameDesignData.QuestConfigurations.SeasonalQuestConfigurations
                .ReturnLeagueQuestByID(TempSeasonQuestID, ContractClub);
        ContractExtensionFailedDuration = Convert.ToInt32(dataRow["ContractExtensionFailedDuration"]);

        return true;
    }

    /// <summary>
    /// This overload loads nothing and always reports failure.
    /// </summary>
    public bool Load(IDataReader reader, CoreData tempCoreData)
    {
        return false;
    }

    public void Save(IDbCommand dbcmd, List<string> parameters)
    {
        // Every save also writes the full contract to the debug log.
        DebugContractData();
        DBBase.SetParameterValue(parameters[0], ID);
        DBBase.SetParameterValue(parameters[1], Salary);
        DBBase.SetParameterValue(parameters[2], PointBonus);
        DBBase.SetParameterValue(parameters[3], CupRoundBonus);
        DBBase.SetParameterValue(parameters[4], TitlePromotionBonus);
        // The cast to object lets the conditional mix QuestGroup with the int 0.
        DBBase.SetParameterValue(parameters[5], SeasonGoal != null ? (object)SeasonGoal.QuestGroup : 0);
        DBBase.SetParameterValue(parameters[6], SeasonGoalBonus);
        DBBase.SetParameterValue(parameters[7], Duration);
        DBBase.SetParameterValue(parameters[8], OptionForClub);
        DBBase.SetParameterValue(parameters[9], StartDate.GetTimeStamp());
        DBBase.SetParameterValue(parameters[10], ContractClub != null ? ContractClub.ID : 0);
        DBBase.SetParameterValue(parameters[11], ContractExtensionFailedDuration);
        DBBase.SetParameterValue(parameters[12], LastRenegotiationAttempt.GetTimeStamp());
        DBBase.SetParameterValue(parameters[13], LastCancellationAttempt.GetTimeStamp());

        dbcmd.ExecuteNonQuery();
    }
}
