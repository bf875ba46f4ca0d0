/*
 * Displays one watchlist player from a prepared ScoutingWatchlistRowData, which carries display
 * strings, colours, sprites, a click action and a portrait RectTransform. SetData copies each
 * value into its cell, then moves the supplied portrait into this row and rebinds the row button.
 * Portraits are moved, not copied. The row remembers the one it holds and parents it to the new
 * data's portraitHolder before adopting the new one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// used in the watchlist
/// </summary>
public class ScoutingWatchlistRow : MonoBehaviour, DataUI<ScoutingWatchlistRowData>
{
    public Image Border;
    public CellComponentText CCPosition;
    public CellComponentImage CCKickerPortrait;
    public CellComponentText CCKickerName;
    public CellComponentText CCSidePosition;
    public CellComponentText CCFootPreference;
    public CellComponentText CCAge;
    public CellComponentFlag CCNation;
    public CellComponentText CCStrength;
    public CellComponentText CCClubName;
    public CellComponentImage CCClubCrest;
    public CellComponentText CCContractEnd;
    public CellComponentText CCContractAdditions;
    public CellComponentText CCMarketworth;

    /// <summary>
    /// The portrait RectTransform currently parented into this row; null before the first SetData.
    /// </summary>
    private RectTransform currentPortrait;

    public void SetData(ScoutingWatchlistRowData data)
    {
        Border.color = data.borderColor;
        CCAge.SetText(data.age);
        CCClubCrest.SetImage(data.clubCrest);
        CCClubName.SetText(data.clubName);
        CCContractAdditions.SetText(data.contractAdditions);
        CCContractAdditions.GetComponent<UIHoverToolTip>()?.UpdateToolTipText(data.contractAdditionsTooltip);
        CCContractEnd.SetText(data.contractEnd);
        CCFootPreference.SetText(data.footPreference);
        CCKickerName.SetText(data.kickerName);
        CCMarketworth.SetText(data.marketWorth);
        CCNation.SetFlag(data.flag);
        CCPosition.SetText(data.position);
        CCPosition.SetBackGroundColor(data.positionBackground);
        CCSidePosition.SetText(data.sidePosition);
        CCStrength.SetText(data.strength);
        CCKickerPortrait.Image.sprite = data.playerPortrait;
        // The image is hidden when no sprite is given, so an empty sprite slot is not drawn.
        CCKickerPortrait.Image.enabled = data.playerPortrait != null;
        SetPortrait(data);
        SetButtonAction(data);
    }

    private void SetButtonAction(ScoutingWatchlistRowData data)
    {
        var button = GetComponent<Button>();
        if(button != null)
        {
            // Existing listeners are removed first, so a reused row fires only the newest data's
            // action.
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(data.onButtonPress);
        }
    }

    private void SetPortrait(ScoutingWatchlistRowData data)
    {
        // The previous portrait goes to the holder named in the new data, not necessarily to where
        // it came from.
        if (currentPortrait != null)
        {
            currentPortrait.SetParent(data.portraitHolder);
        }

        data.playerImage.SetParent(CCKickerPortrait.Image.transform.parent);
        // With zero sizeDelta, the portrait's size is whatever its anchors span in the new parent;
        // zero anchoredPosition removes any leftover offset.
        data.playerImage.sizeDelta = Vector2.zero;
        data.playerImage.anchoredPosition = Vector2.zero;

        data.playerImage.gameObject.SetActive(true);

        currentPortrait = data.playerImage;
    }
}

/// <summary>
/// A plain data carrier for SetData. playerImage is the portrait object moved into the row, and
/// portraitHolder is where the row's previous portrait is parked.
/// </summary>
public class ScoutingWatchlistRowData
{
    public Color borderColor;
    public int age;
    public Sprite clubCrest;
    public string clubName;
    public string contractAdditions;
    public string contractEnd;
    public string footPreference;
    public string kickerName;
    public string marketWorth;
    public int flag;
    public string position;
    public Color positionBackground;
    public string sidePosition;
    public string strength;
    public string contractAdditionsTooltip;
    public Sprite playerPortrait;
    public UnityAction onButtonPress;
    public RectTransform playerImage;
    public Transform portraitHolder;
}
