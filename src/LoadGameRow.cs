/*
 * Holds one save-game row's labels, flag, images and buttons. LoadGameView fills a clone of it for
 * each save, wires its buttons, and sets RowIndex to the row's position in its sorted snippet
 * list.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class LoadGameRow : MonoBehaviour
{
    [HideInInspector]
    public int RowIndex;

    public TextMeshProUGUI SaveName;
    public TextMeshProUGUI SaveDate;
    public TextMeshProUGUI CoachName;
    public TextMeshProUGUI GameType;
    public TextMeshProUGUI Season;

    public CellComponentFlag CCFlag;

    public Image LeagueImage;
    public Image ClubImage;

    public Button LoadButton;
    public Button DeleteButton;
    public Button UpdateButton;

    public GameObject LoadButtonRoot;
    public GameObject DeleteButtonRoot;
    public GameObject UpdateButtonRoot;
}
