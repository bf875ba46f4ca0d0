using UnityEngine;

/// <summary>
/// A PopUp which is instantiated and activated by the PopUpManager and may or may not have
/// buttons on it. 
/// </summary>
public interface IPopUp
{
	/// <summary>
	/// Gets or sets the back reference to the PopUpManager instance in GameManager
	/// </summary>
	/// <value>The manager.</value>
	PopUpManager Manager { get; set; }

	/// <summary>
	/// Initializes GUI elements and updates UI before first show / activation
	/// </summary>
	void InitializeGUI();
}
