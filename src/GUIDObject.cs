using System;
using UnityEngine;

/// <summary>
/// An object that receives a new unique id when it is created
/// </summary>
public class GUIDObject
{
    public Guid GUID;

    /// <summary>
    /// Every instance gets a freshly generated GUID, and the new value is logged.
    /// </summary>
    public GUIDObject()
    {
        GUID = Guid.NewGuid();
        Debug.Log("New GUID given " + GUID.ToString());
    }
}

public class GuidTest
{
    public static readonly Guid GUID;
}
