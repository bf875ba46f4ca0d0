/*
 * Base for checklist parts: subclasses give a name and Init, and raise CheckListCompletedEvent
 * through OnCheckListCompletedEvent, which does nothing when there are no subscribers.
 */
using System;
using UnityEngine;

public abstract class ACheckList : MonoBehaviour
{
    public EventHandler<CheckListArgs> CheckListCompletedEvent;
    public abstract string GetName();
    public abstract void Init();
    
    protected virtual void OnCheckListCompletedEvent(CheckListArgs args)
    {
        if (CheckListCompletedEvent != null)
        {
            CheckListCompletedEvent(this,args);
        }
    }
}
