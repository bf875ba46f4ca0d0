using System.Collections.Generic;
using System.Linq;

public class Counts : IDBSaveable
{
    #region Properties

    /// <summary>
    /// Haeufigkeitszaehler -> wird bei jedem Season-Wechsel erhoeht.
    /// </summary>
    public int Seasons { get; private set; }

    /// <summary>
    /// Haeufigkeitszaehler -> wird pro Spielessen erhoeht.
    /// </summary>
    public int Turns;

    /// <summary>
    /// Countersystem fuer interne Zwecke des Spiels. Wird pro Saison zurueck
    /// gesetzt.
    /// </summary>
    public int SeasonalTurns;

    /// <summary>
    /// Propertie fuer den Zaehler der BankStatements.
    /// </summary>
    private int _bankStatementCounter;
    public int BankStatementCounter
    {
        get { return _bankStatementCounter; }
        private set { _bankStatementCounter = value; }
    }

    /// <summary>
    /// ID für den aktiven Spieler im Singleplayer.
    /// </summary>
    public int ActivePlayerID;

    #endregion

    public Counts()
    { 
    }

    public Counts(int seasons, int turns, int seasonalturns, int bankStatementCounter)
    {
        // ActivePlayerID is always set to 0 by this constructor. Use Init to set a different
        // active player.
        Init(seasons, turns, seasonalturns, bankStatementCounter, 0);
    }

    /// <summary>
    /// Seasoncounter, Turncounter, SeasonalTurncounter, BankStatementCounter und aktiven Spieler initialisieren
    /// </summary>
    public void Init(int seasons, int turns, int seasonalturns, int bankStatementCounter, int activePlayerID)
    {
        Seasons = seasons;
        Turns = turns;
        SeasonalTurns = seasonalturns;
        // Writes the backing field directly because the property setter is private and this keeps
        // Init and the load path on the same field.
        _bankStatementCounter = bankStatementCounter;
        ActivePlayerID = activePlayerID;
    }

    /// <summary>
    /// Sucht und liefert eine neue, freie BankStatementID
    /// </summary>
    public int GetNextAvailableBankStatementID()
    {
        // Post-increment hands out the current counter value and then advances it, so a counter
        // loaded as 5 returns 5 and stores 6. IDs are unique only while the counter is saved and
        // reloaded together with the bookings.
        return _bankStatementCounter++;
    }

    /// <summary>
    /// Liefert alle zu speichernden Zaehler
    /// </summary>
    public System.Collections.Generic.Dictionary<string, object> GetSaveableData()
    {
        System.Collections.Generic.Dictionary<string, object> dataToSave = new System.Collections.Generic.Dictionary<string, object>();
        dataToSave.Add("Seasons", Seasons);
        dataToSave.Add("Turns", Turns);
        dataToSave.Add("SeasonalTurns", SeasonalTurns);
        dataToSave.Add("ActivePlayerID", ActivePlayerID);
        dataToSave.Add("BankStatementCounter", BankStatementCounter);
        return dataToSave;
    }

    public void LoadClassData(Dictionary<string, object> loadedData)
    {
        // The expected key set is taken from GetSaveableData, so any key added there must also
        // appear in loaded data, or the whole load is refused.
        List<string> currentKeys = GetSaveableData().Keys.ToList();
        List<string> loadedKeys = loadedData.Keys.ToList();

        if (DBDataHelper.ContainsAllSaveableData(currentKeys, loadedKeys))
        {
            // The direct int casts need boxed ints in the dictionary. A long or decimal from the
            // database throws InvalidCastException here.
            Seasons = (int)loadedData["Seasons"];
            Turns = (int)loadedData["Turns"];
            SeasonalTurns = (int)loadedData["SeasonalTurns"];
            ActivePlayerID = (int)loadedData["ActivePlayerID"];
            BankStatementCounter = (int)loadedData["BankStatementCounter"];
        }
        else
        {
            // On a key mismatch nothing is assigned and the counters keep their prior values. Only
            // an error is logged, and no exception is thrown.
            UnityEngine.Debug.LogError("Fatal Error: Loading class data for class: Counts failed! Loaded data does not match class structure!");
        }
    }

    /// <summary>
    /// End of Season - erhoehung der Season um 1
    /// </summary>
    public void OnSeasonEnd()
    {
        // Only Seasons advances here. SeasonalTurns is left untouched.
        this.Seasons = Seasons + 1;
    }
}
