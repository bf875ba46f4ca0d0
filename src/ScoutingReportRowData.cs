/*
 * Carries what one scouting report row shows, mostly preformatted strings, plus its background
 * colour, portrait and click callback.
 */
using UnityEngine;
using UnityEngine.Events;

public class ScoutingReportRowData  {
	public Color backgroundImageColor;
    public string date;
    public string cost;
    public string duration;
    public string name;
    public Sprite portait;
    public string expiration;
    public string result;
    public string task;
    public UnityAction onButtonPress;
}
