/*
 * On Awake, sets the assigned text's color to the one GetFontColor returns for the chosen
 * FontColorStyle.
 */
using TMPro;
using UnityEngine;

public class FontColorization : MonoBehaviour
{
    public GUIColors.FontColorStyle FontColorStyle;
    public TextMeshProUGUI TextMeshProObject;

    void Awake()
    {
        TextMeshProObject.color = GameDesignData.Colors.GuiBase.GetFontColor(FontColorStyle);
    }
    
    void Start()
    {

    }

    void Update()
    {
        
    }
}
