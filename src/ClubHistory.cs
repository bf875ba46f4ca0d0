/*
 * An empty serializable type whose parameterless constructor does nothing.
 */
using System;

[Serializable]
public class ClubHistory
{
    public ClubHistory()
    {
    }
}
