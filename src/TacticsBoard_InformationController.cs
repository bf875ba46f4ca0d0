/*
 * Binds each toggle in Buttons to the panel at the same index in PanelList, so switching a toggle
 * on ends the previous panel, hides all panels, then starts and shows the chosen one. Start turns
 * on the second toggle and remembers the team panel. Update refreshes that panel's comparison once
 * per new match minute. It pushes the comparison to the GUI when at least 2 seconds have built up
 * since the last push, or at minute 90.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TacticsBoard_InformationController : MonoBehaviour {

    public List<TacticsBoard_InformationPanel> PanelList;
    public List<Toggle> Buttons;
    public TacticsBoard_InformationPanel CurActivPanel;

    private TacticsBoard_Team _teamPanel;
    private MatchEngineProcessor _mep;


    private int _lastUpdatedMinute;

    private void Start() {

        _mep = SMUtils.Select<MatchEngineProcessor>().Value;
        _lastUpdatedMinute = 0;


        for (var i = 0; i < Buttons.Count; i++) {

            if (PanelList.Count > i && PanelList[i] != null && Buttons[i] != null) {
                var panel = PanelList[i];
                var tempToggle = Buttons[i];
                // panel and tempToggle are copied per iteration so each listener captures its own
                // pair; the listener ignores the new value and reads toggle.isOn.
                tempToggle.onValueChanged.AddListener(a => ActivatePanel(panel,tempToggle));

                if (PanelList[i] is TacticsBoard_Team) {
                    _teamPanel = PanelList[i] as TacticsBoard_Team;
                }

            }
        }

        // Needs at least two buttons; setting isOn fires the listener, which activates the panel
        // bound at index 1.
        Buttons[1].isOn = true;
    }

    float counter;
    private void Update() {
        counter += Time.deltaTime;
        if (_lastUpdatedMinute != _mep.CurrentMinute) {
            _lastUpdatedMinute = _mep.CurrentMinute;
            _teamPanel.UpdateComparison(_mep);
            if (counter >= 2 || _mep.CurrentMinute == 90) {
                _teamPanel.SubmitComparisonDataToGUI();
                counter = 0;
            }
        }
    }


    /// <summary>
    /// Only a toggle turning on acts, so the old panel's OnEnd runs from the newly chosen toggle's
    /// callback. Reselecting the current panel skips OnEnd but calls OnStart again.
    /// </summary>
    private void ActivatePanel(TacticsBoard_InformationPanel panel, Toggle toggle) {
        if (toggle.isOn) {

            if (CurActivPanel != null && CurActivPanel != panel) {
                CurActivPanel.OnEnd();
            }
            DeactivateAllPanels();
            CurActivPanel = panel;
            CurActivPanel.OnStart();     
            panel.gameObject.SetActive(true);


        }
    }

    private void DeactivateAllPanels() {
        foreach (var panel in PanelList) {
            if (panel == null) continue;
            panel.gameObject.SetActive(false);
        }
    }


}
