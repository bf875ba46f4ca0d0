/*
 * Declares an empty ScriptableObject asset type that can be created from the editor menu
 * Anstoss/Misc/LocalizationCategory.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "new LocalizationCategory", menuName = "Anstoss/Misc/LocalizationCategory")]
public class LocalizationCategory : ScriptableObject
{
    

}
