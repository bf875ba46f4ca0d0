/*
 * Describes one injury: its type, severity, cause and a duration range given in a chosen unit,
 * which is converted to days. Remaining days are counted against the game calendar when one
 * exists, and otherwise come from values stored at load. Archiving zeroes those stored values, and
 * Save writes either the stored or the live counts depending on that flag. Load reads one database
 * row, and Save fills command parameters in a fixed order and executes the command.
 */
using System;
using System.Data;
using UnityEngine;
using Newtonsoft.Json;
using Enums.Medicine;

[System.Serializable]
public class Injury : ISaveGame
{
    public int ID { get; private set; }
    public InjuryID InjuryID = InjuryID.Cold;
    [SerializeField, JsonProperty]
    private string InjuryName;

    [JsonIgnore]
    public string LocalizedInjuryName => SettingsService.GetLocalizedWord($"Injury_{((int)InjuryID)}");

    public InjurySeverity   Severity;
    public InjuryCategory   Category;

    [Space]
    public bool             CanHappenDuringMatch;

    [Space]
    public DurationType     DurationIn;             // ENUM: Weeks, Days, Months etc
    public int              MinDuration = 2;  // the min time injury will last for in defined duration time type
    public int              MaxDuration = 3;  // the max time injury will last for in defined duration time type
    [JsonIgnore]
    public int MinDurationInDays 
    {
        get
        {
            switch (DurationIn)
            {
                case  DurationType.Weeks: return Mathf.RoundToInt(MinDuration * 7);
                case  DurationType.Months: return Mathf.RoundToInt(MinDuration * 30);
                default: return MinDuration;
            }
        }
    }
    [JsonIgnore]
    public int MaxDurationInDays {get
        {
            switch (DurationIn)
            {
                case  DurationType.Weeks: return Mathf.RoundToInt(MaxDuration * 7);
                case  DurationType.Months: return Mathf.RoundToInt(MaxDuration * 30);
                default: return MaxDuration;
            }
        } }
    [JsonIgnore]
    public int DurationInDays { get
        {
            // If either date is missing the result is 0; otherwise it is the whole days between
            // them, so a start on the 10th and an end on the 24th give 14.
            if (StartDate == null || EndDate == null)
            {
                return 0;
            }

            return (EndDate.GetDateTime() - StartDate.GetDateTime()).Days;
        } }
    [JsonIgnore]
    public int RemainingDurationInDays { get
        {
            if (EndDate == null)
            {
                return 0;
            }

            // With a calendar the count is live and goes negative once the end date has passed;
            // without one, the value stored by Load is used.
            if (null != GameManager.Instance.Calendar)
            {
                return (EndDate.GetDateTime() - GameManager.Instance.Calendar.GetCurrentDate().GetDateTime()).Days;
            }

            return m_RemainingDurationInDays;
        } } // the duration in days remaining (so less than or equal to durationInDays)
    [JsonIgnore]
    public CalDate EndDateIncludingBuildUp => new CalDate(EndDate.AddDays(Severity > InjurySeverity.Medium ? Mathf.RoundToInt(MaxDurationInDays * 0.25f) : 0));
    [JsonIgnore]
    public int RemainingDurationInDaysIncludingBuildUp { get
        {
            if (EndDateIncludingBuildUp == null)
            {
                return 0;
            }

            if (null != GameManager.Instance.Calendar)
            {
                return (EndDateIncludingBuildUp.GetDateTime() - GameManager.Instance.Calendar.GetCurrentDate().GetDateTime()).Days;
            }

            return m_RemainingDurationInDaysIncludingBuildUp;
        } }

    [HideInInspector, JsonIgnore]
    public CalDate StartDate;
    [HideInInspector, JsonIgnore]
    public CalDate EndDate;

    [Space]
    public float			ChanceOfInvalidity = 0;	    // Chance of this injury being deemed invalid, even if YesInjured has a positive result

    [HideInInspector, JsonIgnore]
    public InjuryCause InjuryCause;  // for Injury Statistics. This is added as a pure iStat!

    /// <summary>
    /// These stored counts are filled by Load, zeroed when archived, and read when there is no
    /// calendar or when an archived injury is saved.
    /// </summary>
    private int m_RemainingDurationInDays;
    private int m_RemainingDurationInDaysIncludingBuildUp;

    bool m_bIsArchived = false;
    public bool IsArchived
    {
        get { return m_bIsArchived; }
        set
        {
            // This is important for the logic to work! The remaining days are stored on archive bases for history display
            if (value != m_bIsArchived) 
            { 
                m_bIsArchived = value;
                if (m_bIsArchived)
                {
                    m_RemainingDurationInDays = 0;
                    m_RemainingDurationInDaysIncludingBuildUp = 0;
                }
            }
        }
    }

    public Injury() { }
    /// <summary>
    /// ID, IsArchived and the stored remaining days are not copied, so the copy has ID 0, is
    /// unarchived and holds zero stored days.
    /// </summary>
    public Injury(Injury otherInjury)
    {
        InjuryID = otherInjury.InjuryID;
        Severity = otherInjury.Severity;
        Category = otherInjury.Category;
        CanHappenDuringMatch = otherInjury.CanHappenDuringMatch;
        DurationIn = otherInjury.DurationIn;
        MinDuration = otherInjury.MinDuration;
        MaxDuration = otherInjury.MaxDuration;
        ChanceOfInvalidity = otherInjury.ChanceOfInvalidity;
        StartDate = otherInjury.StartDate;
        EndDate = otherInjury.EndDate;
        InjuryCause = otherInjury.InjuryCause;
    }

    public bool Load(DataRow dataRow, CoreData tempCoreData)
    {
        ID = Convert.ToInt32(dataRow["ID"]);
        InjuryID = (InjuryID)Convert.ToInt32(dataRow["Type"]);

        InjuryCause = (InjuryCause)Convert.ToInt32(dataRow["Cause"]);

        Severity = (InjurySeverity)Convert.ToInt32(dataRow["Severity"]);
        MinDuration = Convert.ToInt32(dataRow["MinDuration"]);
        MaxDuration = Convert.ToInt32(dataRow["MaxDuration"]);
        ChanceOfInvalidity = (float)Convert.ToDouble(dataRow["ChanceOfInvalidity"]);
        DurationIn = (DurationType)Convert.ToInt32(dataRow["DurationType"]);
        m_RemainingDurationInDays = Convert.ToInt32(dataRow["RemainingDurationInDays"]);
        m_RemainingDurationInDaysIncludingBuildUp = Convert.ToInt32(dataRow["RemainingDurationInDaysIncludingBuildUp"]);
        StartDate = new CalDate(Convert.ToInt64(dataRow["StartDateTimestamp"]));
        EndDate = new CalDate(Convert.ToInt64(dataRow["EndDateTimestamp"]));
        // IsArchived is set last, so for an archived row the setter clears the two stored counts
        // loaded just above.
        IsArchived = Convert.ToBoolean(dataRow["IsArchived"]);

        return true;
    }

    public void Save(IDbCommand dbcmd, System.Collections.Generic.List<string> parameters)
    {
        // Index 0 is not set here; the twelve values fill indexes 1 to 12, in the order the
        // command's parameter list must follow.
        int parameterIndex = 1;
        DBBase.SetParameterValue(parameters[parameterIndex++], InjuryID);
        DBBase.SetParameterValue(parameters[parameterIndex++], InjuryCause);
        DBBase.SetParameterValue(parameters[parameterIndex++], Severity);
        DBBase.SetParameterValue(parameters[parameterIndex++], MinDuration);
        DBBase.SetParameterValue(parameters[parameterIndex++], MaxDuration);
        DBBase.SetParameterValue(parameters[parameterIndex++], ChanceOfInvalidity);
        DBBase.SetParameterValue(parameters[parameterIndex++], DurationIn);

        // An archived injury writes its stored counts, which are zero after archiving; an active
        // one writes the live counts from the calendar.
        if (IsArchived)
        {
            DBBase.SetParameterValue(parameters[parameterIndex++], m_RemainingDurationInDays);
            DBBase.SetParameterValue(parameters[parameterIndex++], m_RemainingDurationInDaysIncludingBuildUp);
        }
        else
        {
            DBBase.SetParameterValue(parameters[parameterIndex++], RemainingDurationInDays);
            DBBase.SetParameterValue(parameters[parameterIndex++], RemainingDurationInDaysIncludingBuildUp);
        }

        // Both dates must be set, since their timestamps are read directly.
        DBBase.SetParameterValue(parameters[parameterIndex++], StartDate.GetTimeStamp());
        DBBase.SetParameterValue(parameters[parameterIndex++], EndDate.GetTimeStamp());
        DBBase.SetParameterValue(parameters[parameterIndex++], IsArchived);

        dbcmd.ExecuteNonQuery();
    }
}
