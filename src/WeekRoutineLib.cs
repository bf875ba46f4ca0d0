/*
 * Holds inspector references to the animated and static week views.
 */
using UnityEngine;
using UnityEngine.UI;

public class WeekRoutineLib : MonoBehaviour {

    public GameObject WeekView;
    public GameObject WeekViewStatic;

}
