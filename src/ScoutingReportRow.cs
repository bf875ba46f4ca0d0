/*
 * Fills one scouting report row from a ScoutingReportRowData, copying its colour, texts and
 * portrait into the cells and rebinding the row's button to the data's callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoutingReportRow : MonoBehaviour, DataUI<ScoutingReportRowData> {
	
    public Image BackgroundImage;
    public CellComponentText CCDate;
    public CellComponentImage CCPortrait;
    public CellComponentText CCName;
    public CellComponentText CCTask;
    public CellComponentImage CCTaskIcon;
    public CellComponentText CCDuration;
    public CellComponentText CCCost;
    public CellComponentText CCResult;
    public CellComponentText CCExpiration;

    public void SetData(ScoutingReportRowData data) {
        BackgroundImage.color = data.backgroundImageColor;
        CCDate.SetText(data.date);
        CCCost.SetText(data.cost);
        CCDuration.SetText(data.duration);
        CCName.SetText(data.name);
        CCPortrait.SetImage(data.portait);
        CCExpiration.SetText(data.expiration);
        CCResult.SetText(data.result);
        CCTask.SetText(data.task);
        // Old code-added listeners are removed so that a reused row fires only the current data's
        // callback. The row needs a Button on the same object for these two calls.
        GetComponent<Button>().onClick.RemoveAllListeners();
        GetComponent<Button>().onClick.AddListener(data.onButtonPress);
    }
}
