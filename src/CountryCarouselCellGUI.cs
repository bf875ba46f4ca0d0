/*
 * Fills one country carousel cell when it starts. The enclosing CMScrollViewCell's ID indexes the
 * parallel lists on GUIRef, which CountrySelectGUI assigns to the prefab before cells are made, so
 * every list needs an entry at that index.
 */
using Assets.Utilities;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CountryCarouselCellGUI : MonoBehaviour
{
    #region Publics

    public Image Image;
    public TextMeshProUGUI Title;
    public TextMeshProUGUI Description;
    public TextMeshProUGUI LeftSide;
    public TextMeshProUGUI Middle;
    public TextMeshProUGUI RightSide;

    [SerializeField] TextMeshProUGUI additionInformation;
    [SerializeField]  GameObject additionalObj;

    public CountrySelectGUI GUIRef;
    public UnityEngine.GameObject WatermarkObject; // Deactivate for the classic Country mode
  
    #endregion

    #region Getter & Setter

    /// <summary>
    /// Exposes the private serialized text field to code outside this cell.
    /// </summary>
    public TextMeshProUGUI GetAdditionInformationText() => additionInformation;
    #endregion

    #region MonoBehaviour

    private void Start()
    {
        //Initially a texture is/has to be set
        var CellID = GetComponentInParent<CMScrollViewCell>().CurrentCellID;

        Image.sprite = GUIRef.CountryPictures[CellID];
        Title.text = GUIRef.CountryNames[CellID];
        // Description stays empty. The stats go into three columns instead: labels on the left, "
        // : " in the middle and values on the right, one row per line so they line up.
        Description.text = "";
        RightSide.text = GUIRef.CountryDescriptionRightSide[CellID];
        Middle.text = GUIRef.CountryDescriptionMiddle[CellID];
        LeftSide.text = GUIRef.CountryDescriptionLeftSide[CellID];
        additionInformation.text = GUIRef.CountryAdditionInformation[CellID];

        // The extra-information panel is only ever switched on here, never off.
        if(GUIRef.CountryAdditionInformation.Count > 0)
        {
            additionalObj.gameObject.SetActive(true);
        }

       WatermarkObject.SetActive(false);
    }


    #endregion
}
