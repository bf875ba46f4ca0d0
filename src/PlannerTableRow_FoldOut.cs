/*
 * Planner table row that adds a fold-out object and its toggle.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PlannerTableRow_FoldOut : PlannerTableRow
{
    public GameObject foldOutObject;
    public Toggle toggle;
}
