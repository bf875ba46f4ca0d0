/*
 * Fills the titles and honours panel from a Coach, writing each count as its ToString text. It
 * covers championships, national cup, the three European club competitions, and participations and
 * wins at European and world championships.
 */
using TMPro;
using UnityEngine;

public class TitlesAndHonorsGUI : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI championships;
    [SerializeField] private TextMeshProUGUI wNatCup;
    [SerializeField] private TextMeshProUGUI wConferenceLeague;
    [SerializeField] private TextMeshProUGUI wEuroLeague;
    [SerializeField] private TextMeshProUGUI wChampionsLeague;
    [SerializeField] private TextMeshProUGUI europeChampionshipParticipations;
    [SerializeField] private TextMeshProUGUI europeChampion; 
    [SerializeField] private TextMeshProUGUI worldChampionshipParticipation;
    [SerializeField] private TextMeshProUGUI worldChampionship;

    /// <summary>
    /// Each label is overwritten on every call. All nine labels must be assigned in the Inspector,
    /// since each one is written unconditionally.
    /// </summary>
    public void InitializeGUI(Coach coach)
    {
        championships.text = coach.Championships.ToString();
        wNatCup.text = coach.WNatCup.ToString();
        wConferenceLeague.text = coach.WConferenceLeague.ToString();
        wEuroLeague.text = coach.WEuroLeague.ToString();
        wChampionsLeague.text = coach.WChampionsLeague.ToString();
        europeChampionshipParticipations.text = coach.EuropeChampionshipParticipations.ToString();
        europeChampion.text = coach.EuropeChampion.ToString();
        worldChampionshipParticipation.text = coach.WorldChampionshipParticipation.ToString();
        worldChampionship.text = coach.WorldChampionship.ToString();
    }
}
