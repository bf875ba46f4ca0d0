/*
 * Holds inspector-assigned references to one configuration row's stage display, undo and buy
 * widgets, overlay, border and highlight colors; it has no logic of its own.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ConfigurationRowLib : MonoBehaviour
{
	public StageRowIcon Icon;
	public TextMeshProUGUI StageNameText;
	public TextMeshProUGUI StageBonusText;
	public Transform ContentAnchor;
	public Image StageImage;
	public CanvasGroup CanvasGroup;
	public Button Undo;
	public Image UpgradingImage;
	public TextMeshProUGUI ContentText;
	public RequireOverlayGUI RequiredOverlayGUI;

	public Color Default;
	public Color Selected;

	public GameObject Border;

	//BuyObjects
	[Header("BuyObjects")]
	public GameObject BuyButtonBackground;

	public Image Gradient;
	public Button BuyButton;
	public TextMeshProUGUI BuyCosts;
	public TextMeshProUGUI BuyTime;
	public TextMeshProUGUI BuyBoni;

	public GameObject BuyDetailContainer;
}
