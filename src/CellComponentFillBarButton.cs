/*
 * A fill bar cell that also exposes a clickable Button.
 */
using UnityEngine.UI;

public class CellComponentFillBarButton : CellComponentFillBar {
    public Button BarButton;
}
