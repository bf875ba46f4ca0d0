/*
 * Generic warning popup whose close button defers to the cancel button when that button exists and
 * is active, and otherwise despawns the popup. After wiring this, Start runs three
 * developer-option routines in turn, each handed the active popup's WarningView.
 */
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WarningView : MonoBehaviour, IPopUp
{
	public TextMeshProUGUI TxtTitle;

	public TextMeshProUGUI TxtWarningText;

	public Button BtnAccept;

	public Button BtnCancel;

	public Button CloseButton;

	public PopUpManager Manager { get; set; }

	public void InitializeGUI()
	{
	}
	
	private IEnumerator Start()
	{
		this.CloseButton.onClick.AddListener(delegate
		{
			// The bool cast also treats a destroyed Unity object as absent.
			if ((bool)this.BtnCancel && this.BtnCancel.isActiveAndEnabled)
			{
				this.BtnCancel.onClick.Invoke();
				return;
			}
			GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None);
		});
		
		yield return DevOptions.AcceptKickerProlongsContractAfterGamesPlayed(GUIManager.Instance.PopUpMgr.ActivePopUp.GetComponent<WarningView>());
		yield return DevOptions.AcceptSuccessfulNegotiationPopUp(GUIManager.Instance.PopUpMgr.ActivePopUp.GetComponent<WarningView>());
		yield return DevOptions.AcceptTransferDecisionPopUp(GUIManager.Instance.PopUpMgr.ActivePopUp.GetComponent<WarningView>());
		yield return null;
	}
}
