/*
 * Holds public references to the images, texts, squad-number input and button of one daily
 * transfer row. It has no logic, so whatever fills a row writes these fields directly.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DailyTransferCell : MonoBehaviour
{
    public Image Border;
    public TMP_InputField squadNumText;
    public Image squadNumTopLight;
    public Image suqdNumBG;

    public Image KickerFace;
    public TextMeshProUGUI KickerName;
    public TextMeshProUGUI KickerPositionMarked;
    public TextMeshProUGUI KickerStrength;
    public CellComponentTalent KickerTalent;

    public TextMeshProUGUI KickerAge;
    public TextMeshProUGUI TransferSum;

    public TextMeshProUGUI OldClub;
    public TextMeshProUGUI NewClub;
    public TextMeshProUGUI TransferType;

    public Button CellBtn;
}
