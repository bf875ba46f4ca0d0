/*
 * An asset holding one category of localized text as a string-to-string dictionary that Unity can
 * serialize.
 */
using UnityEngine;
using System.Collections.Generic;

public class LocalizedTextCategory : ScriptableObject
{
    [SerializeField]
    public DictionaryStringString dictionary = SerializableDictionary<string, string>.New<DictionaryStringString>();
    

    private Dictionary<string, string> stringIntegers
    {
        get { return dictionary.dictionary; }
    }
}
