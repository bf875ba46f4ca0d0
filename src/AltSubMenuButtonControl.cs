/*
 * Shows one cup-phase menu at a time and highlights its button, pairing RefLists.Buttons and
 * RefLists.Menues by index. InitializeGUI wires every button first. It then opens either the
 * current phase or the last viewed one. Last, it records the menu ID that later button clicks use
 * to store the chosen phase.
 */
using StateMachines.GameMenuStates.StatisticsStates.CupCompetitionStates;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class AltSubMenuButtonControl : MonoBehaviour
{
    [SerializeField] private bool showCurrentCupPhase;
    public ButtonToMenuRef RefLists;

    private StateIDs MenuID;

    public void InitializeGUI(StateIDs id, int currentMatchDay, int lastViewedPhaseIndex)
    {

        AddButtonFunctionality();

        // With showCurrentCupPhase set, match day 1 opens index 0. Otherwise the stored index is
        // reopened, and either index must lie within the button list.
        if (showCurrentCupPhase)
        {
            CupPhaseSelection(currentMatchDay - 1);
        }
        else
        {
            CupPhaseSelection(lastViewedPhaseIndex);
        }

        MenuID = id;
    }

    private void SetLastViewedPhase(int index)
    {
        // Only StatsAmCup stores the phase; any other ID leaves it untouched.
        switch (MenuID)
        {
            case StateIDs.StatsAmCup:
                ShowAMCup.Instance.LastViewedPhase = index;
                break;
        }
    }

    private void AddButtonFunctionality()
    {
        for (int i = 0; i < RefLists.Buttons.Count; i++)
        {
            // Copies the loop variable so each listener keeps its own index instead of the final
            // loop value.
            int b = i;

            RefLists.Buttons[i].GetButton().onClick.AddListener(delegate
            {
                CupPhaseSelection(b);
                SetLastViewedPhase(b);
            });
        }
    }

    private void CupPhaseSelection(int index)
    {
        for (int a = 0; a < RefLists.Buttons.Count; a++)
        {

            // Every button gets the same active button, so all of them can update their highlight
            // at once.
            RefLists.Buttons[a].AskForActiveButton(RefLists.Buttons[index].GetButton());

            if (a == index)
                RefLists.Menues[a].SetActive(true);
            else
                RefLists.Menues[a].SetActive(false);
        }
    }
}
