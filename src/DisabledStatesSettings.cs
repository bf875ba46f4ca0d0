/*
 * Keeps a list of StateIDs set in the Inspector; IsDisabled reports whether an ID is in it. The
 * first instance to run Awake becomes the static Instance, and later instances leave it unchanged.
 */
using System.Collections.Generic;
using UnityEngine;

public class DisabledStatesSettings : MonoBehaviour
{
    [SerializeField] private List<StateIDs> _disabledStates = new List<StateIDs>();
    public static DisabledStatesSettings Instance;

    public bool IsDisabled(StateIDs id)
    {
        return _disabledStates.Contains(id);
    }

    private void Awake()
    {
        if(Instance == null)
        {
            Instance = this;
        }
    }
}
