/*
 * Wraps one UI Image so a cell can swap it, override its sprite or tint it.
 */
using UnityEngine;
using UnityEngine.UI;

public class CellComponentImage : MonoBehaviour {
    [SerializeField]
    private Image _image;

    public Image Image {
        get {
            return _image;
        }
    }

    /// <summary>
    /// Replaces the referenced component, so later sprite and color calls act on the new Image.
    /// </summary>
    public void SetImage(Image image) {
        _image = image;
    }

    public void SetImage(Sprite sprite) {
        // overrideSprite takes precedence over the Image's assigned sprite without replacing it.
        _image.overrideSprite = sprite;
    }

    public void SetImageColor(Color color) {
        _image.color = color;
    }
}
