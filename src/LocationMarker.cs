/*
 * Groups the UI pieces for one selectable region: its button, notification object and text, name
 * object, active-region marker, and the scouting area it stands for. The constructor only copies
 * each argument into its field.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public struct LocationMarker{
    public Button BtnRegion;
    public GameObject Notification;
    public TextMeshProUGUI NotificationText;
    public GameObject RegionName;
    public ScoutingArea.Area Area;
    public GameObject ActiveRegionMarker;

    public LocationMarker(Button region, GameObject notification, TextMeshProUGUI notificationTxt, GameObject regionName, 
        ScoutingArea.Area area, GameObject activeMarker) {
        BtnRegion = region;
        Notification = notification;
        NotificationText = notificationTxt;
        RegionName = regionName;
        Area = area;
        ActiveRegionMarker = activeMarker;
    }
}
