/*
 * Declares the table, scroll content, cell prefab, legend and co-trainer buttons and global
 * intensity slider for a kicker list view. It overrides the KickerListGUI hooks for clearing,
 * background assets, setup, row spawning and table updates with empty bodies, so calls to them
 * through this class do nothing.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TrainingTable : KickerListGUI
{
    #region Table

    public DataTable Table;
    #endregion

    #region ScrollContent
    /// <summary>
    /// Parent gameobject that houses the <see cref="KickerCell"/>
    /// </summary>
    public Transform ScrollContent;
    #endregion

    #region KickerCell
    public GameObject KickerCell;
    #endregion

    #region Legend Training
    public Button LegendTrainingBtn;
    #endregion

    #region Legend Freshness
    public Button LegendFreshnessBtn;
    #endregion

    #region Legend Endurance
    public Button LegendEnduranceBtn;
    #endregion

    #region CoTrainer
    public Button CoTrainerBtn;
    #endregion

    public CellComponentSlider GlobalIntensitySetter;

    Dictionary<Kicker, GameObject> Cells = new Dictionary<Kicker, GameObject>();

    protected override void ClearRows()
    {
    }

    protected override void ManageBackgroundAssets()
    {
    }

    protected override void Setup(Club club = null)
    {
    }

    protected override void SpawnRow(Kicker kicker, int index)
    {
    }

    protected override void UpdateTable()
    {
    }
}
