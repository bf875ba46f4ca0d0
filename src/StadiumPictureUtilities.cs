/*
 * Maps stadium building, interior, sector and sector component IDs to sprites from four
 * inspector-assigned lists, one list per ID type. Each lookup returns null for None and otherwise
 * indexes its list by the enum's numeric value minus one.
 */
using System.Collections.Generic;
using UnityEngine;

using static StadiumSpace.Stadium;

public class StadiumPictureUtilities : MonoBehaviour
{
    [SerializeField] List<Sprite> insideSprites = new List<Sprite>();
    [SerializeField] List<Sprite> outsideSprites = new List<Sprite>();
    [SerializeField] List<Sprite> sectorSprites = new List<Sprite>();
    [SerializeField] List<Sprite> sectorComponentSprites = new List<Sprite>();

    public Sprite GetSprite(BuildingID building)
    {
        if (building == BuildingID.None)
            return null;

        // An ID with numeric value 3 reads the third element (index 2), so each list must follow
        // its enum's value order and be long enough, or the index throws.
        return outsideSprites[(int)building - 1];
    }
    public Sprite GetSprite(InteriorID interior)
    {
        if (interior == InteriorID.None)
            return null;

        return insideSprites[(int)interior - 1];
    }
    public Sprite GetSprite(SectorID sector)
    {
        if (sector == SectorID.None)
            return null;

        return sectorSprites[(int)sector - 1];
    }
    public Sprite GetSprite(SectorComponentID sectorComponent)
    {
        if (sectorComponent == SectorComponentID.None)
            return null;

        return sectorComponentSprites[(int)sectorComponent - 1];
    }
}
