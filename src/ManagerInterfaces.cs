using UnityEngine;
using System.Collections.Generic;

#region MANAGER INTERFACES

/// <summary>
/// Calendartest
/// </summary>
public interface ITestableCalendarManager
{

    /// <summary>
    /// Each ITestable interface pairs an Override method that takes a replacement object with a
    /// Check method that takes no arguments.
    /// </summary>
    void OverrideCalendarManager(CalendarManager calMan);
    void CheckCalendarManager();
}

/// <summary>
/// Gamedesigntest
/// </summary>
public interface ITestableGameDesignData
{
    void OverrideGameDesignData(GameDesignData data);
    void CheckGameDesignData();
}


/// <summary>
/// Injurytest
/// </summary>
public interface ITestableInjuryManager
{

    void OverrideInjuryManager(InjuryManager injMan);
    void CheckInjuryManager();
}


/// <summary>
/// Staff manager test.
/// </summary>
public interface ITestableStaffManager
{
    void OverrideStaffmanager(StaffManager staffMan);
    void CheckStaffManager();
}

/// <summary>
/// Training manager test.
/// </summary>
public interface ITestableTrainingManager
{
    /// <summary>
    /// Takes a TrainingCampManager. TrainingManager2 is covered by ITestableTrainingManager2 below.
    /// </summary>
    void OverrideTrainingManager(TrainingCampManager tMgr);
    void CheckTrainingManager();
}

/// <summary>
/// Training manager test.
/// </summary>
public interface ITestableTrainingManager2
{
    void OverrideTrainingManager2(TrainingManager2 tMgr2);
    void CheckTrainingManager2();
}

/// <summary>
/// Transfertest
/// </summary>
public interface ITestableTransferSystem
{
    void OverrideTransferSystem(TransferSystem transferSys);
    void CheckTransferSystem();
}

/// <summary>
/// userclubtest
/// </summary>
public interface ITestableUserClub
{
    void OverrideUserClub(Club club);
    void CheckUserClub();
}

/// <summary>
/// Youth Leagues test.
/// </summary>
public interface ITestableYouthLeagues
{
    /// <summary>
    /// Takes a whole list of leagues rather than a single one.
    /// </summary>
    void OverrideYouthLeagues (List<League> leagues);
    void CheckYouthleagues();
}

/// <summary>
/// Creates a match state and sets matches in the records manager.
/// </summary>
public interface ICreateTableMatch
{

    /// <summary>
    /// The two clubs come as one KeyValuePair, with curUserClub passed separately.
    /// </summary>
    void CreateTables(KeyValuePair<Club,Club> club, Club curUserClub, MatchData data);
    void CreateBlanko();
}

/// <summary>
/// Creates a qualification state and sets the tables.
/// </summary>
public interface ICreateTablesQuali
{
    /// <summary>
    /// One list of clubs per league ID, so each key yields its own set of tables.
    /// </summary>
    void CreateTables(Dictionary<RulesStore.LeagueID, List<Club>> content);
}


/// <summary>
/// Combines two sets of draggable data into one.
/// </summary>
public interface IDraggableDataCombiner
{
	DraggableData CombineData(DraggableData dataSetA, DraggableData dataSetB);
}
#endregion
