/*
 * Works out the four sponsor premiums for a match, one for a draw and three for wins as named by
 * the win, win2g and win3g fields, and keeps which one the user picked. Calucalte must run before
 * the getters: it stores the settings, looks up the difficulty factor, scales the league-based
 * values from the settings by it and clears isSelected. Each button method sets exactly one choice
 * and marks the selection made.
 */
using System.Collections.Generic;
using DorlaRen.Math;
using UnityEngine;
using static EventDefinitions;

public class SponsorCalculator
{
    /// <summary>
    /// Factor from settings.DifficultFaktorList for the current difficulty; keeps its previous
    /// value, zero at first, when the difficulty is not found.
    /// </summary>
    private float curDifficulty;

    private bool isSelected = false;

    private float sponsorPremiumDraw;

    private float sponsorPremiumWin;

    private float sponsorPremiumWin2g;

    private float sponsorPremiumWin3g;

    private bool drawButtonPressed = false;

    private bool winButtonPressed = false;

    private bool win2gButtonPressed = false;

    private bool win3gButtonPressed = false;
    private SponsorBonus settings;
    private Difficulty difficulty;
    public bool IsSelected => isSelected;

    public bool GetDrawButtonPressed => drawButtonPressed;

    public bool GetWinButtonPressed => winButtonPressed;

    public bool GetWin2gButtonPressed => win2gButtonPressed;

    public bool GetWin3gButtonPressed => win3gButtonPressed;

    /// <summary>
    /// Expects GetSponsorValueList to return at least four values in the order draw, win, win2g,
    /// win3g. Example: a value of 1000 with factor 1.5 gives 1500. Only isSelected is reset here;
    /// the pressed flags from an earlier selection stay set.
    /// </summary>
    public void Calucalte(Season season, Club myClub, Club enemyClub, SponsorBonus settings, Difficulty difficulty)
    {
        this.difficulty = difficulty;
        this.settings = settings;
        CheckDifficulty();
        isSelected = false;
        List<float> sponsorValueList = settings.GetSponsorValueList(season, (int)myClub.CurrentLeague.Type, (int)enemyClub.CurrentLeague.Type);
        sponsorPremiumDraw = sponsorValueList[0] * curDifficulty;
        sponsorPremiumWin = sponsorValueList[1] * curDifficulty;
        sponsorPremiumWin2g = sponsorValueList[2] * curDifficulty;
        sponsorPremiumWin3g = sponsorValueList[3] * curDifficulty;
    }

    public PremiumValue GetPremiuemValue(int league)
    {
        return settings.GetBasePremiumValue(league);
    }

    public SponsorBonus.NationCupMultiplier GetModifierNatCup(int myLeague, int enemyLeague)
    {
        return settings.GetModifier(Season.MatchNatCup, myLeague, enemyLeague);
    }

    public decimal GetSponsorPremiumDraw()
    {
        return MathExtension.RoundDecimal((decimal)sponsorPremiumDraw);
    }

    public decimal GetSponsorPremiumWin()
    {
        return MathExtension.RoundDecimal((decimal)sponsorPremiumWin);
    }

    public decimal GetSponsorPremiumWin2g()
    {
        return MathExtension.RoundDecimal((decimal)sponsorPremiumWin2g);
    }

    public decimal GetSponsorPremiumWin3g()
    {
        return MathExtension.RoundDecimal((decimal)sponsorPremiumWin3g);
    }

    /// <summary>
    /// With no button pressed this falls through to the win3g premium.
    /// </summary>
    public decimal GetSelectedSponsorPremium()
    {
        if (drawButtonPressed)
        {
            return GetSponsorPremiumDraw();
        }
        if (winButtonPressed)
        {
            return GetSponsorPremiumWin();
        }
        if (win2gButtonPressed)
        {
            return GetSponsorPremiumWin2g();
        }
        return GetSponsorPremiumWin3g();
    }

    public void DrawButtonPressed()
    {
        drawButtonPressed = true;
        winButtonPressed = false;
        win2gButtonPressed = false;
        win3gButtonPressed = false;
        isSelected = true;
    }

    public void WinButtonPressed()
    {
        drawButtonPressed = false;
        winButtonPressed = true;
        win2gButtonPressed = false;
        win3gButtonPressed = false;
        isSelected = true;
    }

    public void Win2GButtonPressed()
    {
        drawButtonPressed = false;
        winButtonPressed = false;
        win2gButtonPressed = true;
        win3gButtonPressed = false;
        isSelected = true;
    }

    public void Win3GButtonPressed()
    {
        drawButtonPressed = false;
        winButtonPressed = false;
        win2gButtonPressed = false;
        win3gButtonPressed = true;
        isSelected = true;
    }

    /// <summary>
    /// Finds the difficulty's index in GameDesignData.Difficulties and uses the factor at the same
    /// index, only if DifficultFaktorList is long enough.
    /// </summary>
    private void CheckDifficulty()
    {
        Difficulty difficulty = this.difficulty;
        Difficulties difficulties = GameDesignData.Difficulties;
        for (int i = 0; i < difficulties.list.Count; i++)
        {
            if (difficulty == difficulties.list[i] && i < settings.DifficultFaktorList.Count)
            {
                curDifficulty = settings.DifficultFaktorList[i];
            }
        }
    }
}
