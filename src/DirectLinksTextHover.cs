using TMPro;
using UnityEngine;

/// <summary>
/// Swaps the text to the hover colour on pointer enter and restores the saved colour on exit.
/// </summary>
public class DirectLinksTextHover : MonoBehaviour
{
	public TextMeshProUGUI text;
	public UIHover hoverScript;

	public Color color;
	private Color textColor;
	// Start is called before the first frame update
	void Start()
	{
		hoverScript.EnterAction = TextEnterAction;
		hoverScript.ExitAction = TextExitAction;
	}
	private void TextEnterAction()
	{
		// The current colour is saved on every enter, so a colour change made outside the hover is
		// still restored.
		textColor = text.color;
		text.color = color;
	}
	private void TextExitAction()
	{
		text.color = textColor;
	}
	// Update is called once per frame
	void Update()
	{

	}
}
