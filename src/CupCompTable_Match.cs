/*
 * Instantiates one club description under the anchor for each club in the list, in list order, and
 * initializes it with that club.
 */
using UnityEngine;

public class CupCompTable_Match : MonoBehaviour
{
    [SerializeField] CWCupComClubDescription _clubDescriptionPrefab;

    [SerializeField] Transform _anchorClubDescription;

    public void Init(System.Collections.Generic.List<Club> clubs)
    {
        foreach (var item in clubs)
        {
            CWCupComClubDescription details = Instantiate(_clubDescriptionPrefab, _anchorClubDescription);
            details.Init(item);
        }
    }
}
