using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TicketPriceRow : MonoBehaviour
{
    //CellComponentSlider component is for the price management row

    public CellComponentSlider SliderComponent;
    public TextMeshProUGUI Type;
    public TextMeshProUGUI Capacity;
    public TextMeshProUGUI PossibleIncome;
    /// <summary>
    /// This is assigned in the Inspector.
    /// </summary>
    [SerializeField]
    Image background;

    void Start()
    {
    }
}
