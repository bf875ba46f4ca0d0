using System.Collections.Generic;
using System.Data;

/// <summary>
/// Rows are loaded into a CoreData and saved through a prepared command.
/// </summary>
public interface ISaveGame
{
    bool Load(DataRow dataRow, CoreData tempCoreData);
    /// <summary>
    /// Default body, so implementers that don't read whole tables report failure.
    /// </summary>
    bool Load(System.Data.DataTable dataTable, CoreData tempCoreData) { return false; }
    /// <summary>
    /// Default body, so implementers that don't read from a data reader report failure.
    /// </summary>
    bool Load(IDataReader reader, CoreData tempCoreData) { return false; }
    void Save(IDbCommand dbcmd, List<string> parameters);
}
