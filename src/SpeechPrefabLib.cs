/*
 * Holds references and tuning lists for a speech screen: icon, score, name and strength for each
 * club, three choice button fields, and speech values and modifiers split by winning, draw and
 * losing. It has no logic; other code reads these lists and limits.
 */
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;
using UnityEngine;

public class SpeechPrefabLib : MonoBehaviour
{
    public Image GuestClubIcon;
    public TextMeshProUGUI GuestScore;
    public TextMeshProUGUI GuestName;
    public TextMeshProUGUI GuestStrength;
    public Image HomeClubIcon;
    public TextMeshProUGUI HomeScore;
    public TextMeshProUGUI HomeName;
    public TextMeshProUGUI HomeStrength;

    [Header("ButtonSettings")]
    public Button RejectSpeech;
    public SpeechButtonReferenz FirstButtonField;
    public SpeechButtonReferenz SecondButtonField;
    public SpeechButtonReferenz ThirdButtonField;
    public Button NextButton;
    [Header("SpeechParameters")]
    public List<StateMachines.MatchViewStates.SpeechValue> SpeechWinning;
    public List<StateMachines.MatchViewStates.SpeechValue> SpeechDraw;
    public List<StateMachines.MatchViewStates.SpeechValue> SpeechLosing;

    [Header("SpeechModifier - 0 Draw, 1 winning, 2 losing")]
    public List<SpeechModifier> DrawModifier;
    public List<SpeechModifier> WinningModifier;
    public List<SpeechModifier> LosingModifier;
    /// <summary>
    /// Defaults 25 and -10; nothing in this class applies them.
    /// </summary>
    public int DifficultUpperLimit = 25;
    public int DifficultLowerLimit = -10;
}
