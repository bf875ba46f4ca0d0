/*
 * Holds a match status display's score and club name texts, two hidden integer scores and a
 * growing flag, with no behaviour of its own.
 */
using StateMachines.GuiStates;
using TMPro;
using UnityEngine;

public class MatchStatusCell : MonoBehaviour
    {
        public TextMeshProUGUI MatchScore;
        public TextMeshProUGUI MatchScoreHomeTeam;
        public TextMeshProUGUI MatchScoreAwayTeam;
        [HideInInspector]
        public int ScoreTeamA;
        [HideInInspector]
        public int ScoreTeamB;
        public TextMeshProUGUI MatchClubAName;
        public TextMeshProUGUI MatchClubBName;
        public bool TextIsGrowing;
        

   
    }
