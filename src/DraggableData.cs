/*
 * Declares DraggableData, a class with only an empty parameterless constructor.
 */
using UnityEngine;
using UnityEngine.EventSystems;

//-----------------------------------------------------------------------------
public class DraggableData {
    public DraggableData() {
    }
}
