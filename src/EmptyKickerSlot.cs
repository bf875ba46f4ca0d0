/*
 * Holds the placeholder text of an empty kicker slot.
 */
using TMPro;
using UnityEngine;

public class EmptyKickerSlot : MonoBehaviour
{
    public TextMeshProUGUI PlacehodlerText;
}
