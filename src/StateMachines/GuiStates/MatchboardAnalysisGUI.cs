/*
 * An empty component with no fields, methods or behaviour.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using StateMachines.MatchViewStates;

namespace StateMachines.GuiStates
{
    public class MatchboardAnalysisGUI : MonoBehaviour
    {

    }
}
