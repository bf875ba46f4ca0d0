/*
 * View for one cup-final row. SetData copies a HistoryRowData into its cells, and DyeImage tints
 * the background.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class HistoryRowCup : MonoBehaviour, DataUI<HistoryRowData>
{
    public CellComponentText Season;

    /// <summary>
    /// Lets Unity load values serialized under the field name "Fianl" into Final.
    /// </summary>
    [UnityEngine.Serialization.FormerlySerializedAs("Fianl")]
    public CellComponentText Final;
    public CellComponentText Result;
    public CellComponentImage FinalImage1;
    public CellComponentImage FinalImage2;
    [SerializeField]
    private Image _backgroundImage = null;
    
    public void DyeImage(Color color)
    {
        _backgroundImage.color = color;
    }

    public void SetData(HistoryRowData data)
    {
        Final.SetTextColor(data.finalTextColor);
        Season.SetText(data.seasonText);

        // A null logo leaves that image cell's current sprite unchanged.
        if(data.logoClub1 != null)
        {
            FinalImage1.SetImage(data.logoClub1);
        }

        if (data.logoClub2 != null)
        {
            FinalImage2.SetImage(data.logoClub2);
        }
        
        Final.SetText(data.finalText);
        Result.SetText(data.resultText);
    }


}

public class HistoryRowData
{
    public Sprite logoClub1;
    public Sprite logoClub2;
    /// <summary>
    /// Unset fields give black final text and empty strings.
    /// </summary>
    public Color finalTextColor = Color.black;
    public string seasonText = "";
    public string finalText = "";
    public string resultText = "";
}
