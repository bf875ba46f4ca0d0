/*
 * Fills one kicker row of a club offer's squad list. Init picks a text colour from the kicker's
 * Position: goalkeeper uses TORColor, defense ABWColor, midfield MITColor and forward STURMColor,
 * and any other value leaves white. SetText then writes position, first name, strength and age
 * into the four labels in that colour.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ClubOffer_Kicker : MonoBehaviour
{
    public TextMeshProUGUI Position;
    public TextMeshProUGUI Name;
    public TextMeshProUGUI Power;
    public TextMeshProUGUI Age;

    public Color ABWColor;
    public Color STURMColor;
    public Color MITColor;
    public Color TORColor;

    public void Init(Kicker kicker)
    {
        Color color = Color.white;
        switch (kicker.Position)
        {
            case Kicker.Positions.Goalkeeper:
                color = TORColor;
                break;
            case Kicker.Positions.Defense:
                color = ABWColor;
                break;
            case Kicker.Positions.Midfield:
                color = MITColor;
                break;
            case Kicker.Positions.Forward:
                color = STURMColor;
                break;
            default:
                break;
        }

        // The label shows newPosition, while the colour above was picked from Position.
        SetText(Position, kicker.newPosition.ToString(), color);
        SetText(Name, kicker.FirstName, color);
        SetText(Power, kicker.Strength.ToString(), color);
        SetText(Age, kicker.Age.ToString(), color);
    }

    private void SetText(TextMeshProUGUI text, string message, Color color)
    {
        text.text = message;
        text.color = color;
    }
}
