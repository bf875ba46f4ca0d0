/*
 * Returns the camera transform set in the inspector for a stadium sector, and falls back to an
 * overview position when no sector matches.
 */
using UnityEngine;

public class SectorCameras : MonoBehaviour
{
    [SerializeField] private Transform CamPosSouth;
    [SerializeField] private Transform CamPosSouthWest;
    [SerializeField] private Transform CamPosWest;
    [SerializeField] private Transform CamPosNorthWest;
    [SerializeField] private Transform CamPosNorth;
    [SerializeField] private Transform CamPosNorthEast;
    [SerializeField] private Transform CamPosEast;
    [SerializeField] private Transform CamPosSouthEast;

    [SerializeField] private Transform _camPosOverview;

    public Transform GetCameraPosition(StadiumSpace.Stadium.SectorID sectorID)
    {
        switch (sectorID)
        {
            // None leaves the switch and falls through to the overview position below.
            case StadiumSpace.Stadium.SectorID.None:
                break;
            case StadiumSpace.Stadium.SectorID.North:

                return CamPosNorth;
            case StadiumSpace.Stadium.SectorID.NorthEast:
                return CamPosNorthEast;
            case StadiumSpace.Stadium.SectorID.East:
                return CamPosEast;

            case StadiumSpace.Stadium.SectorID.SouthEast:
                return CamPosSouthEast;

            case StadiumSpace.Stadium.SectorID.South:
                return CamPosSouth;

            case StadiumSpace.Stadium.SectorID.SouthWest:
                return CamPosSouthWest;

            case StadiumSpace.Stadium.SectorID.West:
                return CamPosWest;

            case StadiumSpace.Stadium.SectorID.NorthWest:
                return CamPosNorthWest;

            
        }
        // Reached for None and for any SectorID value not handled by a case above.
        return _camPosOverview;
    }
}
