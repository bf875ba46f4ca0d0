/// <summary>
/// Definitions of cups, random incidents and season events.
/// </summary>
public static class EventDefinitions
{
    /// <summary>
    /// Values are numbered from 0 in declaration order, so League is what an unset Cups variable
    /// holds, and inserting a member shifts the number of every member after it.
    /// </summary>
    public enum Cups
    {
        League,
        Tournament,
        AmCup,
        DCup,
        EuCup,
        ClCup,
        NationCup
    }

    /// <summary>
    /// None is 0, the default of the enum, so an uninitialized RandomIncident reads as no incident.
    /// New incidents appended after the last member keep all existing numbers unchanged.
    /// </summary>
    public enum RandomIncident
    {
        None,
        FanshopHeist,
        BadRecording,
        PoliceControl,
        Brewery,
        ManagementDispute,
        Hooligans,
        VideoGameAddiction,
        Choreography,
        FanTrainAfterAwayGameWin,
        KickerMetDreamGirl,
        OpenDaySuccess,
        MallEscalatorAccident,
        FarmInLawPitckForkAccident,
        PaintWorkLadderAccident,
        TrainingCampAccident,
        DiscoWildNight,
        TrainingCampStrongRunner,
        LastNightGamingConsoleHangOver,
        NewGirlInLove,
        MultipleScoutsWatchKicker,
        KickerBecameFather,
        KickerBecameFatherAndTreatsTeam,
        KickerLeftByWife,
        KickerUnderStressByAdvisor,
        RefereeScandal,
        TaxExaminationBonus,
        TaxExaminationMalus,
        MissedDopingControlFine,
        KickerPubliclyCritiziedTrainer,
        ConcertInStadium,
        WealthySupporter,
        BengalFireworksFine,
        FanRiotFine,
        NewGearBySponsor,
        LocalRadioStationSupport,
        TastyClubDinner,
        StadiumRepairCost,
        BusDriverAccident,
        StadiumLawnReplacement,
        KickerMuchGirlNoTrain,
        BreweryHomeGameZeppelinAdvertisement,
        FortuneTeller,
        AdvancedTraining,
        AnonymousDonation,
        NegativeKickerTVInterview,
        PositiveKickerTVInterview
    }

    /// <summary>
    /// None is again 0 and the default. The members are numbered by position, so reordering or
    /// removing one, DeprecatedRelegationTwo included, changes the numbers of all members after it.
    /// </summary>
    public enum Season
    {
        None,
        TrainingCamp,
        TrainingCampBlocker,
        Vacation,
        EmJunction,
        WmJunction,
        MatchFriendly,
        MatchLeague,
        MatchAmCup,
        MatchDCup,
        MatchEuCup,
        MatchClCup,
        MatchNatCup,
        MatchWmCup,
        MatchEmCup,
        TournamentSetup,
        TournamentExecute,
        QualiEUCLDayOne,
        QualiEUCLDayTwo,
        QualiEmCup,
        QualiWmCup,
        FinalDrawAmCup,
        FinalDrawNatCup,
        FinalDrawEuCup,
        FinalDrawClCup,
        FinalDrawEmCup,
        FinalDrawWmCup,
        MatchRelegation,
        DeprecatedRelegationTwo,
        NewYearsEve,
        NewYear,
        EndOfCalendar,
        SeasonEnd,
        MatchEmCupFix,
        MatchWmCupFix,
        MatchCupGroupSec,
        MatchCupFinalsFir,
        MatchCupFinalsSec,
        MatchIntercontinentalCup,
        MatchSupercup,
        MatchWorldCup,
        EuropeChampionsLeague,
        MatchUEFACup,
        MatchDomesticCup,
        /// <summary>
        /// New season events appended after this member leave every existing value unchanged.
        /// </summary>
        WorldChampionsLeague
    }
}
