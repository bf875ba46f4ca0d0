/*
 * Shows the assigned club's name after a localized label, plus its logo; with no club it clears
 * the text and hides logo, gradient and parent.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TicketViewNextEnemyGUI : MonoBehaviour
{
	public Club Club;
	[SerializeField]
	private TextMeshProUGUI ClubName = null;

	[SerializeField]
	public Image ClubLogo = null;

	[SerializeField]
	public Image Gradient = null;

	[SerializeField]
	private CanvasGroup canvasgroup;



	public void InitializeGUI()
	{
		if (Club != null)
		{
			ClubName.text = SettingsService.GetLocalizedWord("NextEnemy") + ": " + Club.Name;
			ClubLogo.sprite = Club.TeamLogo;
		}
		else
		{
			ClubName.text = "";
			ClubLogo.gameObject.SetActive(false);
			Gradient.gameObject.SetActive(false);
			// Hiding the parent takes the whole surrounding panel out of view.
			transform.parent.gameObject.SetActive(false);
		}
	}
}
