using System.Collections.Generic;

/// <summary>
/// interface for classes that read from a save string
/// </summary>
public interface ISaveStringReader
{
    //single values
    bool ReadBool();
    /// <summary>
    /// No method takes a key, so values come back in the order they were written. WriteInt followed
    /// by WriteString must be read with ReadInt followed by ReadString.
    /// </summary>
    int ReadInt();
    long ReadLong();
    float ReadFloat();
    double ReadDouble();
    decimal ReadDecimal();
    string ReadString();

    //lists of values
    List<bool> ReadBoolList();
    List<int> ReadIntList();
    List<long> ReadLongList();
    List<float> ReadFloatList();
    List<double> ReadDoubleList();
    List<decimal> ReadDecimalList();
    List<string> ReadStringList();
}

/// <summary>
/// interface for classes that write to a save string
/// </summary>
public interface ISaveStringWriter
{
    //get result
    string GetString();

    //single values
    void WriteBool(bool value);
    void WriteInt(int value);
    void WriteLong(long value);
    void WriteFloat(float value);
    void WriteDouble(double value);
    void WriteDecimal(decimal value);
    void WriteString(string value);

    //lists of values
    void WriteBoolList(IList<bool> list);
    void WriteIntList(IList<int> list);
    void WriteLongList(IList<long> list);
    void WriteFloatList(IList<float> list);
    void WriteDoubleList(IList<double> list);
    void WriteDecimalList(IList<decimal> list);
    void WriteStringList(IList<string> list);
}
