/*
 * Abstract ScriptableObject holding a named list of Content assets. Its lookups fetch an entry by
 * index, by reference or by asset name and cast it to the requested type through
 * Convert.ChangeType.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FenteRex.SOPackages
{
    [System.Serializable]
    public abstract class Container : ScriptableObject
    {
        public string Nomenclature = default;
        public List<Content> Contents = new List<Content>();

        /// <summary>
        /// An index outside the list throws rather than returning a default.
        /// </summary>
        public T GetData<T>(int index)
        {
            return (T)System.Convert.ChangeType(Contents[index], typeof(T));
        }

        public T GetData<T>(Content obj)
        {
            return (T)System.Convert.ChangeType(obj, typeof(T));
        }

        public T GetData<T>(string ContentName)
        {
            // Scans in list order, so when names repeat the first match wins.
            for (int i = 0; i < Contents.Count; i++)
            {
                if (Contents[i].name == ContentName)
                {
                    return (T)System.Convert.ChangeType(Contents[i], typeof(T));
                }
            }

            // With no matching name, returns default of T, which is null for reference types.
            return default(T);
        }
    }
}
