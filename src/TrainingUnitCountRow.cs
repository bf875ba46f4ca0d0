using TMPro;
using UnityEngine;

/// <summary>
/// This class holds information and references to set up a data row of a training unit table.
/// </summary>
public class TrainingUnitCountRow : MonoBehaviour
{
    /// <summary>
    /// Header rows leave both count texts empty.
    /// </summary>
    public TextMeshProUGUI Name;
    public TextMeshProUGUI TotalCount;
    public TextMeshProUGUI WeekCount;
}
