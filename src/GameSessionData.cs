/*
 * Holds one session flag, IsEmWmActive, which is false unless the second constructor sets it.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class GameSessionData
{
    public bool IsEmWmActive;
    
    public GameSessionData()
    {
        IsEmWmActive = false;
    }

    public GameSessionData(bool isEmWmActive)
    {
        IsEmWmActive = isEmWmActive;
    }
}
