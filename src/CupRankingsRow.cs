/*
 * Holds references to one ranking row's club icon, dark and light backgrounds, club name and four
 * score labels, which other code fills.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CupRankingsRow : MonoBehaviour
{
    public Image ClubIcon;
    public Image BackgroundDark;
    public Image BackgroundLight;

    public TextMeshProUGUI ClubName;
    public TextMeshProUGUI Score1;
    public TextMeshProUGUI Score2;
    public TextMeshProUGUI Score3;
    public TextMeshProUGUI Score4;
}
