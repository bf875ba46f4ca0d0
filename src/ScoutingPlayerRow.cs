/*
 * Fills one scouting player row from a ScoutingPlayerRowData. SetData writes each value into its
 * cell component, then moves the player's portrait object under this row and rebinds the row's
 * button to the data's callback. The row remembers the portrait it last took, so when the row is
 * reused, that portrait goes back to a holder before the new one is placed.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ScoutingPlayerRow : MonoBehaviour, DataUI<ScoutingPlayerRowData> {

    public Image Border;
    public CellComponentText CCPosition;
    public CellComponentImage CCPlayerPortrait;
    public CellComponentText CCPlayerName;
    public CellComponentText CCAge;
    public CellComponentFlag CCFlag;
    public CellComponentText CCStrength;
    public CellComponentTalent CCTalent;
    public CellComponentText CCForm;
    public CellComponentText CCStamina;
    public CellComponentText CCFreshness;
    public CellComponentText CCMorale;
    public CellComponentImage CCMoraleIcon;
    public CellComponentText CCContractEnd;
    public CellComponentImage CCClubCrest;
    public CellComponentText CCContractAddition;
    public CellComponentText CCMarketworth;
    public CellComponentText CCExpiration;

    private RectTransform currentPortrait;

    public void SetData(ScoutingPlayerRowData data) {
        Border.color = data.borderColor;
        CCAge.SetText(data.age);
        CCPlayerPortrait.Image.sprite = data.playerPortrait;
        // The image is hidden when the sprite is null, so the row shows no empty image.
        CCPlayerPortrait.Image.enabled = data.playerPortrait != null;
        CCClubCrest.gameObject.SetActive(false);
        CCContractAddition.SetText(data.contractAddition);
        CCContractEnd.SetText(data.contractEnd);
        // The tooltip is updated only if the contract-addition cell carries a UIHoverToolTip;
        // otherwise the null-conditional skips the call.
        CCContractAddition.GetComponent<UIHoverToolTip>()?.UpdateToolTipText(data.contractAdditionTooltip);
        CCFlag.SetFlag(data.flagId);
        CCForm.SetText(data.form);
        CCFreshness.SetText(data.freshness);
        CCMarketworth.SetText(data.marketWorth);
        CCMorale.SetText(data.motivation);
        CCMoraleIcon.SetImage(data.motivationSprite);
        CCPlayerName.SetText(data.playerName);
        CCPosition.SetText(data.playerPosition);
        CCPosition.SetBackGroundColor(data.playerPositionColor);
        CCStamina.SetText(data.stamina);
        CCStrength.SetText(data.strength);
        CCTalent.SetTalent(data.talent, data.legendaryTalent);
        CCExpiration.SetText(data.expiration);

        SetPortrait(data);
        SetButtonAction(data);
    }

    private void SetButtonAction(ScoutingPlayerRowData data) {
        Button button = GetComponent<Button>();
        if (button != null) {
            // Clearing first leaves exactly one code-added click handler after the row is reused,
            // instead of stacking handlers from earlier data.
            button.onClick.RemoveAllListeners();
            button.onClick.AddListener(data.onButtonPress);
        }
    }

    private void SetPortrait(ScoutingPlayerRowData data) {
        // The portrait placed by the previous call goes to the new data's portraitHolder. On the
        // first call there is nothing to return.
        if (currentPortrait != null) {
            currentPortrait.SetParent(data.portraitHolder);
        }
        data.playerImage.SetParent(CCPlayerPortrait.Image.transform.parent);
        // Reset local transform properties to default
        data.playerImage.sizeDelta = Vector2.zero;
        // With zero sizeDelta and anchoredPosition, the portrait takes its anchors' size in the
        // new parent with no offset.
        data.playerImage.anchoredPosition = Vector2.zero;
        data.playerImage.gameObject.SetActive(true);
        currentPortrait = data.playerImage; 
    }
}
