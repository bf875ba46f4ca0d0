/*
 * Editable asset holding a list of SocialMediaLinks entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class SocialMediaLinksList : ScriptableObject
{
    [Header("Links per Localization")]
    public List<SocialMediaLinks> Entries;
}
