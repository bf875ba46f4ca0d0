/*
 * Holds inspector-set pattern colors, text colors, textures and sprites for the active, hover and
 * idle states of a standard button; it has no logic of its own, as Start and Update are empty.
 */
using UnityEngine;
public class ButtonResources : MonoBehaviour
{
    [Header("StandardButton Pattern Colors")]
    public Color ActivePatternColor;
    public Color HoverPatternColor;
    public Color IdlePatternColor;
    [Header("StandardButton Text Colors")]
    public Color ActiveTextColor;
    public Color HoverTextColor;
    public Color IdleTextColor;
    [Header("StandardButton Textures")]
    public Texture2D ActiveTexture;
    public Texture2D HoverTexture;
    public Texture2D IdleTexture;
    [Header("StandardButton Sprites")]
    public Sprite ActiveSprite;
    public Sprite HoverSprite;
    public Sprite IdleSprite;
    // Start is called before the first frame update
    void Start() {  }

    // Update is called once per frame
    void Update() {   }
}
