/*
 * Holds a ticker row's title cell and button; Start and Update do nothing.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class TickerTableRow : MonoBehaviour
{
	public CellComponentText MessageTitle;
	public Button MessageButton;


    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
