/*
 * Unity component that maps scene trigger objects, by their position in the Triggers list, to the
 * stadium's upgradable parts. Positions 0 to 9 map to buildings, 10 and 11 to interiors, 12 to 19
 * to sectors, and 20 to 23 all map to the floodlights.
 */
using System.Collections.Generic;
using UnityEngine;

namespace StadiumSpace
{
    public class StadiumTrigger : MonoBehaviour
    {
        /// <summary>
        /// Order matters: each index is tied to one specific stadium part in GetTriggerDict.
        /// </summary>
        public List<GameObject> Triggers;

        /// <summary>
        /// Needs at least 24 entries in Triggers, all distinct objects, since the collection
        /// initializer adds each one as a key and a repeated key throws.
        /// </summary>
        public Dictionary<GameObject,IUpgradable> GetTriggerDict(Stadium stadium)
        {
            // A new dictionary is built on every call from the stadium's current objects.
            return new Dictionary<GameObject, IUpgradable>()
            {
                //Building
                { Triggers[0] , stadium.Buildings[Stadium.BuildingID.TrainingFacility] },
                { Triggers[1] , stadium.Buildings[Stadium.BuildingID.Parking] },
                { Triggers[2] , stadium.Buildings[Stadium.BuildingID.Fanshop] },
                { Triggers[3] , stadium.Buildings[Stadium.BuildingID.Street] },
                { Triggers[4] , stadium.Buildings[Stadium.BuildingID.Hospital] },
                { Triggers[5] , stadium.Buildings[Stadium.BuildingID.Busstation] },
                { Triggers[6] , stadium.Buildings[Stadium.BuildingID.Restaurant] },
                { Triggers[7] , stadium.Buildings[Stadium.BuildingID.YouthAcademy] },
                { Triggers[8] , stadium.Buildings[Stadium.BuildingID.Trainstation] },
                { Triggers[9] , stadium.Buildings[Stadium.BuildingID.Management] },
                //Interior
                { Triggers[10], stadium.Interior[Stadium.InteriorID.Scoreboards] },
                { Triggers[11], stadium.Interior[Stadium.InteriorID.PitchSurfaces] },
                //Sector
                { Triggers[12], stadium.Sectors[Stadium.SectorID.North] },
                { Triggers[13], stadium.Sectors[Stadium.SectorID.South] },
                { Triggers[14], stadium.Sectors[Stadium.SectorID.West] },
                { Triggers[15], stadium.Sectors[Stadium.SectorID.East] },
                { Triggers[16], stadium.Sectors[Stadium.SectorID.SouthEast] },
                { Triggers[17], stadium.Sectors[Stadium.SectorID.NorthWest] },
                { Triggers[18], stadium.Sectors[Stadium.SectorID.SouthWest] },
                { Triggers[19], stadium.Sectors[Stadium.SectorID.NorthEast] },
                //Light
                { Triggers[20], stadium.Interior[Stadium.InteriorID.Floodlights] },
                { Triggers[21], stadium.Interior[Stadium.InteriorID.Floodlights] },
                { Triggers[22], stadium.Interior[Stadium.InteriorID.Floodlights] },
                { Triggers[23], stadium.Interior[Stadium.InteriorID.Floodlights] },
            };
        }

        private void Update()
        {
        }
    }
}
