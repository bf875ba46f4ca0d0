/*
 * Holds four inspector-assigned color assets: GUI colors, two color plates used for jerseys and
 * graphs, and jersey swatch colors. Each is exposed through a property that runs Verify with the
 * field's name.
 */
using UnityEngine;

public class ColorConfigs : MonoBehaviour
{
	#region Fields

	[SerializeField]
	private GUIColors guiBase;

	[SerializeField]
	private ColorPlate jerseyBase;

	[SerializeField]
	private JerseySwatchColors jerseySwatch;

	[SerializeField]
	private ColorPlate graphBase;

	#endregion

	#region Properties

	public GUIColors GuiBase { get { return guiBase.Verify("guiBase"); } }

	public ColorPlate JerseyBase { get { return jerseyBase.Verify("jerseyBase"); } }

	public JerseySwatchColors JerseySwatch { get { return jerseySwatch.Verify("jerseySwatch"); } }

	public ColorPlate GraphBase { get { return graphBase.Verify("graphBase"); } }

	#endregion
}
