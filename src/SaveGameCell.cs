/*
 * A row widget for one save game. Awake records the background's starting color and forwards
 * clicks from the load, row, delete and overwrite buttons to matching UnityEvents, so owners
 * subscribe to those events rather than to the buttons.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SaveGameCell : MonoBehaviour
{
    public Image Background;
    public Image Border;

    [HideInInspector]
    public Color defaultColor;

    public TextMeshProUGUI TxtSaveName;
    public TextMeshProUGUI TxtSaveDate;
    public TextMeshProUGUI TxtPlayerName;
    public GameObject EtcObject;
    public Button LoadGameButton;
    public Button EntireRowButton;
    public Button DeleteSaveButton;
    public Button OverWriteButton;
    public Color SelectedColor = Color.grey;
    public SaveGameSnippet SGSnippet;
    public CellComponentFlag flagIcon;
    public Image leagueIcon;
    public Image clubIcon;

    [HideInInspector]
    public int rowIndex;

    [HideInInspector]
    public UnityEngine.Events.UnityEvent OnSelected;
    [HideInInspector]
    public UnityEngine.Events.UnityEvent OnLoadClicked;
    [HideInInspector]
    public UnityEngine.Events.UnityEvent OnDeleteClicked;
    [HideInInspector]
    public UnityEngine.Events.UnityEvent OnOverWriteClicked;

    private void Awake()
    {
        // Captures whatever background color the prefab or scene gave the row at Awake time;
        // nothing in this class changes it afterwards.
        defaultColor = Background.color;
        LoadGameButton.onClick.AddListener(() =>
        {
            OnLoadClicked.Invoke();
        });

        // The whole-row button raises OnSelected, which OLD_SaveGameView uses to record the cell's
        // slot index.
        EntireRowButton.onClick.AddListener(() =>
        {
            OnSelected.Invoke();
        });

        DeleteSaveButton.onClick.AddListener(() =>
        {
            OnDeleteClicked.Invoke();
        });

        OverWriteButton.onClick.AddListener(() =>
        {
            OnOverWriteClicked.Invoke();
        });
    }
}
