/*
 * Fills the user comparison table on Awake, spawning one cell under tableContent for each user and
 * passing it the coach of that user's current club.
 */
using UnityEngine;

// ReSharper disable CharacterSetTooNarrowByGlobalCulture

public class UserComparisonGUI : MonoBehaviour
{
    [SerializeField] private GameObject userComparisonCell;
    [SerializeField] private Transform tableContent;

    private void Awake()
    {
        // Cells appear in the enumeration order of Users, and no ordering by score is applied
        // here.
        foreach (var user in GameManager.Instance.Data.Users)
        {
            GameObject cell = GUIUtilities.SpawnGUI(userComparisonCell, true, tableContent);
            UserComparisonCell comparisonCell = cell.GetComponent<UserComparisonCell>();
            Coach coach = user.Value.currentClub.Coach;

            comparisonCell.InitializeGUI(coach);
        }
    }
}
