/*
 * Drives two collapsible panels, a scout table and a region table, each with a toggle button whose
 * arrow icon rotates as the panel slides. Each toggle flips a visibility flag and starts the
 * panel's MoveTo blend-in or blend-out animation. It also runs a RotateButton coroutine for as
 * long as that animation lasts. A running arrow coroutine is stopped before a new one starts, so
 * the latest toggle decides where the arrow ends up. Both flags start true, so the first toggle on
 * each panel hides it.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using DorlaRen.UI.Animations;
using DorlaRen.Utility;
using UnityEngine;
using UnityEngine.UI;

public class ActiveScoutTableRow : MonoBehaviour
{
    public CellComponentText ScoutType;
    public CellComponentFillBar MissionDuration;
}

public class ActiveScoutTableView : MonoBehaviour
{
    //Data
    public DataTable Table;
    public GameObject MissionScoutPrefab;
    public GameObject FreeScoutPrefab;
    public GameObject SettingsMenu;
    public TextMeshProUGUI TxtRegion;
    public TextMeshProUGUI TxtDuration;
    public Slider SldDuration;
    public Button BtnSendScout;
    public Button BtnToggleScoutTable;
    public RectTransform ScoutButtonArrow;
    public GameObject ScoutTable;
    public MoveTo ScoutTableAnimator;
    public Transform ScoutTableContent;
    public GameObject ScoutRow;
    //Data
    public Button BtnToggleRegionTable;
    public RectTransform RegionButtonArrow;
    public GameObject RegionTable;
    public DataTable RegionDataTable;
    public MoveTo RegionTableAnimator;
    public Transform RegionTableContent;
    public GameObject RegionRow;
    public GameObject DraggableScoutIconPrefab;
    public GameObject ScoutIcon;
    public GameObject FakeRegionLegend;
    public GameObject FakeScoutLegend;
    //Logic
    private Coroutine RegionBtnAnimation, ScoutBtnAnimation;
    private bool ScoutTableVisible = true;
    private bool RegionTableVisible = true;
    public void ToggleScoutTable()
    {
        var MoveToAnimation = ScoutTableAnimator;
        if (ScoutBtnAnimation != null)
        {
            StopCoroutine(ScoutBtnAnimation);
            ScoutBtnAnimation = null;
        }
        if (ScoutTableVisible)
        {
            MoveToAnimation.StartBlendOutAnimation();
            // Hiding turns the scout arrow to 180 degrees and showing turns it back to 0; the
            // region arrow below uses the opposite angles.
            ScoutBtnAnimation = StartCoroutine(RotateButton(ScoutButtonArrow, 180, MoveToAnimation.GetDuration()));
        }
        else
        {
            MoveToAnimation.StartBlendInAnimation();
            ScoutBtnAnimation = StartCoroutine(RotateButton(ScoutButtonArrow, 0, MoveToAnimation.GetDuration()));
        }
        ScoutTableVisible = !ScoutTableVisible;
    }
    /// <summary>
    /// Removes itself from AnimationStart after running, so each subscription shows the legend
    /// once.
    /// </summary>
    private void ShowFakeScoutLegend()
    {
        FakeScoutLegend.SetActive(true);
        ScoutTableAnimator.AnimationStart -= ShowFakeScoutLegend;
    }
    private void HideFakeScoutLegend()
    {
        FakeScoutLegend.SetActive(false);
        ScoutTableAnimator.AnimationEnd -= HideFakeScoutLegend;
    }
    public void ToggleRegionTable()
    {
        var MoveToAnimation = RegionTableAnimator;
        if (RegionBtnAnimation != null)
        {
            StopCoroutine(RegionBtnAnimation);
            RegionBtnAnimation = null;
        }
        if (RegionTableVisible)
        {
            MoveToAnimation.StartBlendOutAnimation();
            RegionBtnAnimation = StartCoroutine(RotateButton(RegionButtonArrow, 0, MoveToAnimation.GetDuration()));
        }
        else
        {
            MoveToAnimation.StartBlendInAnimation();
            RegionBtnAnimation = StartCoroutine(RotateButton(RegionButtonArrow, 180, MoveToAnimation.GetDuration()));
        }
        RegionTableVisible = !RegionTableVisible;
    }
    private void ShowFakeRegionLegend()
    {
        FakeRegionLegend.SetActive(true);
        RegionTableAnimator.AnimationStart -= ShowFakeRegionLegend;
    }
    private void HideFakeRegionLegend()
    {
        FakeRegionLegend.SetActive(false);
        RegionTableAnimator.AnimationEnd -= HideFakeRegionLegend;
    }
    /// <summary>
    /// Opens the scout table only when it is hidden; calling it while the table is shown does
    /// nothing, where ToggleScoutTable would close it.
    /// </summary>
    public void CheckAndShowScoutTableVisibility()
    {
        if (!ScoutTableVisible)
        {
            ToggleScoutTable();
        }
    }
    /// <summary>
    /// speed is a duration in seconds, not a rate.
    /// </summary>
    private IEnumerator RotateButton(RectTransform button, float angle, float speed)
    {
        float passedTime = 0;
        while (passedTime < speed)
        {
            // Inside the loop passedTime is below speed, so speed / passedTime is over 1 (infinite
            // on the first pass) and Vector3.Lerp clamps it, setting the z angle straight to the
            // target on each frame.
            button.rotation = Quaternion.Euler(Vector3.Lerp(button.rotation.eulerAngles, new Vector3(0, 0, angle), speed / passedTime));
            yield return new WaitForEndOfFrame();
            passedTime += Time.deltaTime;
        }
    }
}
