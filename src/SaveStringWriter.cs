/*
 * Builds the save text that SaveStringReader parses: every Write call appends one field and a
 * comma, and GetString removes the final comma. Nullable strings and lists start with a True or
 * False flag, and lists then give their count, so the reader must ask for fields in the same
 * order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

public class SaveStringWriter : ISaveStringWriter, IDisposable
{
    private bool disposedValue; // Dient zur Erkennung redundanter Aufrufe.
    private StringBuilder sBuilder;

    public SaveStringWriter()
    {
        sBuilder = new StringBuilder();
    }

    public string GetString()
    {
        var text = sBuilder.ToString();
        // For example, WriteInt(1) followed by WriteBool(true) builds 1,True, and GetString
        // returns 1,True.
        return text.EndsWith(",") ? text.Substring(0, text.Length - 1) : text;
    }

    public void WriteBool(bool value)
    {
        // Bool, int and long text holds no comma or backslash, so it is appended without escaping.
        sBuilder.Append($"{value},");
    }

    /// <summary>
    /// Floating-point and decimal text is written in the invariant culture, so a save reads back
    /// under any language; it is escaped like any other text.
    /// </summary>
    public void WriteDouble(double value)
    {
        sBuilder.Append(Escape(value.ToString(CultureInfo.InvariantCulture)) + ",");
    }

    public void WriteDecimal(decimal value)
    {
        sBuilder.Append(Escape(value.ToString(CultureInfo.InvariantCulture)) + ",");
    }

    public void WriteFloat(float value)
    {
        sBuilder.Append(Escape(value.ToString(CultureInfo.InvariantCulture)) + ",");
    }

    public void WriteInt(int value)
    {
        sBuilder.Append($"{value},");
    }

    public void WriteLong(long value)
    {
        sBuilder.Append($"{value},");
    }

    public void WriteString(string value)
    {
        if (BeginNullable(value)) sBuilder.Append(Escape(value) + ",");
    }

    public void WriteBoolList(IList<bool> list)
    {
        WriteList(list, WriteBool);
    }

    public void WriteIntList(IList<int> list)
    {
        WriteList(list, WriteInt);
    }

    public void WriteLongList(IList<long> list)
    {
        WriteList(list, WriteLong);
    }

    public void WriteFloatList(IList<float> list)
    {
        WriteList(list, WriteFloat);
    }

    public void WriteDoubleList(IList<double> list)
    {
        WriteList(list, WriteDouble);
    }

    public void WriteDecimalList(IList<decimal> list)
    {
        WriteList(list, WriteDecimal);
    }

    public void WriteStringList(IList<string> list)
    {
        WriteList(list, WriteString);
    }

    /// <summary>
    /// The flag is written as True or False, which the reader's bool.Parse accepts; null writes
    /// only the flag.
    /// </summary>
    private bool BeginNullable<T>(T value) where T : class
    {
        if (value != null)
        {
            sBuilder.Append($"{true},");
            return true;
        }

        sBuilder.Append($"{false},");
        return false;
    }

    private void WriteList<T>(IList<T> list, Action<T> write)
    {
        if (BeginNullable(list))
        {
            // The count comes before the items so the reader knows how many to read.
            WriteInt(list.Count);
            for (var i = 0; i < list.Count; i++) write(list[i]);
        }
    }

    /// <summary>
    /// Backslashes and commas are escaped with a backslash; the reader splits only on commas not
    /// escaped by one.
    /// </summary>
    private string Escape(string Value)
    {
        // Backslashes are doubled before commas are escaped, so the backslash added for a comma is
        // not doubled again. For example, a,b\ becomes a\,b\\.
        return Value.Replace("\\", "\\\\").Replace(",", "\\,");
    }

    #region IDisposable Support

    protected virtual void Dispose(bool disposing)
    {
        if (!disposedValue)
        {
            // After disposal, the builder is null, so any further Write or GetString throws
            // NullReferenceException.
            if (disposing) sBuilder = null;
            disposedValue = true;
        }
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    #endregion
}
