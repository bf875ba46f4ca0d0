/*
 * An asset that groups LocalizedTextCategory assets under string keys, stored in a dictionary that
 * Unity can serialize.
 */
using UnityEngine;
using System.Collections.Generic;

public class LocalizedTextDict : ScriptableObject
{
    [SerializeField]
    public DictionaryStringLocaDict dictionary = SerializableDictionary<string, LocalizedTextCategory>.New<DictionaryStringLocaDict>();


    private Dictionary<string, LocalizedTextCategory> stringIntegers
    {
        get { return dictionary.dictionary; }
    }
}
