using System.Collections.Generic;
using UnityEngine;
using System;    //for [Serializable] directive

/// <summary>
/// Lets Unity's JsonUtility serialize a list, since it cannot take a bare list at top level.
/// </summary>
[Serializable]
public class ListWrapper<T>
{
    public List<T> list;

    public ListWrapper()
    {
        list = new List<T>();
    }

    public ListWrapper(List<T> newList)
    {
        // Keeps the passed list by reference, so it may be null.
        list = newList;
    }
}

// The fact that we are making this a separate class for the sake of serializing a list of strings is a hint that maybe the list does not really contain strings in our design, but rather list-objects that itself contain a type of object and the appropriate string. (As it is for the list of funding-betrags).

[Serializable]
public class ListWrapperString
{
    public List<string> list;

    public ListWrapperString()
    {
        list = new List<string>();
    }

    public ListWrapperString(List<string> newList)
    {
        list = newList;
    }
}
