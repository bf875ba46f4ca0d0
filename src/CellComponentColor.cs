/*
 * Tints the cell's background Image with a given color.
 */
using UnityEngine;
using UnityEngine.UI;

public class CellComponentColor : MonoBehaviour {
    public Image Background;

    public void SetColor(Color color) {
        Background.color = color;
    }
}
