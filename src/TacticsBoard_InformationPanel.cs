/*
 * Base for controller-switched panels: OnStart runs on selection, OnEnd when another panel
 * replaces it.
 */
using UnityEngine;
using UnityEngine.Serialization;

public abstract class TacticsBoard_InformationPanel : MonoBehaviour {
    public abstract void OnStart();

    public abstract void OnEnd();
}
