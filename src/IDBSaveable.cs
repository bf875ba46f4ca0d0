using System.Collections.Generic;

/// <summary>
/// Enables any object to have data that can be worked with by the DB system
/// </summary>
public interface IDBSaveable
{
    /// <summary>
    /// LoadClassData receives data by key, so its keys have to match those GetSaveableData
    /// produces.
    /// </summary>
    Dictionary<string, object> GetSaveableData();
    void LoadClassData(Dictionary<string, object> loadedData);
}
