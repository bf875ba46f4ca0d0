/*
 * Sets up the past achievements table. The row count stays 0, so the "no past records" placeholder
 * is hidden and then shown again on every call.
 */
using UnityEngine;
using UnityEngine.UI;

public class PreviousAchievementsGUI : MonoBehaviour
{
    [SerializeField] private GameObject previousClubRow;
    [SerializeField] private Color[] lightDarkAlternatingColor; // 0: LIGHT | 1: DARK

    [SerializeField] private GameObject NoPastRecords;

    public void InitializeTable()
    {
        int numberOfRows = 0;

        NoPastRecords.SetActive(false);

        if (numberOfRows == 0)
            NoPastRecords.SetActive(true);
    }
}
