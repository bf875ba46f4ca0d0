using System;
using TMPro;
using DorlaRen.UI.Animations;
using DorlaRen.Utility;
using UnityEngine;
using UnityEngine.UI;

using static Kicker.NewPositions;

// for transfer through search engine
public class TransferClubMiniMenu : MonoBehaviour {
    public DataTable LeagueClubMenuTable;
    public DataTable KickerDataTable;
    public ObjectPool KickerTablePool;
    public GameObject KickerTableObject;
    public GameObject KickerTableRow;

    public TableSortingHelperKickers SortingHelper;
    public GameObject KickerTableLegendFaker;


    [Header("Close Menu Buttons")]
    public Button BtnBack;                  // close out of entire screen
    public Button BtnCloseKickerTable;      // close out of table/option screen
    public RectTransform KTableButtonArrow; // duplicate of above, but changes rotation
    public Button BtnCloseOptionTable;      // close out of table/options screen
    public RectTransform OptionButtonArrow; // duplicate of above, but changes rotation



    public Button BtnToggleClublessKickers;
    public Image ClublessMarker;


    #region Header Setions

    [Header("Filter/Option Table Header Text")]
    public TextMeshProUGUI TxtListHeader;
    public CellComponentFlag CountryFlag;

    [Header("Fake Headers")]
    // Duplicate and placed on top of the above to show users what data these columns stand for
    public TextMeshProUGUI TxtListHeaderFake;
    public CellComponentFlag CountryFlagFake;

    public GameObject FakeOptionListLegend;

    #endregion


    #region Filter Table Variables

    [Header("Filter Object")]
    public TransferSearchKickerFilters Filter;

    #endregion

    #region Species Anims

    // sends option table to clubs
    public MoveTo OptionTableAnim;

    // sends kicker table to player
    public MoveTo KickerTableAnim;

    // fake boarders for each menu's correct theme color
    public GameObject FakeKickerBorder;
    public GameObject FakeOptionTableBorder;

    #endregion

    #region Species Cells

    // species for option table, duplicate of kicker table's objects
    public GameObject OptionTableRow;

    #endregion


    // set in adjust cell color: used to display football colors
    [HideInInspector]
    public Color defaultCellBGColor;

    public SliderToggle negotiable_toggle;
    public Color scheduledNegotiationColor = Color.green;
}
