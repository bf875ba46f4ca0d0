/*
 * Shows a country's flag sprite, looked up by country or ID.
 */
using UnityEngine;
using UnityEngine.UI;

public class CellComponentFlag : MonoBehaviour
{
    public Image ImgFlag;

    public void SetFlag(Country country)
    {
        ImgFlag.sprite = GameDesignData.Flags.GetFlag(country.ID);
    }

    public void SetFlag(int countryID) {
        // An ID of -1 clears the sprite instead of looking up a flag.
        if (countryID == -1) {
            ImgFlag.sprite = null;
        } else {
            ImgFlag.sprite = GameDesignData.Flags.GetFlag(countryID);
        }
    }
}
