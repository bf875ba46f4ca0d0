/*
 * Builds an exception, without throwing it, saying that a ScriptableObject's data is not set in
 * GameDesignData; the caller decides whether to throw it.
 */
using System;
using UnityEngine;

public static class ScriptableObjectExtensions
{
    public static Exception NotSetException(this ScriptableObject obj)
    {
        return new Exception($"No Data set for {nameof(obj)}. Please check, if {nameof(obj)} is populated in GameDesignData under Settings Prefab.");
    }
}
