/*
 * Fills and reads a table cell's dropdown. The option list can come from option data, plain
 * strings or sprites, and a selected index can be set or read back.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;

/*
 * Example:
 * var options = new List<TMP_Dropdown.OptionData>();
 * options.Add(new TMP_Dropdown.OptionData("1"));
 * options.Add(new TMP_Dropdown.OptionData("2"));
 * options.Add(new TMP_Dropdown.OptionData("3"));
 *tacticbase_cell.SetOptions(options);
 */

public class CellComponentDropdown : MonoBehaviour {
    public CM_DropDown Dropdown;

    public void SetValue(int value) {
        Dropdown.value = value;
    }

    public int GetValue(int value) {
        return Dropdown.value;
    }

    /// <summary>
    /// Each overload clears the current options before adding the new list, so calling it again
    /// replaces the options instead of stacking onto them.
    /// </summary>
    public void SetOptions(List<TMP_Dropdown.OptionData> options) {
        Dropdown.ClearOptions();
        Dropdown.AddOptions(options);
    }

    public void SetOptions(List<string> options) {
        Dropdown.ClearOptions();
        Dropdown.AddOptions(options);
    }

    public void SetOptions(List<Sprite> options) {
        Dropdown.ClearOptions();
        Dropdown.AddOptions(options);
    }
}
