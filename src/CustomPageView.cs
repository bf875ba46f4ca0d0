/*
 * Builds a table from data. DisplayEntries reads EntryLib, fills the legend from key -1 and spawns
 * a row for each integer key found from 0 upward, adding one text child per CustomCellContent. A
 * content with a CellAction becomes clickable text with a Button coloured from TextColors. Other
 * content becomes plain text with its own colour and font, plus an optional tooltip in the legend.
 * Spawned rows are kept in Cells so DeleteTable can remove them before the next build.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CustomPageView : MonoBehaviour
{
	//General
	public TextMeshProUGUI PageTitle;
	public DataTable ScrollTable;
	public Transform TableRect;
	public Transform Legend;
	public Color[] TextColors;
	public GameObject CustomCell;
	public GameObject CellContent;
	public GameObject CellContantDirectLink;

	public TMP_FontAsset FontAssetRegular;
	public TMP_FontAsset FontAssetBold;

	/// <summary>
	/// Default text colour for CustomCellContent when none is given.
	/// </summary>
	public static Color NormalTextColor = new Color(0.365f, 0.365f, 0.365f);
	/// <summary>
	/// Key -1 is the legend; keys from 0 up to Count-1 become rows, in key order.
	/// </summary>
	public Dictionary<int, CustomPageCellSettings> EntryLib = new Dictionary<int, CustomPageCellSettings>();
	public List<GameObject> Cells = new List<GameObject>();

	private void Start()
	{
	}
	private void Update()
	{

	}

	public void DisplayEntries()
	{
		if (EntryLib.ContainsKey(-1))
		{
			DisplayLegend(EntryLib[-1]);
		}

		// Count includes the -1 key and any gaps, so some keys are never reached. Example: keys
		// -1, 0, 1 and 2 give Count 4, x runs from 0 to 3 and rows 0, 1 and 2 are spawned. Keys
		// -1, 0 and 5 give Count 3, and only row 0 appears.
		for (int x=0;x < EntryLib.Count; x++)
		{
			if(EntryLib.ContainsKey(x))
				SpawnCell(EntryLib[x]);
		}

		ScrollTable.ScaleScrollTable(null, 0, RectTransform.Axis.Vertical, false, false);
	}

	private void SpawnCell(CustomPageCellSettings Data)
	{
		// Spawned rows are added to Cells so DeleteTable can remove them.
		Transform Entry = GUIUtilities.SpawnGUI(CustomCell, true, TableRect).transform;
		Cells.Add(Entry.gameObject);

		for (int x = 0; x < Data.Content.Count; x++)
		{
			AddCellContent(Entry, Data.Content[x]);
		}

		// The row's layout and background come from its settings and are applied after its content
		// is added.
		HorizontalLayoutGroup group = Entry.GetComponent<HorizontalLayoutGroup>();
		group.childControlHeight = Data.ControlSizeHeight;
		group.childControlWidth = Data.ControlSizeWidth;
		group.childForceExpandHeight = Data.ForceExpandHeight;
		group.childForceExpandWidth = Data.ForceExpandWidth;
		Entry.GetComponent<Image>().color = Data.CellColor;
	}

	private void DisplayLegend(CustomPageCellSettings Data)
	{
		for (int x = 0; x < Data.Content.Count; x++)
		{
			AddCellContent(Legend, Data.Content[x], true);
		}

		HorizontalLayoutGroup group = Legend.GetComponent<HorizontalLayoutGroup>();
		group.childControlHeight = Data.ControlSizeHeight;
		group.childControlWidth = Data.ControlSizeWidth;
		group.childForceExpandHeight = Data.ForceExpandHeight;
		group.childForceExpandWidth = Data.ForceExpandWidth;
	}

	private void AddCellContent(Transform targetCell, CustomCellContent CustomContent, bool isHeader = false)
	{
		TextMeshProUGUI currentTxt;
		if (CustomContent.CellAction != null)
		{
			// Link content uses the link prefab, and its DirectLinksTextHover colour swap is
			// switched off.
			currentTxt = GUIUtilities.SpawnGUI(CellContantDirectLink, true, targetCell).GetComponent<TextMeshProUGUI>();
			if (currentTxt.gameObject.GetComponent<DirectLinksTextHover>() != null)
			{
				currentTxt.gameObject.GetComponent<DirectLinksTextHover>().enabled = false;
			}

			Button TableButton = currentTxt.gameObject.AddComponent(typeof(Button)).GetComponent<Button>();
			var buttonNav = TableButton.navigation;
			buttonNav.mode = Navigation.Mode.None;
			TableButton.navigation = buttonNav;

			ColorBlock colors = TableButton.colors;
			// TextColors needs at least four entries, used in order as normal, highlighted,
			// pressed and disabled.
			colors.normalColor = TextColors[0];
			colors.highlightedColor = TextColors[1];
			colors.pressedColor = TextColors[2];
			colors.disabledColor = TextColors[3];
			TableButton.colors = colors;

			// Link text keeps the prefab's colour and font; textColor and Bold apply only to plain
			// content.
			TableButton.onClick.AddListener(()=> CustomContent.CellAction());
			
		}
		else
		{
			currentTxt = GUIUtilities.SpawnGUI(CellContent, true, targetCell).GetComponent<TextMeshProUGUI>();
			// Only legend cells get a tooltip, and only when ToolTipText is non-empty.
			if (isHeader && CustomContent.ToolTipText != string.Empty)
			{
				currentTxt.gameObject.AddComponent<UIHoverToolTip>();
				currentTxt.gameObject.GetComponent<UIHoverToolTip>().UpdateToolTipText(CustomContent.ToolTipText);
			}

			currentTxt.color = CustomContent.textColor;
			currentTxt.font = CustomContent.Bold ? FontAssetBold : FontAssetRegular;
		}

		currentTxt.text = CustomContent.Content;
		// A tooltip on the target cell itself is overwritten by each content in turn, so the last
		// content's tooltip text remains.
		if(targetCell.gameObject.GetComponent<UIHoverToolTip>() != null)
		{
			targetCell.gameObject.GetComponent<UIHoverToolTip>().UpdateToolTipText(CustomContent.ToolTipText);
		}
		currentTxt.alignment = CustomContent.ContentAlignment;
		currentTxt.verticalAlignment = VerticalAlignmentOptions.Middle;
		// ContentWidth sets the width directly, and the prefab's height is kept.
		currentTxt.GetComponent<RectTransform>().sizeDelta = new Vector2(CustomContent.ContentWidth, currentTxt.GetComponent<RectTransform>().sizeDelta.y);
	}

	/// <summary>
	/// Legend children are not stored in Cells, so DeleteTable leaves them in place.
	/// </summary>
	public void DeleteTable()
	{
		for(int x=Cells.Count - 1; x >= 0; x--)
		{
			GUIUtilities.DestroyGUI(Cells[x]);
		}
		Cells.Clear();
	}
}

public class CustomPageCellSettings
{
	public List<CustomCellContent> Content = new List<CustomCellContent>();
	public Color CellColor;
	public bool ControlSizeWidth;
	public bool ControlSizeHeight;
	public bool ForceExpandWidth;
	public bool ForceExpandHeight;

	/// <summary>
	/// By default the width is controlled and the height is not, both directions expand, and the
	/// background is white.
	/// </summary>
	public CustomPageCellSettings(List<CustomCellContent> content, bool ctrlSizeWidth = true, bool ctrlSizeHeight = false,
		bool forceExpandWidth = true, bool forceExpandHeight = true, Color? cellColor =null)
	{
		CellColor = cellColor ?? Color.white;
		ControlSizeWidth = ctrlSizeWidth;
		ControlSizeHeight = ctrlSizeHeight;
		ForceExpandWidth = forceExpandWidth;
		ForceExpandHeight = forceExpandHeight;
		Content = content;
	}
}

public class CustomCellContent
{
	public string Content;

	public string ToolTipText;
	public TextAlignmentOptions ContentAlignment;
	public int ContentWidth;
	public Color textColor;
	public System.Action CellAction;
	public bool Bold;

	/// <summary>
	/// The width is stored as given. A missing colour falls back to NormalTextColor, and an empty
	/// tooltip means no tooltip is added in the legend.
	/// </summary>
	public CustomCellContent(string content, int cWidthPercent, TextAlignmentOptions cAlignment = TextAlignmentOptions.MidlineLeft, Color? txtColor = null, 
		System.Action customAction = null, bool bold = false, string toolTipText = "")
	{
		Content = content;
		ToolTipText = toolTipText;
		textColor = txtColor ?? CustomPageView.NormalTextColor;
		ContentAlignment = cAlignment;
		ContentWidth = cWidthPercent;
		CellAction = customAction;
		Bold = bold;
	}
}
