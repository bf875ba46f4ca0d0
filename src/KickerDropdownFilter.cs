/*
 * Holds the current kicker-list filter selections, fills TextMeshPro dropdowns from the filter
 * containers in GameDesignData, and tests kickers against every selection. The index fields are
 * positions into those containers' FilterData, matching option indexes because the first four
 * setup methods add options in container order. ApplyFilters and FilterSingleKicker run the same
 * checks in the same order, the first over a whole list and the second on one kicker, and the
 * first failing check rejects the kicker.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class KickerDropdownFilter
{

    public KickerListFilterContainer AgeFilter;
    public KickerListFilterContainer StrengthFilter;
    public KickerListFilterContainer TalentFilter;
    public KickerListLeagueContainer LeagueFilter;
    public KickerListPositionContainer PositionFilter;
    public KickerListNewPositionContainer NewPositionFilter;

    /// <summary>
    /// Each indexes its container's FilterData directly; an index outside the list throws in the
    /// matching check.
    /// </summary>
    public int AgeIndex;
    public int TalentIndex;
    public int StrengthIndex;

    public Kicker.Positions PositionCluster; 

    public Kicker.NewPositions NewPosition;

    public RulesStore.LeagueID leagueID;

    /// <summary>
    /// True by default, so the position cluster is ignored until a caller clears it.
    /// </summary>
    public bool showAllPosition = true;
    public bool showOnlyFavorites;

    /// <summary>
    /// Replaced by each ApplyFilters call with that call's result.
    /// </summary>
    public List<Kicker> sortedKickerList = new List<Kicker>(); 


    public KickerDropdownFilter() {

        // The indices start at 0, so each filter begins on its first entry until a caller changes
        // them.
        AgeFilter = GameDesignData.Filter.KickerAge;
        StrengthFilter = GameDesignData.Filter.KickerStrength;
        TalentFilter = GameDesignData.Filter.KickerTalent;

        LeagueFilter = GameDesignData.Filter.KickerLeague;
        PositionFilter = GameDesignData.Filter.KickerPosition;
        NewPositionFilter = GameDesignData.Filter.KickerNewPosition;
    }

    /// <summary>
    /// Fill the dropdown with the filter entries depending on the filter class
    /// </summary>
    public void SetUpDropdown(CM_DropDown dropdown, KickerListFilterContainer filter)
    {
        List<TMPro.TMP_Dropdown.OptionData> dropdownOptionData = new List<TMPro.TMP_Dropdown.OptionData>();

        // Option i shows FilterData[i], so a selected dropdown value can be stored straight into
        // AgeIndex, StrengthIndex or TalentIndex.
        for (int i = 0; i < filter.FilterData.Count; i++)
        {
            dropdownOptionData.Add(new TMP_Dropdown.OptionData(filter.FilterData[i].GetLocalizedTitle()));
        }

        dropdown.ClearOptions();
        dropdown.AddOptions(dropdownOptionData);

    }

    /// <summary>
    /// Fill the dropdown with the filter entries depending on the league filter class
    /// </summary>
    public void SetUpLeagueDropdown(CM_DropDown dropdown, KickerListLeagueContainer filter)
    {
        List<TMPro.TMP_Dropdown.OptionData> dropdownOptionData = new List<TMPro.TMP_Dropdown.OptionData>();

        for (int i = 0; i < filter.FilterData.Count; i++)
        {
            dropdownOptionData.Add(new TMP_Dropdown.OptionData(filter.FilterData[i].GetLocalizedTitle()));
        }

        dropdown.ClearOptions();
        dropdown.AddOptions(dropdownOptionData);
    }

    public void SetUpPositionDropdown(CM_DropDown dropdown, KickerListPositionContainer filter)
    {
        List<TMPro.TMP_Dropdown.OptionData> dropdownOptionData = new List<TMPro.TMP_Dropdown.OptionData>();

        for (int i = 0; i < filter.FilterData.Count; i++)
        {
            dropdownOptionData.Add(new TMP_Dropdown.OptionData(filter.FilterData[i].GetLocalizedTitle()));
        }

        dropdown.ClearOptions();
        dropdown.AddOptions(dropdownOptionData);
    }

    public void SetUpNewPositionDropdown(CM_DropDown dropdown, KickerListNewPositionContainer filter) {
        
        List<TMPro.TMP_Dropdown.OptionData> dropdownOptionData = new List<TMPro.TMP_Dropdown.OptionData>();
        
        for (int i = 0; i < filter.FilterData.Count; i++) {
            dropdownOptionData.Add(new TMP_Dropdown.OptionData(filter.FilterData[i].GetLocalizedTitle()));
        }
        
        dropdown.ClearOptions();
        dropdown.AddOptions(dropdownOptionData);
        // Unlike the three setups above, this one also sets the selection to the first option.
        dropdown.value = 0;
    }

    public void SetUpSpecificNewPositionDropdown(CM_DropDown dropdown, KickerListNewPositionContainer filter, Kicker.Positions cluster) {
        
        List<TMPro.TMP_Dropdown.OptionData> dropdownOptionData = new List<TMPro.TMP_Dropdown.OptionData>();

        List<Kicker.NewPositions> specificPos = new List<Kicker.NewPositions>();

        // Except for the None cluster, a None option comes first, followed by the cluster's
        // positions.
        if (cluster != Kicker.Positions.None) {
            specificPos.Add(Kicker.NewPositions.None);
        }

        specificPos.AddRange(Kicker.ClusterToNewPositions(cluster));
        
        // For each wanted position only the first container entry with that NewPosition is added,
        // and positions with no entry are left out, so option indexes follow this list, not
        // FilterData.
        for (int i = 0; i < specificPos.Count; i++) {
            for (int j = 0; j < filter.FilterData.Count; j++) {
                if (specificPos[i] == filter.FilterData[j].NewPosition) {
                    dropdownOptionData.Add(new TMP_Dropdown.OptionData(filter.FilterData[j].GetLocalizedTitle()));
                    break;
                }
            }
        }

        dropdown.ClearOptions();
        dropdown.AddOptions(dropdownOptionData);
        dropdown.value = 0;
    }

    public bool CheckAgeFilter(Kicker kicker)
    {
        // Both gates are inclusive: with gates 18 and 21, ages 18 and 21 pass and 22 fails.
        if (kicker.Age >= AgeFilter.FilterData[AgeIndex].minGate && kicker.Age <= AgeFilter.FilterData[AgeIndex].maxGate)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool CheckTalentFilter(Kicker kicker)
    {
        // Any TalentIndex of zero or below, such as -1, reads entry 0.
        int i = 0;

        //because the hidden one cant be selected
        if (TalentIndex > 0)
        {
            i = TalentIndex;
        }

        if (kicker.Talent >= TalentFilter.FilterData[i].minGate && kicker.Talent <= TalentFilter.FilterData[i].maxGate)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool CheckStrengthFilter(Kicker kicker)
    {
        // Same inclusive check against the entry at StrengthIndex, with no clamping of negative
        // indices.
        if (kicker.Strength >= StrengthFilter.FilterData[StrengthIndex].minGate && kicker.Strength <= StrengthFilter.FilterData[StrengthIndex].maxGate)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool CheckLeagueFilter(Kicker kicker)
    {
        // ForeignLeague, the default of the field, means every league passes.
        if (kicker.CurrentClub.CurrentLeague.Type == leagueID)
        {
            return true;
        }
        else if (leagueID == RulesStore.LeagueID.ForeignLeague)
        {
            return true;
        }

        return false;
    }

    public bool CheckPositionFilter(Kicker kicker)
    {
        // Compares the Position cluster, not newPosition.
        if (kicker.Position == PositionCluster)
        {
            return true;
        }
        else if (showAllPosition)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool CheckNewPositionFilter(Kicker kicker) {
        
        // None as the selected position disables this filter; otherwise newPosition must match
        // exactly, apart from the Position cluster check.
        if (NewPosition == Kicker.NewPositions.None) {
            return true;
        }
        if (kicker.newPosition == NewPosition) {
            return true;
        }
        return false;
    }

    public bool CheckFavoritesFilter(Kicker kicker)
    {
        // Only when showOnlyFavorites is set does a kicker need Favorited.
        if (showOnlyFavorites) {
            if (kicker.Favorited) {
                return true;
            } else {
                return false;
            }
        }
        else {
            return true;
        }
    }


    public List<Kicker> ApplyFilters(List<Kicker> targetList) {
        
        List<Kicker> result = new List<Kicker>();
        
        for (int i = 0; i < targetList.Count; i++) 
        {
            // Null entries are dropped silently; kept kickers stay in their input order.
            if (targetList[i] == null)
                continue;

            // AGE, TALENT and Strength will always filter.
            if (!CheckAgeFilter(targetList[i])) 
            {
                continue;
            }
            if (!CheckTalentFilter(targetList[i])) 
            {
                continue;
            }
            if (!CheckStrengthFilter(targetList[i])) 
            {
                continue;
            }

            // A kicker with no club skips the league check and so passes it.
            if (targetList[i].CurrentClub != null) 
            {
                if (!CheckLeagueFilter(targetList[i]))
                 {
                    continue;
                }
            }

            if (!CheckPositionFilter(targetList[i])) 
            {
                continue;
            }
            
            if (!CheckNewPositionFilter(targetList[i])) {
                continue;
            }

            if (!CheckFavoritesFilter(targetList[i])) 
            {
                continue;
            }
            
            result.Add(targetList[i]);
        }

        // The previous result is the same object as sortedKickerList, so a caller still holding
        // the list returned by the last call sees it emptied here.
        sortedKickerList.Clear();
        sortedKickerList = result;

        return result;
    }

    /// <summary>
    /// Apply the active filters only to one Kicker
    /// </summary>
    public bool FilterSingleKicker(Kicker kicker) {
        
        // Returns false for null, where ApplyFilters would skip the entry.
        if (kicker == null) {
            return false;
        }
        
        if (!CheckAgeFilter(kicker)) {
            return false;
        }

        if (!CheckTalentFilter(kicker)) {
            return false;
        }

        if (!CheckStrengthFilter(kicker)) {
            return false;
        }

        // Same clubless exception as in ApplyFilters.
        if (kicker.CurrentClub != null) {
            if (!CheckLeagueFilter(kicker)) {
                return false;
            }
        }

        if (!CheckPositionFilter(kicker)) {
            return false;
        }
        
        if (!CheckNewPositionFilter(kicker)) {
            return false;
        }

        if (!CheckFavoritesFilter(kicker)) {
            return false;
        }

        return true;
    }

    public Kicker.NewPositions GetNewPositionFromIndexOfModifiedNewPositionList(int index) {
        // Indexes the full NewPositionFilter data in container order.
        return NewPositionFilter.FilterData[index].NewPosition;
    
    }
}
