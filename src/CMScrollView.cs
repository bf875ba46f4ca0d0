/*
 * Drives a carousel built on FancyScrollView in which each cell wraps one prefab. InitObjects or
 * UpdateData hands the data to the base view and to the ScrollPositionController, and the
 * controller's position updates flow back through UpdatePosition. Arrow buttons and side panels
 * only change targetIndex and arm a short timer, and Update performs the scroll once that timer
 * lapses. The mouse wheel scrolls at once instead. SelectedCell is set by the cells themselves and
 * must exist before Start sizes the side panels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// Data for one carousel cell: its position in the list and the prefab the cell instantiates.
/// </summary>
public class CMCellDto
{
    public GameObject Prefab;
    public int ID;

    public CMCellDto(int id, GameObject prefab)
    {
        ID = id;
        Prefab = prefab;
    }
}
public class CMScrollView : FancyScrollView<CMCellDto>
{
    [SerializeField]
    ScrollPositionController scrollPositionController;


    [SerializeField]
    Button LeftButton;
    [SerializeField]
    Button RightButton;

    [SerializeField]
    Button LeftPanel;
    [SerializeField]
    Button RightPanel;

    [SerializeField]
    private bool nonInteractable;

    /// <summary>
    /// Delay in seconds between the last arrow click and the scroll it triggers.
    /// </summary>
    float clicktreshhold = 0.1f;
    /// <summary>
    /// False while a click-driven scroll is still waiting for Update.
    /// </summary>
    bool wasNavigated = true;

    /// <summary>
    /// Index the carousel is heading to; with loop enabled it can move outside 0 to count-1.
    /// </summary>
    int targetIndex;

    [SerializeField]
    float timer;

    private bool _lrButtonsActive = false;

    public CMScrollViewCell SelectedCell { get; set; }

    /// <summary>
    /// Setting this shows or hides both arrow buttons, so both must be assigned.
    /// </summary>
    public bool LRButtonsActive
    {
        get { return _lrButtonsActive; }
        set
        {
            _lrButtonsActive = value;
            SetButtonsActive(_lrButtonsActive);
        }
    }

    void Awake()
    {
        base.Awake();
        scrollPositionController.OnUpdatePosition.AddListener(UpdatePosition);
    }
    void Start()
    {

        // Side panels are shrunk to 70% of the selected cell's content size, which needs
        // SelectedCell to be set already.
        if (RightPanel != null || LeftPanel != null)
        {
            if (RightPanel != null) resizeNavPanels(RightPanel.gameObject);
            if (LeftPanel != null) resizeNavPanels(LeftPanel.gameObject);
        }


        if (RightButton != null)
        {
            // Each panel repeats its arrow's step, and it is wired only when that arrow button
            // exists.
            RightButton.onClick.AddListener(delegate { SetTargetIndex(1); });
            if (RightPanel != null) RightPanel.onClick.AddListener(delegate { SetTargetIndex(1); });
        }

        if (LeftButton != null)
        {
            LeftButton.onClick.AddListener(delegate { SetTargetIndex(-1); });
            if (LeftPanel != null) LeftPanel.onClick.AddListener(delegate { SetTargetIndex(-1); });
        }
    }

    public List<CMCellDto> GetCellData()
    {
        return this.cellData;
    }

    public void ScrollTo(int index)
    {
        targetIndex = index;
        // Scrolls at the speed from StartMenuControl rather than the fixed 0.15 used by Update.
        scrollPositionController.ScrollTo(targetIndex, StartMenuControl.Instance.CarouselScrollSpeed);
    }

    public void InitObjects(List<GameObject> objects)
    {
        // Each object's list position becomes its cell ID, so IDs run from 0 to count-1.
        var items = Enumerable.Range(0, objects.Count)
            .Select(i => new CMCellDto(i, objects[i]))
            .ToList();
        UpdateData(items);
    }

    public void UpdateData(List<CMCellDto> data)
    {

        cellData = data;
        // The controller needs the new count before the cells refresh.
        scrollPositionController.SetDataCount(cellData.Count);
        UpdateContents();
    }


    public void SetTargetIndex(int input)
    {
        // Clicks only move targetIndex, and Update scrolls once the 0.1 s timer runs out. So two
        // quick right clicks from index 3 end in a single scroll to 5.
        wasNavigated = false;
        timer = clicktreshhold;
        // Without loop, steps past either end are dropped: with 5 cells at index 4, a +1 is
        // ignored.
        if (!loop && (targetIndex + input) < cellData.Count && (targetIndex + input) >= 0)
        {
            targetIndex += input;
        }
        else if (loop)
        {
            targetIndex += input;
        }
    }
    public int GetTargetIndex()
    {
        return targetIndex;
    }

    private void SetButtonsActive(bool state)
    {
        LeftButton.gameObject.SetActive(state);
        RightButton.gameObject.SetActive(state);
    }
    private void AddPointerExitEvent(EventTrigger trigger, Button button)
    {
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerExit;

        trigger.triggers.Add(entry);
    }

    private void AddPointerEnterEvent(EventTrigger trigger, Button button)
    {
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerEnter;

        trigger.triggers.Add(entry);
    }
    void resizeNavPanels(GameObject Panel)
    {
        Panel.GetComponent<RectTransform>().sizeDelta = SelectedCell.transform.GetChild(0).GetChild(0).GetComponent<RectTransform>().sizeDelta * 0.7f;
    }
    void Update()
    {
        // Applied every frame so a change to loop takes effect at once.
        scrollPositionController.movementType = loop ? ScrollPositionController.MovementType.Unrestricted : ScrollPositionController.MovementType.Elastic;
        if (!nonInteractable)
        {
            // The timer only counts down while the view is interactive, so pending clicks wait as
            // well.
            timer -= Time.deltaTime;
            if (!wasNavigated && timer < 0)
            {
                scrollPositionController.ScrollTo(targetIndex, 0.15f);
                wasNavigated = true;
            }

            // Wheel steps skip the click delay and scroll one cell immediately, bounded the same
            // way as SetTargetIndex.
            if (Input.GetAxis("Mouse ScrollWheel") > 0)
            {
                if (!loop && (targetIndex + 1) < cellData.Count)
                {
                    targetIndex++;

                    scrollPositionController.ScrollTo(targetIndex, 0.15f);
                }
                else if (loop)
                {
                    targetIndex++;
                    scrollPositionController.ScrollTo(targetIndex, 0.15f);
                }
            }
            if (Input.GetAxis("Mouse ScrollWheel") < 0)
            {
                if (!loop && (targetIndex - 1) >= 0)
                {
                    targetIndex--;
                    scrollPositionController.ScrollTo(targetIndex, 0.15f);
                }
                else if (loop)
                {
                    targetIndex--;
                    scrollPositionController.ScrollTo(targetIndex, 0.15f);
                }
            }

        }
    }

}
