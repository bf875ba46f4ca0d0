/*
 * Groups Inspector references to one text input field and the left and right buttons beside it.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class InputFieldWithButtons : MonoBehaviour
{
	public TMP_InputField InputField;
	public Button LeftButton;
	public Button RightButton;
}
