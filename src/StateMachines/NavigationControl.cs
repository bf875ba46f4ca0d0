/*
 * Declares an empty abstract base type in the StateMachines namespace.
 */
using StateMachines;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace StateMachines
{
    public abstract class NavigationControl
    {
    }

}
