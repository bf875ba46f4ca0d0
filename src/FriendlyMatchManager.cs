using System.Collections.Generic;

using System.Linq;
using UnityEngine;




public class FriendlyMatchManager                 //====================== Controller für die Freundschaftsspiele

{

    public FriendlyMatchScheduler Scheduler;      //====================== Controller zum anzeigen von Freundschaftsspielen

    public FriendlyMatchStatistics Statistics;    //====================== Controller für die Speicherung der Spielinformationen nach Abschluss

    



    private MatchManager matchManager;            //====================== Controller für das Simulieren der Partien

    private CalendarManager calendarManager;      //====================== Controller für das aktuelle Datum im Kalender

    
    /// <summary>
    /// Holds one default price per seat type. SetDefaultSeatPrices replaces any existing entry for
    /// that type.
    /// </summary>
    private Dictionary<FriendlyMatchSeatSettingContainer.ESeat, decimal> NewDefaultSeatPrices = new Dictionary<FriendlyMatchSeatSettingContainer.ESeat, decimal>(); //====================== gespeicherte Defaults zum Laden von Konfigurationen


    /// <summary>
    /// Keyed by calendar date, so at most one friendly exists per day. Lookups depend on how
    /// CalDate compares for equality.
    /// </summary>
    public Dictionary<CalDate, FriendlyMatchConfig> Configurations = new Dictionary<CalDate, FriendlyMatchConfig>();   //====================== Speicher für die einzelnen Konfigurationen auf dem Spielverlauf

    

    public void SetDefaultSeatPrices(FriendlyMatchSeatSettingContainer.ESeat type, decimal prices)
    {
        if (NewDefaultSeatPrices.ContainsKey(type))
        {
            NewDefaultSeatPrices.Remove(type);
        }

        NewDefaultSeatPrices.Add(type, prices);
    }

    /// <summary>
    /// Returns the live dictionary. Changes made by the caller alter the stored defaults.
    /// </summary>
    public Dictionary<FriendlyMatchSeatSettingContainer.ESeat, decimal> GetNewDefaultSeatPrice()
    {
        return NewDefaultSeatPrices;
    }

    public Dictionary<CalDate, FriendlyMatchConfig> GetConfig()
    {
        return Configurations;
    }

    public void LoadConfig(Dictionary<CalDate, FriendlyMatchConfig> newConfig)
    {
        // Replaces the whole schedule by reference. The new dictionary is not copied.
        Configurations = newConfig;
    }



    //Konstuktor 

    public FriendlyMatchManager(MatchManager manager, CoreData data, CalendarManager cm, CompetitionManager cpMan)

    {

        Scheduler = new FriendlyMatchScheduler(cm);

        Statistics = new FriendlyMatchStatistics(cpMan);

        matchManager = manager;

        calendarManager = cm;

    }



    //Berechnungs-Aufruf für ein einzelnes Freundschaftsspiel

    public void ComputeFriendlyMatch()
    {

        // Get current date

        CalDate CurrentDate = calendarManager.GetCurrentDate();



        // Nothing happens unless a friendly was configured for today's date.
        if (Configurations.ContainsKey(CurrentDate))

        {

            FriendlyMatchConfig conf = Configurations[CurrentDate];



            // stadium of the hosting club
            
            StadiumSpace.Stadium home = null;

            // The match is always played in the home club's stadium, whether or not the user's
            // club is the home team.
            if (conf.IsHome)
            {
                home = conf.HomeTeam.Stadium;

            }

            else
            {
                home = conf.HomeTeam.Stadium;

            }




            // The key is the home club and the value is the away club. The match history keeps the
            // same orientation.
            KeyValuePair<Club, Club> pairing = new KeyValuePair<Club, Club>(conf.HomeTeam, conf.AwayTeam);

            matchManager.SetUserMatchData(pairing, 0, false, RulesStore.LeagueID.ForeignLeague, null, true, home);



            var data = matchManager.UserMatchData;



            // The result of the simulation just run is appended to the friendly match history.
            GameManager.Instance.CompetitionMgr.FriendlyMatchManager.Statistics.AddStatistics(pairing, data);

        }

    }


    // function to register new game config, also sets the event of the day


    public void AddConfigToConfigurations(CalDate day, FriendlyMatchConfig config)
    {
        // The day is marked as a friendly before the config is stored. An existing config for the
        // same day is overwritten.
        day.Event = EventDefinitions.Season.MatchFriendly;

        if (Configurations.ContainsKey(day) == true)
        {
            Configurations.Remove(day);

        }
        Configurations.Add(day, config);
    }

    // function to remove existing game in config

    public void RemoveConfigConfiguations(CalDate day)
    {
        // The event is cleared even if no config existed for that day.
        day.Event = EventDefinitions.Season.None;

        if (Configurations.ContainsKey(day) == true)
        {
            Configurations.Remove(day);
        }

    }



   



    //FriendlyMatchScheduler (INNERE KLASSE) 

    //---- Umklammert die Funktionalität zum Schedulen (automatisch agendieren) von Freundschaftsspielen



    public class FriendlyMatchScheduler

    {
        private CalendarManager CM;//============ Kalender-Controller
     
        //Konstruktor

        public FriendlyMatchScheduler(CalendarManager cm)

        {

            CM = cm;

        }



        //Funktionen für das Automatisieren von Spielen 

        //----Weist die bestätigten Spiele an einem bestimmten DateIndex der Queue hinzu

        public void ScheduleFriendlyGame(int DateIndex)//============ fügt ein Freundschaftsspiel am Index hinzu
        {

            // This only sets the calendar event at the index and stores no match config.
            // AddConfigToConfigurations does both.
            CM.SetEvent(EventDefinitions.Season.MatchFriendly, DateIndex);

        }



        // Description: Wenn ein Freundschaftsspiel abgesagt wird, wird das Event am Index zurückgesetzt

        public void DescheduleFriendlyGame(int DateIndex)//============ entfernt ein Freundschaftsspiel am Index
        {

            CM.SetEvent(EventDefinitions.Season.None, DateIndex);
        }

    }




    // FriendlyMatchConfig (INNERE KLASSE)
    // 
    //---- Umklammert die Konfigurationen & Speicherung der Prozesses für die Freundschaftsspiele

    public class FriendlyMatchConfig

    {
        
        public Club HomeTeam; //============ Referenz auf den Heim-Klub
        public Club AwayTeam; //============ Referenz auf den Gast-Klub

        public int SavedFee; //============ Gespeicherte Gebühr

        public bool IsHome;//============ Stellt fest, ob das ausgewählte (Nutzer) Team das Heimteam ist

        public List<int> SeatPricesDefault;//============ Liste zu Sitzpreisen

        public int SeatPricesLastInput;//============ Letzte Eingabe der Sitzpreise

        public Dictionary<FriendlyMatchSeatSettingContainer.ESeat, decimal> SeatPrices; //============ spezifischer Preis pro Sitzplatz



        //Funktion zur Berechnung der gesamten Stadioneinnahme: Anzahl der Plätze (nach Platztyp) multipliziert mit den vom Nutzer definierten Preisen
        public decimal GetTotalStadiumWin()

        {

            decimal Win;
            Win = 0;

            int SeatPerTypes = 0;

            // This only logs a warning. Execution continues and reads the user's club stadium
            // regardless.
            if (GameManager.Instance.StadiumMgr == null)
            {
                Debug.LogWarning("Stadium is null");
            }

            StadiumSpace.Stadium stadium = GameManager.Instance.GetClubOfCurrentUser().Stadium;


            foreach (KeyValuePair<FriendlyMatchSeatSettingContainer.ESeat, decimal> seatMulti in SeatPrices)

            {

                switch (seatMulti.Key)

                {

                    // Wenn Sitzplatz = None ist wird einfach die Anzahl an "-1" (aka None) festgehalten
                    case FriendlyMatchSeatSettingContainer.ESeat.None:

                        // A None entry counts as -1 seats, so its price is subtracted from the
                        // total.
                        SeatPerTypes = -1;

                        break;
                    // Anzahl der VIP-Plätze
                    case FriendlyMatchSeatSettingContainer.ESeat.VIP:

                        SeatPerTypes = stadium.GetNumberOfVIPSeats();

                        break;

                    // Alle überdachten Sitzplätze

                    case FriendlyMatchSeatSettingContainer.ESeat.SeatRoofed:

                        SeatPerTypes = stadium.GetTotalSeatAmountBySetting(true, true);
                        break;


                    //Alle nicht überdachten Sitzplätze

                    case FriendlyMatchSeatSettingContainer.ESeat.Seat:

                        SeatPerTypes = stadium.GetTotalSeatAmountBySetting(false, true);

                        break;


                    //Alle überdachten Stehplätze

                    case FriendlyMatchSeatSettingContainer.ESeat.StandRoofed:

                        SeatPerTypes = stadium.GetTotalSeatAmountBySetting(true, false);

                        break;


                    //Alle nicht überdachten Stehplätze

                    case FriendlyMatchSeatSettingContainer.ESeat.Stand:

                        SeatPerTypes = stadium.GetTotalSeatAmountBySetting(false, false);

                        break;

                }

                // Gesamteinnahme ist Anzahl der Sitze mal der festgehaltene Sitzpreis
                Win += SeatPerTypes * seatMulti.Value;

            }

            // Rückgabe

            return Win;

        }


        //Funktion zum speichern der Daten (private references)

        public void SaveData(Club home, Club away, int fee, bool isHome)

        {

            // Seat price fields are left unchanged and must be set separately.
            HomeTeam = home;

            AwayTeam = away;

            SavedFee = fee;

            IsHome = isHome;

        }

    }
}



//FriendlyMatchStatistics
//---- Umklammert die Sicherung & das Aufrufen von gespielten Freundschaftsspielen



public class FriendlyMatchStatistics

{

    public int PlayedDaysCount;//============ Anzahl der gespielten Freundschaftsspiele

    /// <summary>
    /// Keys are play-order numbers starting at 0. Values hold the home and away club IDs together
    /// with the match data.
    /// </summary>
    private Dictionary<int, KeyValuePair<KeyValuePair<int, int>, MatchData>> MatchDays;//============ Gespielte Partien nach Reihenfolge indiziert, mit Club-IDs und MatchData

    private CompetitionManager compMan; //============ Competition-Controller

    public FriendlyMatchStatistics(CompetitionManager cpMan) 
    {

        MatchDays = new Dictionary<int, KeyValuePair<KeyValuePair<int, int>, MatchData>>();

        PlayedDaysCount = 0;

        compMan = cpMan;

    }



    public void AddStatistics(KeyValuePair<Club, Club> pairing, MatchData matchStats)

    {

        KeyValuePair<int, int> DualIDs = new KeyValuePair<int, int>(pairing.Key.ID, pairing.Value.ID);

        // The counter advances only on a successful add, so keys stay contiguous from 0 to
        // PlayedDaysCount - 1.
        if (!MatchDays.ContainsKey(PlayedDaysCount))

        {

            MatchDays.Add(PlayedDaysCount, new KeyValuePair<KeyValuePair<int, int>, MatchData>(DualIDs, matchStats));

            PlayedDaysCount++;

        }

        else

        {

            Debug.LogError("Dictionary already contains Friendlymatch on Count " + PlayedDaysCount.ToString());

        }

    }



    public KeyValuePair<Club, Club> GetPairingFromMatchDay(int MatchDay)

    {

        // Throws if no match was recorded under this number.
        KeyValuePair<int, int> ClubIDs = MatchDays[MatchDay].Key;

        return new KeyValuePair<Club, Club>(compMan.GetClub(ClubIDs.Key), compMan.GetClub(ClubIDs.Value));

    }



    public MatchData GetMatchStatsOfMatchDay(int MatchDay)

    {

        return MatchDays[MatchDay].Value;

    }



    public List<int> GetListOfMatchDays()

    {

        return MatchDays.Keys.ToList();

    }



    public List<MatchData> GetTotalMatchStatsBetweenClubs(Club club1, Club club2)

    {

        List<MatchData> Total_Matches_FromTo = new List<MatchData>();


        // loop through all MatchData that has been played in FriendlyMatches
        foreach (KeyValuePair<int, KeyValuePair<KeyValuePair<int, int>, MatchData>> clubID in MatchDays)

        {

            // Matches in either direction count, so home and away order does not matter.
            if ((clubID.Value.Key.Key == club1.ID && clubID.Value.Key.Value == club2.ID) ||

                (clubID.Value.Key.Key == club2.ID && clubID.Value.Key.Value == club1.ID))

            {

                Total_Matches_FromTo.Add(clubID.Value.Value);

            }
        }

        return Total_Matches_FromTo;

    }

}
