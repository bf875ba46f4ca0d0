/*
 * Highlights a club row by swapping its background between SelectedColor and the color the
 * background had on the first call.
 */
using DorlaRen.UI;
using UnityEngine;
using UnityEngine.UI;

public class TransferClubRow : MonoBehaviour {
    public CellComponentImage ClubCrest;
    public CellComponentText RowText;
    public Button ClubRowBtn;
    public Button CrestBtn;
    public Image Background;

    public Color SelectedColor;

    private Color defaultColor = Color.cyan;
    public void MarkRowAsSelected(bool selected) {
        // Cyan acts as an "unset" marker, so the first call stores the background's current color
        // as the default to restore later.
        if (defaultColor == Color.cyan) {
            defaultColor = Background.color;
        }
        Background.color = selected ? SelectedColor : defaultColor;
    }
}
