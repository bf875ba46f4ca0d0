/*
 * Formats strengths kept on a 0–100 scale, either rounded on that scale or remapped to a 0–13
 * scale. The current user's StrengthSystem chooses the scale, or StartMenuControl data does when
 * no GameManager exists. Extension overloads for kickers, floats, clubs, lineups and match caches
 * get raw values from ClubHelper or the object, then share two thirteen-scale rounding helpers.
 * Totals over n kickers are remapped with both ranges scaled by n, so eleven kickers map 0–1100
 * onto 0–143.
 */
using System;
using CoreSystem;
using TMPro;
using UnityEngine;
using UnityEngine.UI.Extensions;
using Utils;
using static KickerAttributesConfig;
using DorlaRen.Math;

public static class StrengthSystemExtension
{
    public static string GetDisplayValue(this Kicker kicker, StrengthTypes strengthType = StrengthTypes.DefaultStrength)
    {
        string text = "";
        
        if (GameManager.Instance.GetCurrentUser().StrengthSystem == StrengthSystems.hundred)
        {
            // Mathf.Round sends exact halves to the even integer, while the thirteen-scale helpers
            // round halves away from zero.
            text = Mathf.Round(GetStrengthByType(kicker, strengthType,Kicker.NewPositions.None)).ToString();
        }
        else
        {
            // The type is passed through, so any type other than DefaultStrength shows one decimal
            // on the thirteen scale.
            text = GetRoundedThirteenStrengthString(GetStrengthByType(kicker, strengthType,Kicker.NewPositions.None).RemapRange(0, 100, 0, 13), strengthType);
        }
        
        
        return text;
    }
    public static string GetDisplayValue(this float strengthValue)
    {
        string text = "";

        // Fallback for when no GameManager exists; here a true StartMenuControl flag selects the
        // thirteen scale.
        if (GameManager.Instance == null)
        {
            if (StartMenuControl.Instance.Data.strengthSystem)
            {
                // forceOneDigitRound is true, so bare float values always show one decimal on the
                // thirteen scale.
                return GetRoundedThirteenStrengthString(strengthValue.RemapRange(0, 100, 0, 13), StrengthTypes.DefaultStrength,true);
            }

            return Mathf.Round(strengthValue).ToString();
        }
        if (GameManager.Instance.GetCurrentUser().StrengthSystem == StrengthSystems.hundred)
        {
            text = Mathf.Round(strengthValue).ToString();
        }
        else
        {
            text = GetRoundedThirteenStrengthString(strengthValue.RemapRange(0, 100, 0, 13), StrengthTypes.DefaultStrength,true);
        }
        
        
        return text;
    }
    
    /// <summary>
    /// Numeric twin of the float GetDisplayValue, but it has no fallback and needs
    /// GameManager.Instance.
    /// </summary>
    public static float GetDisplayValueInNumber(float strengthValue)
    {
        float roundedValue = 0;
        
        if (GameManager.Instance.GetCurrentUser().StrengthSystem == StrengthSystems.hundred)
        {
            roundedValue = Mathf.Round(strengthValue);
        }
        else
        {
            roundedValue = GetRoundedThirteenStrengtNumber(strengthValue.RemapRange(0, 100, 0, 13), StrengthTypes.DefaultStrength,true);
        }
        
        
        return roundedValue;
    }

    public static string GetDisplayValue(this Club club, ClubStrengthDisplayTypes displayType,StrengthTypes strengthType = StrengthTypes.DefaultStrength,bool forceOneDigitRound = false)
    {
        // Any other value throws, including CurrentLineup, which only the MatchClubCache overload
        // accepts.
        switch (displayType)
        {
            case ClubStrengthDisplayTypes.TopLineup:
                return GetTopClubStrength(club, strengthType);
            case ClubStrengthDisplayTypes.AverageSquadStrength:
                return GetAverageSquadStrength(club,strengthType,forceOneDigitRound);
            case ClubStrengthDisplayTypes.BestEleven:
                return GetBestElevenStrength(club,strengthType,forceOneDigitRound);
            case ClubStrengthDisplayTypes.BestElevenAverage:
                return GetBestElevenAverageStrength(club,strengthType,forceOneDigitRound);
            default:
                throw new Exception("StrengthSystemExtension : Invalid value ClubStrengthDisplayTypes");
        } 
    }

    public static string GetDisplayValue(this LineUp lineUp )
    {
        return GetAverageLineUpStrengthWithPositionModifier(lineUp);
    }

    public static string GetDisplayValue(this Kicker kicker,Kicker.NewPositions position)
    {
        if (GameManager.Instance.GetCurrentUser().StrengthSystem == StrengthSystems.hundred)
        {
            return Mathf.Round(CalculateActualStrengthWithPositionModifier(kicker,position)).ToString();
        }
        else
        {
            // ActualStrength is passed, so a position-adjusted value always shows one decimal on
            // the thirteen scale.
            return GetRoundedThirteenStrengthString(CalculateActualStrengthWithPositionModifier(kicker, position).RemapRange(0, 100, 0, 13), StrengthTypes.ActualStrength);
        }
    }
    
    public static string GetDisplayValue(this MatchClubCache clubCache, ClubStrengthDisplayTypes displayType,StrengthTypes strengthType = StrengthTypes.DefaultStrength)
    {
        // Only CurrentLineup is accepted; every other display type throws.
        if (displayType == ClubStrengthDisplayTypes.CurrentLineup)
        {
            return GetCurrentLineUpStrength(clubCache, strengthType);
        }
        else
        {
            throw new Exception("StrengthSystemExtension : Invalid value ClubStrengthDisplayTypes");
        }
    }
    
    public static string GetDisplayValue(this LineUp lineup, Kicker.Positions cluster, StrengthTypes strengthType = StrengthTypes.ActualStrengthWithPositionModifier)
    {
        if (GameManager.Instance.GetCurrentUser().StrengthSystem == StrengthSystems.hundred)
        {
            return Mathf.Round(ClubHelper.CalculateClusterStrength(lineup,cluster, strengthType)).ToString();
        }
        else
        {
            // The cluster value is treated as a total over its kickers, so both ranges scale with
            // the count: with three kickers, 0–300 maps onto 0–39.
            int clusterCount = lineup.GetKickerInCluster(cluster).Count;

            return GetRoundedThirteenStrengthString(ClubHelper.CalculateClusterStrength(lineup,cluster, strengthType).RemapRange(0, 100 * clusterCount, 0, 13 * clusterCount), strengthType);
        }
    }
    
    private static string GetCurrentLineUpStrength(MatchClubCache clubCache, StrengthTypes strengthType)
    {
        if (GameManager.Instance.GetCurrentUser().StrengthSystem == StrengthSystems.hundred)
        {
            return Mathf.Round(clubCache.GetCurrentLineUpStrength()).ToString();
        }
        else
        {
            // The lineup count scales the ranges the same way as for clusters.
            int clusterCount = clubCache.GetLineUpCount();
            
            return GetRoundedThirteenStrengthString((clubCache.GetCurrentLineUpStrength()).RemapRange(0, 100 * clusterCount, 0, 13 * clusterCount), strengthType);
        }
    }
    
    private static string GetTopClubStrength(Club club, StrengthTypes strengthType)
    {
        // The lineup is needed only for its kicker count in the thirteen-scale branch.
        var lineUp = ClubHelper.GetTopLineUpOfClub(club);
        if (GameManager.Instance.GetCurrentUser().StrengthSystem == StrengthSystems.hundred)
        {
            return Mathf.Round(ClubHelper.GetTopStrengthOfClub(club,strengthType)).ToString();
        }
        else
        {
            var kickerCount = lineUp.GetKickerCount();
            return GetRoundedThirteenStrengthString((ClubHelper.GetTopStrengthOfClub(club,strengthType)).RemapRange(0, 100 * kickerCount, 0, 13 * kickerCount), strengthType);
        }
    }
    
    private static string GetAverageSquadStrength(Club club,StrengthTypes strengthType,bool forceOneDigitRound)
    {
        

        // With no GameManager, the StartMenuControl flag chooses the scale instead of the user
        // setting.
        if (GameManager.Instance != null)
        {
            if (GameManager.Instance.GetCurrentUser().StrengthSystem == StrengthSystems.hundred)
            {
                return Mathf.Round(ClubHelper.GetAvgSquadStrengthOfClub(club, strengthType)).ToString();
            }
            else
            {
                // Scaled by the total number of kickers in the club.
                return GetRoundedThirteenStrengthString((ClubHelper.GetAvgSquadStrengthOfClub(club, strengthType)).RemapRange(0, 100 * club.Kickers.Count, 0, 13 * club.Kickers.Count), strengthType,forceOneDigitRound);
            }
        }
        else
        {
            if (StartMenuControl.Instance.Data.strengthSystem)
            {
                return GetRoundedThirteenStrengthString((ClubHelper.GetAvgSquadStrengthOfClub(club, strengthType)).RemapRange(0, 100 * club.Kickers.Count, 0, 13 * club.Kickers.Count), strengthType,forceOneDigitRound);
            }
            return Mathf.Round(ClubHelper.GetAvgSquadStrengthOfClub(club, strengthType)).ToString();
        }
    }
    
    
    private static string GetAverageLineUpStrengthWithPositionModifier(LineUp lineup)
    {
        var strengthType = StrengthTypes.ActualStrengthWithPositionModifier;
        if (GameManager.Instance.GetCurrentUser().StrengthSystem == StrengthSystems.hundred)
        {
            return Mathf.Round(ClubHelper.GetAvgLineUpStrength(lineup, strengthType)).ToString();
        }
        else
        {
            // The fixed ranges assume eleven kickers. ActualStrength is passed, so the result
            // shows one decimal.
            return GetRoundedThirteenStrengthString((ClubHelper.GetAvgLineUpStrength(lineup, strengthType)).RemapRange(0, 1100, 0, 143), StrengthTypes.ActualStrength);
        }
    }
    private static string GetBestElevenStrength(Club club,StrengthTypes strengthType,bool forceOneDigitRound)
    {
        if (GameManager.Instance.GetCurrentUser().StrengthSystem == StrengthSystems.hundred)
        {
            return Mathf.Round(ClubHelper.GetTopElevenStrengthOfClub(club,strengthType)).ToString();
        }
        else
        {
            // The same eleven-kicker ranges as the lineup average, but the caller's type and
            // forceOneDigitRound decide the decimals.
            return GetRoundedThirteenStrengthString((ClubHelper.GetTopElevenStrengthOfClub(club,strengthType)).RemapRange(0, 1100, 0, 143), strengthType,forceOneDigitRound);
        }
    }
    
    private static string GetBestElevenAverageStrength(Club club,StrengthTypes strengthType,bool forceOneDigitRound)
    {
        if (GameManager.Instance.GetCurrentUser().StrengthSystem == StrengthSystems.hundred)
        {
            return Mathf.Round(ClubHelper.GetTopElevenAvgStrengthOfClub(club,strengthType)).ToString();
        }
        else
        {
            // The value is already a per-kicker average, so the plain 0–100 to 0–13 remap applies.
            return GetRoundedThirteenStrengthString((ClubHelper.GetTopElevenAvgStrengthOfClub(club,strengthType)).RemapRange(0, 100, 0, 13), strengthType,forceOneDigitRound);
        }
    }
    
    /// <summary>
    /// Setup for range sliders - set min max value -> add listener for range change and set value to text
    /// </summary>
    public static RangeSlider SetupRangeSlider(RangeSlider rangeSlider, TextMeshProUGUI minValueText, TextMeshProUGUI maxValueText)
    {
        // The slider always works in 0–100 units. Only its labels change with the scale, and the
        // lower bound is 1 or 7.
        rangeSlider.MinValue = GameManager.Instance.GetCurrentUser().StrengthSystem == StrengthSystems.hundred ? 1 : (int)Math.Round(7d, 0);
        rangeSlider.MaxValue = 100;

        rangeSlider.OnValueChanged.AddListener((x, y) =>
        {
            // On the thirteen scale, labels show the remapped value with no decimals.
            minValueText.text = GameManager.Instance.GetCurrentUser().StrengthSystem == StrengthSystems.hundred ? x.ToString() : x.RemapRange(0, 100, 0, 13).ToString("F0");
            maxValueText.text = GameManager.Instance.GetCurrentUser().StrengthSystem == StrengthSystems.hundred ? y.ToString() : y.RemapRange(0, 100, 0, 13).ToString("F0");
        });
        rangeSlider.WholeNumbers = true;
        // Spreads the handles over the full range and fires the listener by hand, so the labels
        // are filled before the user moves anything.
        rangeSlider.LowValue = rangeSlider.MinValue;
        rangeSlider.HighValue = rangeSlider.MaxValue;
        rangeSlider.OnValueChanged.Invoke(rangeSlider.MinValue, rangeSlider.MaxValue);

        return rangeSlider;
    }
    
    /// <summary>
    /// Values below 1 show as 1. For example, 9.25 with a non-default type gives "9.3", and 9.5
    /// with DefaultStrength gives "10".
    /// </summary>
    private static string GetRoundedThirteenStrengthString(float input,StrengthTypes type,bool forceOneDigitRound = false)
    {
        if (type != StrengthTypes.DefaultStrength || forceOneDigitRound)
        {
            
            return input < 1 ? 1f.ToString("F1") : Math.Round(input,1,MidpointRounding.AwayFromZero).ToString("F1");
        }
        else
        {
            return input < 1 ? 1f.ToString("F0") : Math.Round(input,0,MidpointRounding.AwayFromZero).ToString();
        }
    }
    
    /// <summary>
    /// Applies the same clamping and rounding rules as the string helper but returns a float.
    /// </summary>
    private static float GetRoundedThirteenStrengtNumber(float input,StrengthTypes type,bool forceOneDigitRound = false)
    {
        if (type != StrengthTypes.DefaultStrength || forceOneDigitRound)
        {
            
            return input < 1 ? 1f : (float)Math.Round(input,1,MidpointRounding.AwayFromZero);
        }
        else
        {
            return input < 1 ? 1f : (float)Math.Round(input,0,MidpointRounding.AwayFromZero);
        }
    }
}
