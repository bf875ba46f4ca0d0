/*
 * Dictionary helpers: a reverse lookup that scans values, and a copy built by passing each key and
 * value through caller-supplied functions.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class DictionaryExtension
{
    /// <summary>
    /// Returns the first match in enumeration order and leaves key untouched when none is found;
    /// Equals is called on each stored value.
    /// </summary>
    public static bool GetKeyFromValue<TKey, TValue>(this Dictionary<TKey, TValue> dictionary, TValue value, ref TKey key)
    {
        foreach (KeyValuePair<TKey, TValue> kvp in dictionary)
        {
            if (kvp.Value.Equals(value))
            {
                key = kvp.Key;
                return true;
            }
        }
        return false;
    }

    public static Dictionary<TKey, TValue> Copy<TKey, TValue>(this Dictionary<TKey, TValue> dictionary,  Func<TKey, TKey> keyCopier,
        Func<TValue, TValue> valueCopier)
    {
        // Two keys that copy to equal results make ToDictionary throw.
        return dictionary.ToDictionary(
                x => keyCopier.Invoke(x.Key),
                x => valueCopier.Invoke(x.Value));
    }
}
