using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Wraps a query result table with the IDBSaveable type its rows are turned back into. ResultTable
/// must be set before either getter is called, or they throw.
/// </summary>
public class DBDataResultSet {

    public System.Data.DataTable ResultTable { get; set; }
    public Type ResultType { get; private set; }

    private DBDataResultSet() {
    }

    public DBDataResultSet(Type type) {
        ResultTable = null;
        ResultType = type;
    }

    /// <summary>
    /// Returns one value per row for one member: a field, or a property, which wins when both names
    /// exist. Returns null when the type is not IDBSaveable or has no such member. Rows without the
    /// column or with an unconvertible value are logged and skipped, so the list can be shorter
    /// than the row count and is no longer row-aligned.
    /// </summary>
    public IList GetFieldValueList(string fieldName) {
        if (!ResultType.GetInterfaces().Contains(typeof(IDBSaveable))) {
            Debug.LogError("Error: Can't get field value list for: " + fieldName + "in class '" + ResultType + "'! Class is not saveable to database!");
            return null;
        }

        List<object> values = new List<object>(ResultTable.Rows.Count);

        foreach (DataRow item in ResultTable.Rows) {
            Type fieldType = null;

            // Get field type
            if (ResultType.GetField(fieldName) != null) {
                fieldType = ResultType.GetField(fieldName).FieldType;
            }
            if (ResultType.GetProperty(fieldName) != null) {
                fieldType = ResultType.GetProperty(fieldName).PropertyType;
            }

            // Check fields
            if (fieldType == null) {
                Debug.LogError("Error: Can't get property/field '" + fieldName + "' for class: " + ResultType + "!");
                return null;
            }

            // Check if the column exists
            if (item.Table.Columns.Contains(fieldName)) {
                // Check convertible
                if (DBDataHelper.IsTypeConvertible(item[fieldName], fieldType)) {
                    // Enums need explicit casts
                    if (fieldType.IsEnum) {
                        values.Add(Enum.ToObject(fieldType, item[fieldName]));
                    }
                    else {
                        // Cast value, Sqlite can't cast on its own
                        values.Add(Convert.ChangeType(item[fieldName], fieldType));
                    }
                }
                else {
                    Debug.LogError("Error: Can't convert property/field '" + fieldName + "' to type : " + fieldType + "! Cast ist not valid!");
                }
            }
            else {
                Debug.LogError("Error: Can't convert property/field '" + fieldName + "' for class: " + ResultType + "! Data row entry is null!");
            }
        }

        return values;
    }

    /// <summary>
    /// Builds one ResultType instance per row, which requires a public parameterless constructor.
    /// Each instance's GetSaveableData keys name the columns to read, and the runtime types of its
    /// default values set the conversion. A default of null throws at GetType.
    /// </summary>
    public List<object> GetResultObjectList() {
        // Check if class is saveable
        if (!ResultType.GetInterfaces().Contains(typeof(IDBSaveable))) {
            Debug.LogError("Error: Can't value list for class '" + ResultType + "'! Class is not a valid database class!");
            return null;
        }

        List<object> resultObjectList = new List<object>(ResultTable.Rows.Count);

        // Create dummy to access generic functions
        Dictionary<string, object> dummyContainer = null;
        Dictionary<string, object> saveableData = null;
        foreach (DataRow dataRow in ResultTable.Rows) {
            IDBSaveable DBSaveableClass = (IDBSaveable)Activator.CreateInstance(ResultType);

            // Get saved data of database class
            saveableData = DBSaveableClass.GetSaveableData();
            // Sized by the row count, not the key count; this is only a capacity hint.
            dummyContainer = new Dictionary<string, object>(ResultTable.Rows.Count);


            // Check type of class members that are going to be loaded
            foreach (string fieldName in saveableData.Keys.ToList()) {
                // IsNull throws ArgumentException when the table has no column with this key.
                if (!dataRow.IsNull(fieldName)) {
                    // If conversion is possible add this class loader info to another container
                    if (DBDataHelper.IsTypeConvertible(dataRow[fieldName], saveableData[fieldName].GetType())) {
                        Type conversionType = saveableData[fieldName].GetType();

                        // Enums need explicit casts
                        if (conversionType.IsEnum) {
                            dummyContainer.Add(fieldName, Enum.ToObject(conversionType, dataRow[fieldName]));
                        }
                        else {
                            dummyContainer.Add(fieldName, Convert.ChangeType(dataRow[fieldName], conversionType));
                        }
                    }
                    else {
                        Debug.LogError("Error: Property/field '" + fieldName + "' can't be converted to type: " + saveableData[fieldName].GetType() + "!");
                        // Add a null entry, so the name of the variable still shows up
                        dummyContainer.Add(fieldName, null);
                    }
                }
                else {
                    Debug.LogWarning("Warning: Property/field '" + fieldName + "' in Data row entry is null!");
                    // Add a null entry, so the name of the variable still shows up
                    dummyContainer.Add(fieldName, null);
                }
            }

            // Load all data into the class
            DBSaveableClass.LoadClassData(dummyContainer);

            // Add to result list
            resultObjectList.Add(DBSaveableClass);
        }

        return resultObjectList;
    }

}
