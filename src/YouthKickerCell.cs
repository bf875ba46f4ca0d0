/*
 * Holds Inspector-assigned references for one youth player cell: button, flag, talent container,
 * five labels and a training bar. Its Start and Update are empty, so other code fills these.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class YouthKickerCell : MonoBehaviour
{
    public Button BtnYouthKicker;
    public Image CountryFlagImg;
    public Transform TalentContainer;

    public TextMeshProUGUI TxtPosition;
    public TextMeshProUGUI TxtStrength;
    public TextMeshProUGUI TxtKickerName;
    public TextMeshProUGUI TxtAge;
    public TextMeshProUGUI TxtTrainingValue;

    public Image ProgressBarTraining;

    private void Start()
    {
    }

    private void Update()
    {
    }
}
