/*
 * Root of the editor screen. It holds the prefabs the editor views instantiate, the breadcrumb
 * labels, and the single active view. SetCurrentView replaces that view by destroying it through
 * Pool and instantiating a new copy under this transform. Views find this instance through the
 * start menu state, take their prefabs from it, and register their back buttons with
 * SetButtonBack. On Start it opens the data set selection view and fades the canvas group in from
 * zero alpha.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class EditorGUI : MonoBehaviour
{
    public Button ButtonBack;

    public GameObject NewLeagueButton;
    public GameObject ClubEditPopup;
    public GameObject ClubCellPrefab;
    public GameObject ClubEditViewPrefab;
    public GameObject CountryListCellPrefab;
    public GameObject DataSetCellPrefab;
    public GameObject DataSetSelectionView;
    public GameObject EditorHUBView;
    public GameObject KickerEditPopupPrefab;
    public GameObject KickerListCellPrefab;
    public GameObject LeagueCellPrefab;
    public GameObject LeagueEditViewPrefab;
    public GameObject ListSortingPrefab;
    public GameObject CurrentView;
    public GameObject BreadCrumDataSet;
    public GameObject BreadCrumLeague;
    public GameObject BreadCrumClub;
    
    public Transform Anchor;

    /// <summary>
    /// Index of the last clicked country cell; EditorHUBGUI reopens it on each Start, so it must
    /// stay within that view's 20 country cells.
    /// </summary>
    public int SelectedCountryID;

    public CanvasGroup EditorCanvasGroup;

    public GameObject GetCurrentView()
    {
        return CurrentView;
    }

    /// <summary>
    /// Each breadcrumb setter writes to the first TextMeshProUGUI found among the crumb's children.
    /// </summary>
    public void SetDataSetBC(string DataSetName)
    {
        BreadCrumDataSet.GetComponentInChildren<TextMeshProUGUI>().text = DataSetName;
    }

    public void SetLeagueBC(string LeagueName)
    {
        BreadCrumLeague.GetComponentInChildren<TextMeshProUGUI>().text = LeagueName;
    }

    public void SetClubBC(string ClubName)
    {
        BreadCrumClub.GetComponentInChildren<TextMeshProUGUI>().text = ClubName;
    }

    public void SetCurrentView(GameObject NewView)
    {
        // The old view is removed first, and the new view is a fresh instance of the prefab, so
        // nothing in the previous view carries over.
        Pool.Destroy(CurrentView);
        CurrentView = Instantiate(NewView, transform);
    }

    /// <summary>
    /// Invokes the button's click listeners as if the user had pressed it.
    /// </summary>
    public void SetLastSelectedCountry(Button nation)
    {
        nation.onClick.Invoke();
    }

    /// <summary>
    /// Listeners are added, not replaced, so registering the same button twice makes one press run
    /// both actions; ButtonBack keeps the last button passed in.
    /// </summary>
    public void SetButtonBack(Button newBack, GameObject ReturnTo = null)
    {
        ButtonBack = newBack;

        // Without a target, back leaves the editor: the canvas fades out and the start menu state
        // machine switches to its start state.
        if (ReturnTo == null)
        {
            ButtonBack.onClick.AddListener(() =>
            {
                StartCoroutine(CanvasAnimation.FadeOutAndSwitchTo(
                    GetComponent<CanvasGroup>(),
                    SMUtils.Select<StartMenuProcessor>(),
                    StateMachines.MainGUIStates.ShowStartMenuStart.Instance));
            });
        }
        else
        {
            ButtonBack.onClick.AddListener(() =>
            {
                SetCurrentView(ReturnTo);
                // Returning to an earlier view resets the club and league breadcrumbs to their
                // placeholder labels.
                SetClubBC("Club");
                SetLeagueBC("League");
            });
        }
    }

    // Use this for initialization
    void Awake ()
    {
    }

    private void Start()
    {
        CurrentView = Instantiate(DataSetSelectionView, transform);

        EditorCanvasGroup = GetComponent<CanvasGroup>();
        // Alpha starts at zero so the fade-in coroutine begins from fully transparent.
        EditorCanvasGroup.alpha = 0;

        StartCoroutine(CanvasAnimation.FadeInCanvasGroups(
                    EditorCanvasGroup));
    }
    // Update is called once per frame
    void Update () {
    }
}
