/*
 * Drives the game's database work for its core data and for live edits. The constructor resolves
 * database paths and can copy a base database to the persistent location. The bulk coroutines
 * (create, export, upsert, import, alter, delete) each build one query object, register the data
 * kinds in a fixed listed order, and yield a single execute call. Live edits come in two forms: a
 * batch opened by StartDBCollectQueries, filled through the Add methods into the shared
 * _liveUpdateDB and flushed by ExecuteQueries, or single-shot coroutines that build a fresh query
 * object and run it at once. All live edits and reads target DBType.dbUse.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DBMain
{
    /// <summary>
    /// True from the StartDBCollectQueries call that opens a batch until the ExecuteQueries call
    /// that flushes it; the Add methods refuse queries while it is false.
    /// </summary>
    private bool isCollectingDBQueries = false;
    /// <summary>
    /// Set when StartDBCollectQueries is called while a batch is already open, so the next
    /// ExecuteQueries only clears this flag and leaves the batch for the outer call. Being a bool
    /// rather than a counter, it tracks a single level of nesting.
    /// </summary>
    private bool isImmediatelyExecutable = false;
    /// <summary>
    /// One row of the timing report built by relativeTimeSpentReadingDB: a query name, its run time
    /// and its share of the total as a percentage.
    /// </summary>
    private struct DBTimeLog
    {
        public double percentage;
        public string name;
        public double totalTime;

        /// <summary>
        /// Formats the row as "percentage | name | time", with the percentage rounded to two
        /// decimals by "N2", e.g. 33.3333 becomes "33.33".
        /// </summary>
        public override string ToString()
        {
            var percentileString = percentage.ToString("N2");
            return $"{percentileString} | {name} | {totalTime}";
        }
    }

    /// <summary>
    /// Shared collector for batched live updates; it lives across batches and its Queries list is
    /// cleared after each flush in ExecuteQueries.
    /// </summary>
    private DBQueriesLiveUpdateDB _liveUpdateDB = new DBQueriesLiveUpdateDB();

    /// <summary>
    /// Paths are set before the optional copy; with copyData false the persistent database is left
    /// untouched, and omitResetUseDB is only passed through to the copy.
    /// </summary>
    public DBMain(bool copyData = true, bool omitResetUseDB = false)
    {
        DBBase.SetDBPaths();
        if (copyData)
        {
            DBBase.CopyBasicDBAsUseDBToPersistentPath(omitResetUseDB);
        }
    }

    /// <summary>
    /// Registers the Create option once; the empty string argument is only given a value by
    /// AlterTable, where it carries the statement.
    /// </summary>
    public IEnumerator CreateTables(DBType dbselector)
    {
        DBQueriesSetupTables setupTableQueries = new DBQueriesSetupTables();

        Debug.Log("!!!Creating DB Tables");
        setupTableQueries.FillQuery(DBQueriesSetupTables.Option.Create, "");
        yield return setupTableQueries.ExecuteQuery(dbselector);
    }

    /// <summary>
    /// Same as CreateTables but with the save-only option, which per the log covers the save-game
    /// tables such as counts, standing orders, staff and candidates.
    /// </summary>
    public IEnumerator CreateTablesSaveGame(DBType dbselector)
    {
        DBQueriesSetupTables setupTableQueries = new DBQueriesSetupTables();

        Debug.Log("!!!Creating DB Tables: Counts, StandingOrders, Staff+Candidates, KickerTrainingProgress, Playstyles");
        
        setupTableQueries.FillQuery(DBQueriesSetupTables.Option.CreateForSaveOnly, "");
        yield return setupTableQueries.ExecuteQuery(dbselector);
    }

    /// <summary>
    /// Registers a narrower set of kinds than UpsertCoreDataInDB (no cups, quests, injuries,
    /// contracts, finance, sponsors, statistics or youth mentoring), and unlike the upsert it
    /// reports no success flag to the caller.
    /// </summary>
    public IEnumerator ExportCoreDataToDB(CoreData source, DBType dbselector)
    {
        DBQueriesExportToDB exportQueries = new DBQueriesExportToDB(source);

        // Logs the connection string and its length before any query is registered.
        Debug.Log("ConnString: " + DBBase.GetConnectionString() + " clen: " + DBBase.GetConnectionString().Length);
        exportQueries.FillQuery(Option.Country);
        exportQueries.FillQuery(Option.CountryRegions);
        exportQueries.FillQuery(Option.PrivateLifeAssets);
        exportQueries.FillQuery(Option.Leagues);
        exportQueries.FillQuery(Option.Clubs);
        exportQueries.FillQuery(Option.Squads);
        exportQueries.FillQuery(Option.Kickers);
        exportQueries.FillQuery(Option.Jerseys);
        exportQueries.FillQuery(Option.Users);
        exportQueries.FillQuery(Option.UserSettings);
        exportQueries.FillQuery(Option.PlayStyles);
        exportQueries.FillQuery(Option.Coaches);
        exportQueries.FillQuery(Option.UserCoach);
        exportQueries.FillQuery(Option.UserCoachContract);
        exportQueries.FillQuery(Option.Chairmen);
        exportQueries.FillQuery(Option.UserJerseys);
        exportQueries.FillQuery(Option.Upgradables);
        exportQueries.FillQuery(Option.Stadiums);
        exportQueries.FillQuery(Option.SaveGameSnippet);
        exportQueries.FillQuery(Option.Counts);
        exportQueries.FillQuery(Option.Seasons);
        exportQueries.FillQuery(Option.StandingOrder);
        exportQueries.FillQuery(Option.Staff);
        exportQueries.FillQuery(Option.StaffCandidates);
        exportQueries.FillQuery(Option.ScoutMissions);
        exportQueries.FillQuery(Option.KickerTrainingProgress);
        exportQueries.FillQuery(Option.ClubTrainingProgress);
        exportQueries.FillQuery(Option.SidePositionTracking);
        exportQueries.FillQuery(Option.TrainingSettings);
        exportQueries.FillQuery(Option.TrainingStatistics);
        exportQueries.FillQuery(Option.InboxData);
        exportQueries.FillQuery(Option.TicketDataHolder);
        exportQueries.FillQuery(Option.MerchandiseUserSettings);
        exportQueries.FillQuery(Option.MerchandiseProducts);
        exportQueries.FillQuery(Option.StadiumUpgrades);
        exportQueries.FillQuery(Option.Negotiations);
        exportQueries.FillQuery(Option.Talents);
        exportQueries.FillQuery(Option.LineUps);

        yield return exportQueries.ExecuteQuery(dbselector);

    }

    /// <summary>
    /// Registers every kind the export uses plus cups, quests, injuries, contracts, finance,
    /// sponsor and statistics data and youth mentoring, then runs them in one execute call.
    /// </summary>
    public IEnumerator UpsertCoreDataInDB(CoreData source, DBType dbselector, System.Action<bool> callbackOnSuccess)
    {
        DBQueriesUpsertDB exportQueries = new DBQueriesUpsertDB(source);
        Debug.Log("ConnString: " + DBBase.GetConnectionString() + " clen: " + DBBase.GetConnectionString().Length);
        exportQueries.FillQuery(Option.Country);
        exportQueries.FillQuery(Option.CountryRegions);
        exportQueries.FillQuery(Option.PrivateLifeAssets);
        exportQueries.FillQuery(Option.Leagues);
        exportQueries.FillQuery(Option.NatCups);
        exportQueries.FillQuery(Option.Clubs);
        exportQueries.FillQuery(Option.NatCupCondenders);
        exportQueries.FillQuery(Option.NatCupStatistics);
        exportQueries.FillQuery(Option.NatCupPairings);
        exportQueries.FillQuery(Option.Squads);
        exportQueries.FillQuery(Option.Kickers);
        exportQueries.FillQuery(Option.KickerInjuries);
        exportQueries.FillQuery(Option.KickerContracts);
        exportQueries.FillQuery(Option.InjuriesNotifications);
        exportQueries.FillQuery(Option.Jerseys);
        exportQueries.FillQuery(Option.Users);
        exportQueries.FillQuery(Option.UserSettings);
        exportQueries.FillQuery(Option.PlayStyles);
        exportQueries.FillQuery(Option.Quests);
        exportQueries.FillQuery(Option.Coaches);
        exportQueries.FillQuery(Option.UserCoach);
        exportQueries.FillQuery(Option.UserCoachContract);
        exportQueries.FillQuery(Option.Chairmen);
        exportQueries.FillQuery(Option.UserJerseys);
        exportQueries.FillQuery(Option.Upgradables);
        exportQueries.FillQuery(Option.Stadiums);
        exportQueries.FillQuery(Option.SaveGameSnippet);
        exportQueries.FillQuery(Option.Counts);
        exportQueries.FillQuery(Option.Seasons);
        exportQueries.FillQuery(Option.StandingOrder);
        exportQueries.FillQuery(Option.Staff);
        exportQueries.FillQuery(Option.StaffCandidates);
        exportQueries.FillQuery(Option.ScoutMissions);
        exportQueries.FillQuery(Option.KickerTrainingProgress);
        exportQueries.FillQuery(Option.ClubTrainingProgress);
        exportQueries.FillQuery(Option.SidePositionTracking);
        exportQueries.FillQuery(Option.TrainingSettings);
        exportQueries.FillQuery(Option.TrainingStatistics);
        exportQueries.FillQuery(Option.FinanceData);
        exportQueries.FillQuery(Option.ContestStatistics);
        exportQueries.FillQuery(Option.ContenderStatistics);
        exportQueries.FillQuery(Option.MatchDayStatistics);
        exportQueries.FillQuery(Option.SponsorTemplates);
        exportQueries.FillQuery(Option.SponsorContracts);
        exportQueries.FillQuery(Option.SponsorsOfferings);
        exportQueries.FillQuery(Option.InboxData);
        exportQueries.FillQuery(Option.TicketDataHolder);
        exportQueries.FillQuery(Option.MerchandiseUserSettings);
        exportQueries.FillQuery(Option.MerchandiseProducts);
        exportQueries.FillQuery(Option.StadiumUpgrades);
        exportQueries.FillQuery(Option.Negotiations);
        exportQueries.FillQuery(Option.Talents);
        exportQueries.FillQuery(Option.LineUps);
        exportQueries.FillQuery(Option.YouthMentoring);

        // The success flag from the execution is forwarded unchanged to the caller's callback,
        // which is therefore invoked from inside ExecuteQuery.
        yield return exportQueries.ExecuteQuery(dbselector, (success) =>
        {
            callbackOnSuccess(success);
        });
        
    }

    /// <summary>
    /// Loads the database into targetData through one import query object, then logs the query
    /// debug text, a per-query timing breakdown and the resulting counts.
    /// </summary>
    public IEnumerator ImportCoreDataFromDB(CoreData targetData, DBType dbselector, bool useLastEnteredQuery = true)
    {
        DBDataHelper dataHelper = new DBDataHelper();

        DBQueriesImportFromDB ImportQueries = new DBQueriesImportFromDB(targetData);

        ImportQueries.FillQuery(Option.CreditLimitRules);
        ImportQueries.FillQuery(Option.EternalTableData);
        ImportQueries.FillQuery(Option.KickerAttributes);
        ImportQueries.FillQuery(Option.PrivateLifeAssets);
        ImportQueries.FillQuery(Option.SeasonData);
        ImportQueries.FillQuery(Option.Country);
        ImportQueries.FillQuery(Option.CountryRegions);
        ImportQueries.FillQuery(Option.Leagues);
        ImportQueries.FillQuery(Option.Chairmen);
        ImportQueries.FillQuery(Option.Clubs);
        ImportQueries.FillQuery(Option.NatCups);
        ImportQueries.FillQuery(Option.NatCupCondenders);
        ImportQueries.FillQuery(Option.NatCupStatistics);
        ImportQueries.FillQuery(Option.NatCupPairings);
        ImportQueries.FillQuery(Option.Upgradables);
        ImportQueries.FillQuery(Option.Stadiums);
        ImportQueries.FillQuery(Option.Jerseys);
        ImportQueries.FillQuery(Option.Users);
        ImportQueries.FillQuery(Option.Currencies);
        ImportQueries.FillQuery(Option.UserSettings);
        ImportQueries.FillQuery(Option.PlayStyles);
        ImportQueries.FillQuery(Option.Quests);
        ImportQueries.FillQuery(Option.Coach);
        // User coach and coach contract rows are only imported when the scene switch came from the
        // start menu; on other paths this call leaves that data in targetData as it was.
        if(SettingsService.Instance.IsSwitchingSceneByStartMenu)
        {
            ImportQueries.FillQuery(Option.UserCoach);
            ImportQueries.FillQuery(Option.UserCoachContract);
        }
        ImportQueries.FillQuery(Option.UserJerseys);
        ImportQueries.FillQuery(Option.Squads);
        ImportQueries.FillQuery(Option.Kickers);
        ImportQueries.FillQuery(Option.KickerInjuries);
        ImportQueries.FillQuery(Option.KickerContracts);
        ImportQueries.FillQuery(Option.InjuriesNotifications);
        // useLastEnteredQuery gates only the kicker training progress import; every other kind is
        // registered regardless.
        if (useLastEnteredQuery)
        {
            ImportQueries.FillQuery(Option.KickerTrainingProgress);
        }
        ImportQueries.FillQuery(Option.ClubTrainingProgress);
        ImportQueries.FillQuery(Option.SaveGameSnippet);
        ImportQueries.FillQuery(Option.Counts);
        ImportQueries.FillQuery(Option.SidePositionTracking);
        ImportQueries.FillQuery(Option.TrainingSettings);
        ImportQueries.FillQuery(Option.TrainingStatistics);
        ImportQueries.FillQuery(Option.StandingOrder);
        ImportQueries.FillQuery(Option.FinanceData);
        ImportQueries.FillQuery(Option.ContestStatistics);
        ImportQueries.FillQuery(Option.Seasons);
        ImportQueries.FillQuery(Option.ContenderStatistics);
        ImportQueries.FillQuery(Option.MatchDayStatistics);
        ImportQueries.FillQuery(Option.SponsorTemplates);
        ImportQueries.FillQuery(Option.SponsorContracts);
        ImportQueries.FillQuery(Option.SponsorsOfferings);
        ImportQueries.FillQuery(Option.Staff);
        ImportQueries.FillQuery(Option.StaffCandidates);
        ImportQueries.FillQuery(Option.ScoutMissions);
        ImportQueries.FillQuery(Option.InboxData);
        ImportQueries.FillQuery(Option.TicketDataHolder);
        ImportQueries.FillQuery(Option.MerchandiseUserSettings);
        ImportQueries.FillQuery(Option.MerchandiseProducts);
        ImportQueries.FillQuery(Option.StadiumUpgrades);
        ImportQueries.FillQuery(Option.Negotiations);
        ImportQueries.FillQuery(Option.Talents);
        ImportQueries.FillQuery(Option.LineUps);
        ImportQueries.FillQuery(Option.YouthMentoring);

        // Logging only happens after the import has finished; the count line reads
        // targetData.Countries, Clubs and Kickers, so those collections must be non-null by then.
        yield return ImportQueries.ExecuteQuery(dbselector);
        Debug.Log($"DBMain ImportQueries: {ImportQueries.Debugstring}");
        relativeTimeSpentReadingDB(ImportQueries.QueryRuntimes);
        Debug.Log("DBMain: Threads Finished "
                  + " Countries: " + targetData.Countries.Count
                  + " Clubs: " + targetData.Clubs.Count
                  + " Kickers: " + targetData.Kickers.Count);

        Debug.Log("<color=white>DBMain: Data set.</color>");
    }

    /// <summary>
    /// Turns per-query run times into shares of their sum and logs them as a table, largest share
    /// first. Example: {Kickers: 3.0, Clubs: 1.0} sums to 4.0, giving rows 75.00 | Kickers | 3 and
    /// 25.00 | Clubs | 1. An empty dictionary logs just the two header lines; entries that sum to
    /// zero give NaN percentages, because 0/0 is NaN for doubles.
    /// </summary>
    private void relativeTimeSpentReadingDB(Dictionary<string, double> queryTimes)
    {
        var sum = queryTimes.Sum(x => x.Value);
        List<DBTimeLog> finalData = new List<DBTimeLog>();
        foreach(var v in queryTimes)
        {
            var percentage = (v.Value / sum) * 100;

            finalData.Add(new DBTimeLog()
            {
                percentage = percentage,
                name = v.Key,
                totalTime = v.Value
            });
        }

        // Sorting by the negated percentage yields descending order; OrderBy is stable, so equal
        // shares keep the dictionary's enumeration order.
        finalData = finalData.OrderBy(l =>
        {
            return -l.percentage;
        }).ToList();

        var sb = new System.Text.StringBuilder();
        sb.AppendLine("Database Times");
        sb.AppendLine("% | Name | Total Time");

        foreach (var d in finalData)
        {
            sb.AppendLine(d.ToString());
        }

        Debug.Log(sb);
    }
    
    /// <summary>
    /// Opens a batch, or marks a nested open if one is already active; the collector is recreated
    /// if it has been set to null.
    /// </summary>
    public void StartDBCollectQueries()
    {
        if (_liveUpdateDB == null)
        {
            _liveUpdateDB = new DBQueriesLiveUpdateDB();
        }

        if (isCollectingDBQueries)
        {
            isImmediatelyExecutable = true;
        }
        else
        {
            isCollectingDBQueries = true;
        }
    }

    /// <summary>
    /// Queries are only accepted while a batch is open; otherwise an error is logged and the rows
    /// are dropped, not queued for later.
    /// </summary>
    public void AddInsertRowsQuery(string tableName, IList<IDBSaveable> insertDataSet)
    {
        if (!IsPendingForQueries())
        {
            Debug.LogError("DBMain: Error: Can't add insert query to database connection! No db connection found!");
            return;
        }

        _liveUpdateDB.FillQueryInsertRows(tableName, insertDataSet);
    }

    /// <summary>
    /// Adds a field update to the open batch; like the other Add methods it logs and discards the
    /// request when no batch is open.
    /// </summary>
    public void AddUpdateFieldsQuery(string tableName, string fieldName, string id, Dictionary<object, object> fieldDataSet)
    {
        if (!IsPendingForQueries())
        {
            Debug.LogError("DBMain: Error: Can't add update query to database connection! No db connection found!");
            return;
        }

        _liveUpdateDB.FillQueryUpdateFields(tableName, fieldName, id, fieldDataSet);
    }

    /// <summary>
    /// Adds a row update keyed by id to the open batch, under the same open-batch rule.
    /// </summary>
    public void AddUpdateRowsQuery(string id, Dictionary<object, IDBSaveable> updateDataSet)
    {
        if (!IsPendingForQueries())
        {
            Debug.LogError("DBMain: Error: Can't add update rows query to database connection! No db connection found!");
            return;
        }

        _liveUpdateDB.FillQueryUpdateRows(id, updateDataSet);
    }

    /// <summary>
    /// Adds a row deletion to the open batch, under the same open-batch rule.
    /// </summary>
    public void AddDeleteRowsQuery(string tableName, string id, IList<object> idValues)
    {
        if (!IsPendingForQueries())
        {
            Debug.LogError("DBMain: Error: Can't add delete rows query to database connection! No db connection found!");
            return;
        }

        _liveUpdateDB.FillQueryDeleteRows(tableName, id, idValues);
    }

    /// <summary>
    /// Closes a batch. For a nested open, only isImmediatelyExecutable is cleared and nothing runs,
    /// so the outer batch stays open. Trace: Start, Start, Add, ExecuteQueries (clears the nested
    /// flag), ExecuteQueries (runs the queries and closes the batch).
    /// </summary>
    public IEnumerator ExecuteQueries()
    {
        if (!isImmediatelyExecutable)
        {
            // Calling this with no batch open logs an error.
            if (!IsPendingForQueries())
            {
                Debug.LogError("DBMain: Error: Can't close db connection! No db connection found!");
                yield return null;
            }

            if (HasPendingDBQueries())
            {
                // Queries are cleared only after execution, so any query added before that point
                // is part of this run; closing the batch afterwards makes later Add calls fail
                // until the next StartDBCollectQueries.
                yield return DBBase.ExecuteQuery(_liveUpdateDB.Queries, DBType.dbUse);
                _liveUpdateDB.Queries.Clear();
                isCollectingDBQueries = false;
            }
            else
            {
                // With nothing queued, one frame is yielded and the batch is closed without
                // touching the database.
                yield return null;
                isCollectingDBQueries = false;
            }
        }
        else
        {
            isImmediatelyExecutable = false;
        }
    }

    public bool IsPendingForQueries()
    {
        return isCollectingDBQueries;
    }

    /// <summary>
    /// True as soon as at least one query is queued in the shared collector.
    /// </summary>
    public bool HasPendingDBQueries()
    {
        if (_liveUpdateDB.Queries.Count <= 0)
            return false;

        return true;
    }

    /// <summary>
    /// Runs one field update at once on a fresh query object, independent of any open batch and its
    /// flags.
    /// </summary>
    public IEnumerator UpdateTableFields(string tableName, string fieldName, string id, Dictionary<object, object> fieldDataSet)
    {
        DBDataHelper dataHelper = new DBDataHelper();

        DBQueriesLiveUpdateDB LiveUpdateDB = new DBQueriesLiveUpdateDB();
        LiveUpdateDB.FillQueryUpdateFields(tableName, fieldName, id, fieldDataSet);

        yield return DBBase.ExecuteQuery(LiveUpdateDB.Queries, DBType.dbUse);

    }

    /// <summary>
    /// Runs one row update at once on a fresh query object, outside the batch mechanism.
    /// </summary>
    public IEnumerator UpdateTableRows(string id, Dictionary<object, IDBSaveable> data)
    {
        DBDataHelper dataHelper = new DBDataHelper();

        DBQueriesLiveUpdateDB LiveUpdateDB = new DBQueriesLiveUpdateDB();
        LiveUpdateDB.FillQueryUpdateRows(id, data);

        yield return DBBase.ExecuteQuery(LiveUpdateDB.Queries, DBType.dbUse);
    }

    /// <summary>
    /// Runs one insert at once on a fresh query object, outside the batch mechanism.
    /// </summary>
    public IEnumerator InsertRows(string tableName, IList<IDBSaveable> insertDataSet)
    {
        DBDataHelper dataHelper = new DBDataHelper();

        DBQueriesLiveUpdateDB LiveUpdateDB = new DBQueriesLiveUpdateDB();
        LiveUpdateDB.FillQueryInsertRows(tableName, insertDataSet);

        yield return DBBase.ExecuteQuery(LiveUpdateDB.Queries, DBType.dbUse);
    }

    /// <summary>
    /// Runs one deletion at once on a fresh query object, outside the batch mechanism.
    /// </summary>
    public IEnumerator DeleteRows(string tableName, string id, IList<object> idValues)
    {
        DBDataHelper dataHelper = new DBDataHelper();

        DBQueriesLiveUpdateDB LiveUpdateDB = new DBQueriesLiveUpdateDB();
        LiveUpdateDB.FillQueryDeleteRows(tableName, id, idValues);

        yield return DBBase.ExecuteQuery(LiveUpdateDB.Queries, DBType.dbUse);
    }

    /// <summary>
    /// The caller's resultDataSet is handed to the access query object; the coroutine itself
    /// returns no data.
    /// </summary>
    public IEnumerator GetTableFields(DBDataResultSet resultDataSet, string tableName, string fieldName)
    {
        DBDataHelper dataHelper = new DBDataHelper();

        DBQueriesLiveAccessDB LiveAccessDB = new DBQueriesLiveAccessDB(resultDataSet);
        LiveAccessDB.FillQueryGetFields(tableName, fieldName);

        yield return DBBase.ExecuteQuery(LiveAccessDB.Queries, DBType.dbUse);

    }

    /// <summary>
    /// Reads the rows of tableName whose id column matches idValues into the caller's
    /// resultDataSet.
    /// </summary>
    public IEnumerator GetTableRows(DBDataResultSet resultDataSet, string tableName, string id, IList<object> idValues)
    {
        DBDataHelper dataHelper = new DBDataHelper();

        DBQueriesLiveAccessDB LiveAccessDB = new DBQueriesLiveAccessDB(resultDataSet);
        LiveAccessDB.FillQueryGetRows(tableName, id, idValues);

        yield return DBBase.ExecuteQuery(LiveAccessDB.Queries, DBType.dbUse);
    }

    /// <summary>
    /// Uses the same FillQueryGetRows call as GetTableRows, but with null id and null values in
    /// place of a filter.
    /// </summary>
    public IEnumerator GetAllTableRows(DBDataResultSet resultDataSet, string tableName)
    {
        DBDataHelper dataHelper = new DBDataHelper();

        DBQueriesLiveAccessDB LiveAccessDB = new DBQueriesLiveAccessDB(resultDataSet);
        LiveAccessDB.FillQueryGetRows(tableName, null, null);

        yield return DBBase.ExecuteQuery(LiveAccessDB.Queries, DBType.dbUse);
    }

    /// <summary>
    /// Each non-empty string in queryList becomes one Alter registration; empty entries are logged
    /// and skipped. A null list logs and yields without executing, while a list of only empty
    /// strings still reaches the execute call with nothing registered.
    /// </summary>
    public IEnumerator AlterTable(DBType dbselector, List<string> queryList)
    {
        DBQueriesSetupTables setupTableQueries = new DBQueriesSetupTables();

        Debug.Log("DBMain: !!!Alter Table");
        if (queryList != null)
        {
            foreach (string s in queryList)
            {
                if (s != "")
                {
                    setupTableQueries.FillQuery(DBQueriesSetupTables.Option.Alter, s);
                }
                else
                {
                    Debug.Log("DBMain: Altertable triggered with an empty queryList entry.");
                }
            }

            yield return setupTableQueries.ExecuteQuery(dbselector);
        }
        else
        {
            Debug.Log("DBMain: Altertable triggered with an empty queryList entry.");
            yield return null;
        }
    }

    /// <summary>
    /// Counterpart of CreateTables, registering the Delete option once before executing.
    /// </summary>
    public IEnumerator DeleteTables(DBType dbselector)
    {
        DBQueriesSetupTables setupTableQueries = new DBQueriesSetupTables();

        Debug.Log("DBMain: !!!Deleting DB Tables");
        setupTableQueries.FillQuery(DBQueriesSetupTables.Option.Delete, "");
        yield return setupTableQueries.ExecuteQuery(dbselector);
    }

    /// <summary>
    /// Counterpart of CreateTablesSaveGame, removing the save-only tables named in the log.
    /// </summary>
    public IEnumerator DeleteTablesSaveGame(DBType dbselector)
    {
        DBQueriesSetupTables setupTableQueries = new DBQueriesSetupTables();

        Debug.Log("DBMain: !!!Deleting DB Tables: Counts, StandingOrders, Staff+Candidates, KickerTrainingProgress, Playstyles");
        
        setupTableQueries.FillQuery(DBQueriesSetupTables.Option.DeleteForSaveOnly, "");
        yield return setupTableQueries.ExecuteQuery(dbselector);
    }
}
