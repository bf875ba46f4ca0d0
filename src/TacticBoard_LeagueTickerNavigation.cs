using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Switches between the live ticker and the league table on the match screen.
/// </summary>
public class TacticBoard_LeagueTickerNavigation : MonoBehaviour
{
    public Toggle LeagueToggle, TickerToggle;
    public GameObject TickerPanel, LeaguePanel;

    // Start is called before the first frame update
    void Start()
    {
        TickerToggle.onValueChanged.AddListener(delegate {
            TickerPanel.SetActive(TickerToggle.isOn);
        });
        LeagueToggle.onValueChanged.AddListener(delegate {
            LeaguePanel.SetActive(LeagueToggle.isOn);
        });

        // if there is no league game today, hide toggle
        if (GameManager.Instance.Calendar.GetCurrentDate().Event != EventDefinitions.Season.MatchLeague)
        {
            TickerToggle.isOn = true;
            LeagueToggle.gameObject.SetActive(false);
            TickerToggle.GetComponent<HorizontalLayoutGroup>().childAlignment = TextAnchor.MiddleCenter;
        }
    }
}
