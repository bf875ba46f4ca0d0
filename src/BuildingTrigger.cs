/*
 * Places building models on a plot object and reacts to pointer events. ShowBuilding replaces the
 * placed model with a fresh copy from Buildings and sets its BuildProgressVisualiser mode.
 * Hovering an empty plot spawns a temporary copy, which leaving the plot or clicking removes.
 * ActiveBuildingQuality holds the placed model and tempBuildingDisplay the hover copy. StartFading
 * and StartPreview act on the placed model, so ShowBuilding has to run before them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;


public class BuildingTrigger : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    public int PlotIndex;
    /// <summary>
    /// A value of -1 stops OnPointerEnter from spawning the hover preview.
    /// </summary>
    public int QualityIndex;

    /// <summary>
    /// ShowBuilding picks its prefab from this list by index, while the hover preview always uses
    /// element 1, so hovering needs at least two entries.
    /// </summary>
    public List<GameObject> Buildings = new List<GameObject>();
    public Vector3 CamSocketPosition;
    public Vector3 CamSocketRotation;

    public GameObject ActiveBuildingQuality;
    public GameObject tempBuildingDisplay;

    // Start is called before the first frame update
    void Start()
    {
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Clicking drops the hover preview, if one exists, without touching the placed building.
        if (tempBuildingDisplay != null)
        {
            Destroy(tempBuildingDisplay);
            tempBuildingDisplay = null;
        }
    }

    /// <summary>
    /// Index picks the prefab from Buildings and must be in range. Both down and off start fading;
    /// only preview starts preview.
    /// </summary>
    public void ShowBuilding(int Index,BuildProgressVisualiser.FadingState fadingState = BuildProgressVisualiser.FadingState.off)
    {
        ClearBuilding();

        // The copy is spawned 0.15 units above the plot: a plot at y 2 gets the model at y 2.15.
        // The hover preview uses the same offset.
        ActiveBuildingQuality = Instantiate(Buildings[Index]);
        ActiveBuildingQuality.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + 0.15f, this.transform.position.z);

        BuildProgressVisualiser visualiser = ActiveBuildingQuality.GetComponent<BuildProgressVisualiser>();

        if (visualiser != null)
        {
            // Any state other than down, off or preview stops fading.
            switch (fadingState)
            {
                case BuildProgressVisualiser.FadingState.down:
                case BuildProgressVisualiser.FadingState.off:
                    visualiser.StartFading();
                    break;
                case BuildProgressVisualiser.FadingState.preview:
                    visualiser.StartPreview();
                    break;

                default:
                    visualiser.StopFading();
                    break;

            }           
        }

    }

    public void StartFading()
    {
        BuildProgressVisualiser visualiser = ActiveBuildingQuality.GetComponent<BuildProgressVisualiser>();
        if (visualiser != null)
        {
            visualiser.StartFading();
        }
    }

    public void StartPreview()
    {
        BuildProgressVisualiser visualiser = ActiveBuildingQuality.GetComponent<BuildProgressVisualiser>();
        if (visualiser != null)
        {
            visualiser.StartPreview();
        }
    }

    private void ClearBuilding()
    {
        Destroy(ActiveBuildingQuality);
        ActiveBuildingQuality = null;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        // The hover copy is removed only while no building is placed on the plot.
        if (ActiveBuildingQuality == null)
        {
            Destroy(tempBuildingDisplay);
            tempBuildingDisplay = null;
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (ActiveBuildingQuality == null && QualityIndex != -1)
        {
            tempBuildingDisplay = Instantiate(Buildings[1]);
            tempBuildingDisplay.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + 0.15f, this.transform.position.z);
        }
    }
}
