/*
 * Parses the comma-separated text built by SaveStringWriter and hands its fields out one at a
 * time. The constructor splits the whole string into fields once, and each Read call consumes
 * fields from a shared cursor. Values must therefore be read in exactly the type order they were
 * written, since the text records no types. Nullable strings and lists carry a leading True/False
 * flag, and lists also carry a count.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

public class SaveStringReader : ISaveStringReader, IDisposable
{
    private bool disposedValue;
    /// <summary>
    /// Index of the next field to read. Every Read method advances it, and reading past the last
    /// field throws IndexOutOfRangeException.
    /// </summary>
    private int head;
    private string[] values;

    public SaveStringReader(string rawData)
    {
        values = SplitRawString(rawData);
    }

    /// <summary>
    /// Splits on every comma not escaped by a backslash and turns "\," and "\\\\" back into "," and
    /// "\\". Empty fields become null, e.g. "a,,b" gives ["a", null, "b"].
    /// </summary>
    private string[] SplitRawString(string rawData)
    {
        // A comma is escaped when an odd number of backslashes stands right before it.
        bool IsEscaped(int idx)
        {
            var slashes = 0;
            while (idx - slashes > 0 && rawData[idx - slashes - 1] == '\\') slashes++;
            return slashes % 2 == 1;
        }

        bool ShouldSplit(int idx)
        {
            if (idx == 0)
            {
                if (rawData[idx] == ',') return true;

                return false;
            }

            // The end of the text counts as a split, which closes the last field.
            if (idx >= rawData.Length) return true;

            if (rawData[idx] == ',' && !IsEscaped(idx)) return true;

            return false;
        }

        // Counting unescaped commas first fixes the array size at commas + 1, and the loop below
        // stops after filling that many fields.
        var count = 0;
        for (var i = 1; i < rawData.Length; i++)
            if (!IsEscaped(i) && rawData[i] == ',')
                count++;
        var results = new string[count + 1];
        var idx = 0;
        var position = 0;
        var length = 0;
        while (idx <= count)
            if (ShouldSplit(position + length))
            {
                results[idx++] = length > 0 ? rawData.Substring(position, length).Replace("\\,", ",").Replace("\\\\", "\\") : null;
                position = position + length + 1;
                length = 0;
            }
            else
            {
                length++;
            }

        return results;
    }

    public bool ReadBool()
    {
        return bool.Parse(values[head++]);
    }

    public int ReadInt()
    {
        // An empty field is stored as null, and int.Parse then throws ArgumentNullException.
        return int.Parse(values[head++]);
    }

    public long ReadLong()
    {
        return long.Parse(values[head++]);
    }

    /// <summary>
    /// Numbers are read in the invariant culture, as SaveStringWriter writes them; a decimal comma, which saves
    /// written under a culture-formatted writer hold, reads as the point.
    /// </summary>
    public float ReadFloat()
    {
        return float.Parse(values[head++].Replace(',', '.'), CultureInfo.InvariantCulture);
    }

    public double ReadDouble()
    {
        return double.Parse(values[head++].Replace(',', '.'), CultureInfo.InvariantCulture);
    }

    public decimal ReadDecimal()
    {
        return decimal.Parse(values[head++].Replace(',', '.'), CultureInfo.InvariantCulture);
    }

    public string ReadString()
    {
        // An empty non-null string written by the writer comes back as null here, because its
        // field is empty.
        return ReadNullable(() => { return values[head++]; });
    }

    public List<bool> ReadBoolList()
    {
        return ReadList(ReadBool);
    }

    public List<int> ReadIntList()
    {
        return ReadList(ReadInt);
    }

    public List<long> ReadLongList()
    {
        return ReadList(ReadLong);
    }

    public List<float> ReadFloatList()
    {
        return ReadList(ReadFloat);
    }

    public List<double> ReadDoubleList()
    {
        return ReadList(ReadDouble);
    }

    public List<decimal> ReadDecimalList()
    {
        return ReadList(ReadDecimal);
    }

    public List<string> ReadStringList()
    {
        return ReadList(ReadString);
    }

    private T ReadNullable<T>(Func<T> read) where T : class
    {
        // A False flag returns null and consumes only the flag field, matching the writer, which
        // writes nothing else for null.
        if (ReadBool()) return read.Invoke();
        return null;
    }

    private List<T> ReadList<T>(Func<T> read)
    {
        // For example, the text True,2,3,4 read with ReadInt gives the list [3, 4], and False
        // alone gives null.
        return ReadNullable(() =>
        {
            var count = ReadInt();
            var list = new List<T>(count);
            for (var i = 0; i < count; i++) list.Add(read.Invoke());
            return list;
        });
    }

    #region IDisposable Support

    protected virtual void Dispose(bool disposing)
    {
        if (!disposedValue)
        {
            // After disposal, values is null, so any further Read throws NullReferenceException.
            if (disposing) values = null;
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
