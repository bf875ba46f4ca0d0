/*
 * Holds the new-user form's picture selector, name inputs and option dropdowns; it has no
 * behaviour itself.
 */
using Assets.Utilities;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class NewUserGUI : MonoBehaviour
{
    #region Publics

    public GUIImageSelector UserImage;
    public TMPro.TMP_InputField firstName, lastName;
    public TMPro.TMP_Dropdown Difficulty, StrengthSystem, NationalityDropDown, SalaryOption, CurrencyType, FavCountryDropdown, FavClubDropdown;

    #endregion
}
