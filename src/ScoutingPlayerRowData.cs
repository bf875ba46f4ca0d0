/*
 * Holds the values one scouting player row shows, mostly as ready-made strings and numbers. It
 * also holds the portrait object to move into the row, the click callback, and the holder that
 * gets the portrait back when the row is reused.
 */
using UnityEngine; 
using UnityEngine.Events;

public class ScoutingPlayerRowData {

    public Color borderColor;

    public string age;
    public Sprite playerPortrait;
    public Sprite clubCrest;
    public string contractAddition;
    public string contractEnd;
    public string contractAdditionTooltip;
    public int flagId;
    public string form;
    public int freshness;
    public string marketWorth;
    public int motivation;
    public Sprite motivationSprite;
    public string playerName;
    public string playerPosition;
    public Color playerPositionColor;
    public int stamina;
    public string strength;
    public int talent;
    public bool legendaryTalent;
    public string expiration;

    public RectTransform playerImage;
    public UnityAction onButtonPress;
    public Transform portraitHolder;

}
