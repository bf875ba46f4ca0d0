// Stand-in for the CUIColorPicker colour-picker script (a MonoBehaviour in the global namespace): the colour is kept
// and _onValueChange is called when it changes. No picker is drawn.
using System;
using UnityEngine;

public class CUIColorPicker : MonoBehaviour
{
	Color color = new Color(1f, 0f, 0f, 1f);

	public Action<Color> _onValueChange;

	public Color Color
	{
		get => color;
		set
		{
			if (color.r == value.r && color.g == value.g && color.b == value.b && color.a == value.a)
				return;
			color = value;
			_onValueChange?.Invoke(color);
		}
	}
}
