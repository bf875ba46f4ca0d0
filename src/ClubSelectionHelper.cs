/*
 * Drives three chained dropdowns (country, then league, then club) once the game manager reports
 * that loading is complete. Picking a country rebuilds the league list and selects its first
 * entry. That in turn rebuilds the club list and selects its first club, which keeps
 * selectedCountry, selectedLeague and selectedClub in step with the visible choices. The jersey
 * designer's reset and randomize buttons are wired here as well. Reset reads the selected club's
 * stored home and away jerseys from the Jerseys data, where each club ID maps to a two-slot array.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ClubSelectionHelper : MonoBehaviour
{
    public CM_DropDown CountryDD;
    public CM_DropDown LeagueDD;
    public CM_DropDown ClubDD;

    Country selectedCountry;
    LeaguesV2.ILeague selectedLeague;
    Club selectedClub;

    List<Country> allCountries = new List<Country>();

    public ClubJerseyDesign JerseyDesigner;

    void Start()
    {
        StartCoroutine(WaitForGameManagerToFinishThenSetUpDropdowns());
    }

    /// <summary>
    /// Waits one frame at a time until GameManager.Instance.LoadingCompleted is set, because the
    /// setup reads countries, leagues and clubs from GameManager data.
    /// </summary>
    IEnumerator WaitForGameManagerToFinishThenSetUpDropdowns()
    {
        while (!GameManager.Instance.LoadingCompleted)
        {
            yield return null;
        }
        SetUpCountryDropdown();
        SetUpExtraButtons();
    }

    /// <summary>
    /// Calling RemoveAllListeners before AddListener keeps one handler per button even if this
    /// method runs more than once.
    /// </summary>
    void SetUpExtraButtons()
    {
        //Reset Button
        JerseyDesigner.BtnResetJersey.onClick.RemoveAllListeners();
        // The reset target is read when the button is clicked, not when the listener is added.
        JerseyDesigner.BtnResetJersey.onClick.AddListener(() => { ResetJersey(JerseyDesigner.JerseyCtrl.Target); });

        //Randomize Button
        JerseyDesigner.BtnRandomizeJersey.onClick.RemoveAllListeners();
        JerseyDesigner.BtnRandomizeJersey.onClick.AddListener(() => { JerseyDesigner.JerseyCtrl.SetRandomColorIDs(); JerseyDesigner.UpdateColorDisplays();  });
    }

    /// <summary>
    /// allCountries is filled in the same order as the options, so an option index selects the
    /// matching Country. For example, if Countries yields A and then B, option 1 maps to
    /// allCountries[1], which is B.
    /// </summary>
    void SetUpCountryDropdown()
    {
        CountryDD.ClearOptions();
        List<TMP_Dropdown.OptionData> options = new List<TMP_Dropdown.OptionData>();
        foreach (var _country in GameManager.Instance.Data.Countries)
        {
            if (GameManager.Instance.Data.Countries.ContainsKey(_country.Value.ID))
            {
                options.Add(new TMP_Dropdown.OptionData(_country.Value.Name));
                allCountries.Add(_country.Value);
            }
        }
        CountryDD.AddOptions(options);
        CountryDD.onValueChanged.RemoveAllListeners();
        CountryDD.onValueChanged.AddListener(x => UpdateCountryDD(x));
        // Calling UpdateCountryDD(0) directly selects the first country and cascades into league
        // and club setup without waiting for a user change.
        UpdateCountryDD(0);
    }

    void SetUpLeagueDropdown(Country country)
    {
        LeagueDD.ClearOptions();
        List<TMP_Dropdown.OptionData> options = new List<TMP_Dropdown.OptionData>();
        for (int i = 0; i < country.leagues.Length; i++)
        {
            // Leagues that are null are left out of the options, and UpdateLeagueDD skips them
            // too when it maps an option index back to country.leagues.
            if (country.leagues[i] != null)
                options.Add(new TMP_Dropdown.OptionData(country.leagues[i].Type.ToString()));
        }
        LeagueDD.AddOptions(options);
        LeagueDD.onValueChanged.RemoveAllListeners();
        LeagueDD.onValueChanged.AddListener(x => UpdateLeagueDD(x));
        // This starts the same cascade one level down: the first listed league is selected and its
        // clubs are loaded.
        UpdateLeagueDD(0);
    }

    /// <summary>
    /// Club options follow the order of league.Group, so UpdateClubDD can use an option index to
    /// index Group directly.
    /// </summary>
    void SetUpClubDropdown(LeaguesV2.ILeague league)
    {
        ClubDD.ClearOptions();
        List<TMP_Dropdown.OptionData> options = new List<TMP_Dropdown.OptionData>();
        for (int i = 0; i < league.Group.Count; i++)
        {
            options.Add(new TMP_Dropdown.OptionData(league.Group[i].Name));
        }
        ClubDD.AddOptions(options);
        ClubDD.onValueChanged.RemoveAllListeners();
        ClubDD.onValueChanged.AddListener(x => UpdateClubDD(x));
        UpdateClubDD(0);
    }

    void UpdateCountryDD(int Value)
    {
        selectedCountry = allCountries[Value];
        SetUpLeagueDropdown(selectedCountry);
    }

    void UpdateLeagueDD(int Value)
    {
        // Example: leagues [L0, null, L2] give the options L0 and L2, so option 1 maps to L2.
        // ElementAtOrDefault returns null for an index past the filtered end.
        selectedLeague = selectedCountry.leagues.Where(l => l != null).ElementAtOrDefault(Value);
        SetUpClubDropdown(selectedLeague);
    }

    void UpdateClubDD(int Value)
    {
        // Value indexes league.Group in the same order used to build the club options.
        selectedClub = selectedLeague.Group[Value];
        LoadJerseyForSelectedClub();
    }

    void LoadJerseyForSelectedClub()
    {
    }

    /// <summary>
    /// Stores a jersey in the club's two-slot entry, with slot 0 for home and slot 1 for away. A
    /// club with no entry first gets an empty Jersey[2]. Target values other than Home and Away
    /// store nothing.
    /// </summary>
    void SetAndSaveJersey(Jersey JerseyData, JerseyControl.TargetType target)
    {
        if (!GameManager.Instance.Data.Jerseys.ContainsKey(selectedClub.ID))
        {
            GameManager.Instance.Data.Jerseys.Add(selectedClub.ID, new Jersey[2]);
        }
        switch (target)
        {
            case JerseyControl.TargetType.Home:
                GameManager.Instance.Data.Jerseys[selectedClub.ID][0] = JerseyData;
                break;
            case JerseyControl.TargetType.Away:
                GameManager.Instance.Data.Jerseys[selectedClub.ID][1] = JerseyData;
                break;
        }
    }

    /// <summary>
    /// Rebuilds only the targeted jersey as a JerseyUser from its four stored color IDs, then
    /// resets the designer and refreshes the color displays. The selected club's ID must already be
    /// a key in Jerseys.
    /// </summary>
    void ResetJersey(JerseyControl.TargetType target)
    {
        Jersey[] _savedata = new Jersey[2];
        _savedata[0] = GameManager.Instance.Data.Jerseys[selectedClub.ID][0];
        _savedata[1] = GameManager.Instance.Data.Jerseys[selectedClub.ID][1];

        switch (target)
        {
            case JerseyControl.TargetType.Home:
                JerseyDesigner.JerseyCtrl.InitialJerseys.HomeJersey = new JerseyUser(_savedata[0].JerseyColorID, _savedata[0].ShortsColorID, _savedata[0].SocksColorID, _savedata[0].ShoesColorID);
                break;
            case JerseyControl.TargetType.Away:
                JerseyDesigner.JerseyCtrl.InitialJerseys.AwayJersey = new JerseyUser(_savedata[1].JerseyColorID, _savedata[1].ShortsColorID, _savedata[1].SocksColorID, _savedata[1].ShoesColorID);
                break;
        }

        // ResetJerseyFull runs only after InitialJerseys has been replaced with the stored colors.
        JerseyDesigner.JerseyCtrl.ResetJerseyFull();
        JerseyDesigner.UpdateColorDisplays();
    }
}
