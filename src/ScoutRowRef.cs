/*
 * Holds a scout row's name text and button for the code that fills them.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoutRowRef : MonoBehaviour
{
    public CellComponentText ScoutName;
    public Button RowButton;
}
