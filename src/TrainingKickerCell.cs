using TrainingIntensities = Enums.Training.TrainingEnums.TrainingIntensities;
using UnityEngine;
using UnityEngine.UI;

public class TrainingKickerCell : MonoBehaviour
{
    //Column 1
    public CellComponentFlag Flag;
    //Column 2
    public CellComponentText KPos;
    //Column 3
    public CellComponentText KStr;
    //Column 4
    public CellComponentTalent KTalent;
    //Column 5
    public CellComponentText KName;
    //Column 6
    public CellComponentText KStatus;
    //Column 7
    public CellComponentFillBarButton KTraining;
    //Column 8
    public CellComponentFillBarButton KFreshness;
    //Column 9
    public CellComponentFillBarButton KStamina;
    //Column 10
    public CellComponentSlider Intensity;

    /// <summary>
    /// Resets the bar buttons and lights up the one matching the given intensity,
    /// blue for a manual override by the player and green otherwise.
    /// </summary>
    public void SetButtonAsActive(TrainingIntensities target, bool userOverride = false)
    {
        //Reset each button first
        Color editorColor = new Color(.65f, .65f, .65f);
        // All three are reset first so exactly one button stays lit; any other intensity leaves
        // all grey.
        KTraining.BarButton.image.color = editorColor;
        KFreshness.BarButton.image.color = editorColor;
        KStamina.BarButton.image.color = editorColor;

        //Now light up in the correct color
        Debug.Log("Setting Button as active");
        switch (target)
        {
            case TrainingIntensities.Easy:
                if(userOverride)
                {
                    KTraining.BarButton.image.color = Color.blue;
                }
                else
                {
                    KTraining.BarButton.image.color = Color.green;
                }
                break;
            case TrainingIntensities.Normal:
                if (userOverride)
                {
                    KFreshness.BarButton.image.color = Color.blue;
                }
                else
                {
                    KFreshness.BarButton.image.color = Color.green;
                }
                break;
            case TrainingIntensities.Hard:
                if (userOverride)
                {
                    KStamina.BarButton.image.color = Color.blue;
                }
                else
                {
                    KStamina.BarButton.image.color = Color.green;
                }
                break;
        }
    }
}
