/*
 * Decides whether the current user's club meets its league's licence requirements and turns that
 * result into a relegation flag on the professional squad. CheckConditions compares each threshold
 * from the game design data with the club's stadium, interior and building values through
 * CheckValue. At season start, CheckLicenseStatus first acts on the user's stored
 * LicensesFulfilled flag, then recomputes and stores it with CheckConditions.
 */
using StadiumSpace;
using static StadiumSpace.Stadium;
using UnityEngine;

public class LicenseManager
{
    public LicenseManager()
    {

    }

    /// <summary>
    /// Tests the club against the licence thresholds of its current league and stops at the first
    /// unmet one; a league with no licence data passes.
    /// </summary>
    public bool CheckConditions(Club club)
    {
        var data = GameDesignData.LicensesData.GetLicenseLeagueData(club.CurrentLeague.Type);

        if (data == null)
            return true;

        // STADIUM
        if (!CheckValue(data.ViewerCount, club.Stadium.Size))
            return false;
        if (!CheckValue(data.SeatCount, club.Stadium.GetTotalSeatCapacity()))
            return false;
        // The required roofed seats come from integer division by 100 before multiplying by the
        // percentage: 2550 seats at 40 gives 25 * 40 = 1000, compared with the count from
        // GetTotalSeatAmountBySetting(true, true).
        if (!CheckValue(club.Stadium.GetTotalSeatCapacity() / 100 * data.RoofedSeatPercentage, club.Stadium.GetTotalSeatAmountBySetting(true, true)))
            return false;
        if(!CheckValue(data.VIPSeatCount, club.Stadium.GetNumberOfVIPSeats()))
            return false;
        if (!CheckValue(data.SecurityLevel, club.Stadium.GetTotalSecurityType()))
            return false;
        if (!CheckValue(data.FloodlightLevel, club.Stadium.Interior[InteriorID.Floodlights].CurrentStage))
            return false;
        if (!CheckValue(data.ToiletLevel, club.Stadium.Interior[InteriorID.Restrooms].CurrentStage))
            return false;
        if (!CheckValue(data.PitchSurfaceLevel, club.Stadium.Interior[InteriorID.PitchSurfaces].CurrentStage))
            return false;
        if (!CheckValue(data.ScoreBoardLevel, club.Stadium.Interior[InteriorID.Scoreboards].CurrentStage))
            return false;
        if (!CheckValue(data.SidelineLevel, club.Stadium.Interior[InteriorID.Sidelines].CurrentStage))
            return false;
        if (!CheckValue(data.DugoutLevel, club.Stadium.Interior[InteriorID.Dugouts].CurrentStage))
            return false;
        if (!CheckValue(data.CateringLevel, club.Stadium.Interior[InteriorID.Caterings].CurrentStage))
            return false;
        if (!CheckValue(data.SpeakerLevel, club.Stadium.Interior[InteriorID.Speakers].CurrentStage))
            return false;

        // CLUBHAUSE
        if (!CheckValue(data.ParkingLevel, club.Stadium.Buildings[BuildingID.Parking].CurrentStage))
            return false;
        if (!CheckValue(data.YouthAcademyLevel, club.Stadium.Buildings[BuildingID.YouthAcademy].CurrentStage))
            return false;
        if (!CheckValue(data.TrainingLevel, club.Stadium.Buildings[BuildingID.TrainingFacility].CurrentStage))
            return false;

        return true;
    }

    /// <summary>
    /// A requirement is met when the current value equals or exceeds it, so a threshold of 0 is met
    /// by any non-negative value.
    /// </summary>
    public bool CheckValue(int valueToBeat, int currentValue)
    {
        if (valueToBeat <= currentValue)
            return true;

        return false;
    }

    public void OnSeasonStart()
    {
        CheckLicenseStatus();
    }

    public void CheckLicenseStatus()
    {
        // This reads the result stored by the previous check, so relegation is decided before the
        // flag is re-evaluated; the early return leaves the flag as it was.
        if (!GameManager.Instance.GetCurrentUser().LicensesFulfilled)
        {
            GameManager.Instance.GetClubOfCurrentUser().Squads[Club.SquadType.Professional].ForceRelegation = true;
            return;
        }
        else
        {
            GameManager.Instance.GetClubOfCurrentUser().Squads[Club.SquadType.Professional].ForceRelegation = false;
        }

        // The new result is kept on the user for the next season start.
        GameManager.Instance.GetCurrentUser().LicensesFulfilled = CheckConditions(GameManager.Instance.GetClubOfCurrentUser());
 
        if (!GameManager.Instance.GetCurrentUser().LicensesFulfilled)
        {
            GameManager.Instance.GetClubOfCurrentUser().Squads[Club.SquadType.Professional].ForceRelegation = false;
        }
    }
}
