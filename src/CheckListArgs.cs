/*
 * Event data that says whether a checklist has reached its finished state.
 */
using System;
using UnityEngine;

public class CheckListArgs : EventArgs
{
    public bool IsFinished;
    
    public CheckListArgs(bool finished)
    {
        IsFinished = finished;
    }
}
