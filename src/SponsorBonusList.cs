/*
 * Asset, creatable from the Create menu, holding a list of FloatVariable entries.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "SponsorBonusList", menuName = "Anstoss/Sponsors/SponsorBonusList")]
public class SponsorBonusList : ScriptableObject
{
    public List<FloatVariable> Entries;
}
