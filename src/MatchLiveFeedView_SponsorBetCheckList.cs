/*
 * Sponsor bet checklist step. Init creates the sponsor bet panel under the live ticker anchor and
 * registers it as SponsorAnchor. The step raises completion only when the panel fires
 * FinishedSponsorBet.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MatchLiveFeedView_SponsorBetCheckList : ACheckList
{
    [SerializeField] private SponsorBetGUI _sponsor;
    [SerializeField] private GameObject _sponsorBetPrefab;
    [SerializeField] private Button _button;

    public override string GetName()
    {
        return SettingsService.GetLocalizedText("LocalSponsor", LocalizationManager.Category.Words);
    }

    public override void Init()
    {
        _sponsor = Instantiate(_sponsorBetPrefab, SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef.LiveTickerGUI.LiveTickerAnchor.transform).GetComponent<SponsorBetGUI>();
        SMUtils.Select<MatchLiveFeedGUIProcessor>().Owner.GUIRef.gameObject.GetComponent<MatchLiveFeedView_CheckListBhvr>().SponsorAnchor = _sponsor.transform;
        _sponsor.FinishedSponsorBet += FinishedSponsorBet;
        _button.onClick.AddListener(ButtonPressed);
    }

    private void FinishedSponsorBet(object sender, EventArgs e)
    {
        OnCheckListCompletedEvent(new CheckListArgs(true));
    }

    private void ButtonPressed()
    {
        // Pressing the row does not complete the step; it blinks the panel's Image instead, and
        // Init must have run first so that _sponsor exists.
        StartCoroutine(GUIUtilities.AlphaBlink(_sponsor.GetComponent<Image>()));
    }
}
