/*
 * Pairs a league table's data table with the prefab used to create its lines.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;

public class LeagueTableLib : MonoBehaviour {

    #region Public Members

    public DataTable LeagueTableDataTable;
    public GameObject LeagueTableLinePrefab;

    #endregion
}
