/*
 * Dims the background and top-light images of a Toggle to 30% alpha when it is off and restores
 * full alpha when it is on, keeping each image's RGB.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Toggle))]
public class InboxFilterToggle : MonoBehaviour
{
	public Image BackgroundImage;
	public Image TopLightImage;
	public Image Icon;

	private Toggle thisToggle;

    void Start()
    {
		thisToggle = GetComponent<Toggle>();
		thisToggle.onValueChanged.AddListener(ChangeVisualState);
		// The listener only hears later changes, so the current isOn is applied once here.
		ChangeVisualState(thisToggle.isOn);
	}

    void ChangeVisualState(bool isOn)
    {
		if (isOn) {
			SetActiveColor(BackgroundImage);
			SetActiveColor(TopLightImage);
		} else {
			SetInactiveColor(BackgroundImage);
			SetInactiveColor(TopLightImage);
		}
	}

	void SetInactiveColor(Image image)
    {
		Color color = image.color;
		color.a = 0.3f;
		image.color = color;
	}

	void SetActiveColor(Image image)
    {
		Color color = image.color;
		color.a = 1.0f;
		image.color = color;
	}

	void Update()
	{
		
	}
}
