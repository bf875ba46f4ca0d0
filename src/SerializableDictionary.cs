/*
 * Lets Unity serialize a Dictionary by copying its pairs into parallel key and value arrays before
 * serialization and rebuilding the dictionary from them afterwards. Concrete non-generic
 * subclasses such as DictionaryStringString give Unity a closed type it can serialize. The New
 * factories create an instance with its dictionary already set, optionally with a custom key
 * comparer.
 */
using System.Collections.Generic;
using UnityEngine;

	public abstract class SerializableDictionary<K, V> : ISerializationCallbackReceiver
	{
		[SerializeField] private K[] keys;
		[SerializeField] private V[] values;

		public Dictionary<K, V> dictionary;

		public static T New<T>(IEqualityComparer<K> eqComp) where T : SerializableDictionary<K, V>, new()
		{
			T result = new T();
			result.dictionary = new Dictionary<K, V>(eqComp);
			return result;
		}

		public static T New<T>() where T : SerializableDictionary<K, V>, new()
		{
			T result = new T();
			result.dictionary = new Dictionary<K, V>();
			return result;
		}

		public void OnAfterDeserialize()
		{
			int count = keys.Length;
			// Keeps the existing dictionary's comparer when there is one; otherwise the default
			// comparer is used.
			dictionary = new Dictionary<K, V>(count, dictionary != null ? dictionary.Comparer : null);

			for (int i = 0; i < count; i++)
			{
				// Indexer assignment means a repeated key keeps its last value instead of
				// throwing.
				dictionary[keys[i]] = values[i];
			}

			// The arrays are only needed during serialization, so they are dropped once the
			// dictionary is rebuilt.
			keys = null;
			values = null;
		}

		public void OnBeforeSerialize()
		{
			// Requires dictionary to be set, for example through New, before Unity serializes the
			// object.
			int count = dictionary.Count;
			keys = new K[count];
			values = new V[count];

			int i = 0;
			foreach (var keyValuePair in dictionary)
			{
				keys[i] = keyValuePair.Key;
				values[i] = keyValuePair.Value;
				i++;
			}
		}
	}

	[System.Serializable]
	public class DictionaryStringString : SerializableDictionary<string, string> {}

	[System.Serializable]
	public class DictionaryStringLocaDict : SerializableDictionary<string, LocalizedTextCategory> { }
