using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
///     Class for a ginormous chance
/// </summary>
public class GoalChanceRecord : ME_Action
{
	/// <summary>
	///     Gets an sets the involved kicker while storing their position vector in playing field
	/// </summary>
	public List<KeyValuePair<Kicker, Vector3>> InvolvedKickerWithPosition { get; set; }

	/// <summary>
	///     Gets an sets is the chance resulting in a goal
	/// </summary>
	public bool ResultIsGoal { get; set; }

	/// <summary>
	/// Creating a record marks the live feed's chances view as needing a refresh.
	/// </summary>
	public GoalChanceRecord(List<KeyValuePair<Kicker, Vector3>> involvedKickerWithPosition, bool resultIsGoal,
		int actionSlot, MatchClubCache team)
    {
        InvolvedKickerWithPosition = involvedKickerWithPosition;
        ResultIsGoal = resultIsGoal;
        ActionSlot = actionSlot;
        Team = team;

        SetChancesUpdateBool();
    }

    /// <summary>
    /// Function that changes the chancesUpdate bool
    /// </summary>
    public void SetChancesUpdateBool()
    {
        SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef.ChancesUpdatedNeeded = true;
    }
}




/// <summary>
///     Class for a foul chance
/// </summary>
public class FoulRecord : ME_Action
{

	/// <summary>
	///     Gets an sets is the fouls reult is a yelloow card
	/// </summary>
	public bool ResultIsYellowCard { get; set; }


	/// <summary>
	///     Gets an sets is the fouls reult is yellow red
	/// </summary>
	public bool ResultIsYellowRedCard { get; set; }

	/// <summary>
	///     Gets an sets is the fouls reult is a red card
	/// </summary>
	public bool ResultIsRedCard { get; set; }

	/// <summary>
	///     Gets an sets is the fouls reult is a injury
	/// </summary>
	public bool ResultIsInjury { get; set; }

    /// <summary>
	///     Gets and sets the match half in which the foul happened
	/// </summary>
	public Enums.MatchEngine.MatchHalf Half { get; set; }

    /// <summary>
    /// True for a yellow, yellow-red or red card; injury alone does not count.
    /// </summary>
    public bool HasCardConsequence 
	{ 
		get
		{
			if (ResultIsYellowCard || ResultIsYellowRedCard || ResultIsRedCard)
				return true;
			else
				return false;
		}
	}

	/// <summary>
	/// All outcome flags default to false, so a foul with no card and no injury needs only slot,
	/// half and team.
	/// </summary>
	public FoulRecord(int actionSlot, Enums.MatchEngine.MatchHalf half, MatchClubCache team, bool resultIsYellowCard = false,
		bool resultIsYellowRedCard = false, bool resultIsRedCard = false, bool resultIsInjury = false)
	{
		this.ResultIsYellowCard = resultIsYellowCard;
		this.ResultIsYellowRedCard = resultIsYellowRedCard;
		this.ResultIsRedCard = resultIsRedCard;
		this.ResultIsInjury = resultIsInjury;
		this.Team = team;
		this.ActionSlot = actionSlot;
		this.Half = half;
	}
}
