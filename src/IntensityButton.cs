/*
 * Shows one intensity level as a set of pallino objects. Setting CurrentIntensity stores the value
 * and switches on only the object at that value's integer index.
 */
using Enums.Training;
using UnityEngine;
using UnityEngine.UI;

public class IntensityButton : MonoBehaviour
{
    /// <summary>
    /// Category that IndividualTrainingView passes to the training manager together with the new
    /// level.
    /// </summary>
    public TrainingEnums.TrainingIntensityPresets IntensityCategory;
    private TrainingEnums.TrainingIntensities _intensity;
    public Button ButtonObject;
    public TrainingEnums.TrainingIntensities CurrentIntensity
    {
        get
        {
            return _intensity;
        }
        set
        {
            _intensity = value;
            UpdatePalinoDisplay();
        }
    }
    public GameObject[] IntensityPallinoObjects;


    private void UpdatePalinoDisplay()
    {
        for (int i=0; i < IntensityPallinoObjects.Length; i++)
        {
            IntensityPallinoObjects[i].SetActive(false);
        }

        // Needs one object per intensity value. An index past the array end throws.
        IntensityPallinoObjects[(int)_intensity].SetActive(true);
    }
}
