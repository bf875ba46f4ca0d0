/*
 * Runs an animated knockout-cup draw in a popup. RealInitializeGUI chooses the animation mode,
 * colours and title. It then passes the pairings to SetAllPairings, which flattens them into
 * allTeams (home then away for each match) and creates one team entry per club. The Draw coroutine
 * walks allTeams two at a time. For each pair it adds a small pair row, optionally shuffles and
 * blinks the entries, and slides large logos in through DriveBy. Afterwards it shows either the
 * user's own pairing or an elimination panel. The speed and instant fields are shared state: the
 * slider, NextButton and InitializeDisplayValues change them, and Draw reads them on every pair;
 * ResetKoDrawGUI clears the lists and panels between uses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using static GameDesignData;
using LeaguesV2;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

/// <summary>
/// This is the official Ko Draw to decide who will play against the User's team
/// It is created with animations so that it is exciting for the user
/// </summary>
public class KoDrawGUI : MonoBehaviour, IPopUp, IPopupCloseByEscape
{
    /// <summary>
    /// Variables: teamOne and teamTwo are the two logos which will appear with the first and second pair
    /// teamOneStartposition/teamTwoStartPosition are the desired the point where the teams start from
    /// Footer: Prefab to go ahead to the next screen
    /// Teamspanel is the panel which shows the not drawn teams
    /// Allpairs is the Panel with the already drawn pairs
    /// TeamPrefab is a Prefab with the Logo, the Name and the League of the club
    /// PairTeam is the Prefab of a pair which shows two Teams next to each other with their logos
    /// Speed is the time the Draw takes for one animation
    /// allTeams is a list of all teams in order: first team1, then team 2 ...
    /// </summary>
    [SerializeField] GameObject teamOne;
    [SerializeField] GameObject teamTwo;
    [SerializeField] GameObject teamOneStartPosition;
    [SerializeField] GameObject teamTwoStartPosition;    
    [SerializeField] GameObject footer;
    [SerializeField] GameObject teamsPanel;
    [SerializeField] GameObject allPairs;    
    [SerializeField] GameObject teamPrefab;
    [SerializeField] GameObject pairTeam;
    [SerializeField] Button NextButton;
    [SerializeField] TextMeshProUGUI NextbuttonText;
    [SerializeField] Slider SpeedSlider;
    [SerializeField] Image StopWatch;

    [SerializeField] Sprite Slow; 
    [SerializeField] Sprite Medium; 
    [SerializeField] Sprite Fast; 
    [SerializeField] Sprite Instant;

    [SerializeField] Image BorderDraw;
    [SerializeField] Image BorderResult1;
    [SerializeField] Image BorderResult2;

    [SerializeField] GameObject Pair;

    public TextMeshProUGUI TitleText;

    [SerializeField] GameObject Dropshadow;

    [SerializeField] GameObject UserClubEliminatedPanel;

    private float groupCellHeight;
    private float groupCellWidth;
    private float teamCellHeight;
    private float allTeamsHeight;
    private float allTeamsCellWidth;
    private float pairHeight;
    private float width;
    private float height;
    private float columnCount;

    private bool myGroup;
    /// <summary>
    /// Duration in seconds of one DriveBy slide, not a velocity.
    /// </summary>
    public float SmoothSpeed = 0.3f;
    public float MaxSpeed = 10000f;

    /// <summary>
    /// Base step time in seconds. Shuffle and Blink use speed/2 per phase, and the pause after each
    /// pair is speed*10, so 0.1 gives a 1 second pause. At 0, shuffling and blinking are skipped.
    /// </summary>
    private float speed = 0.1f;
    /// <summary>
    /// True until the user's pair has been drawn, so that pair is forced to the 0.1 pace only once;
    /// slider settings 2 and 3 set it back to true.
    /// </summary>
    private bool groupCheck;

    /// <summary>
    /// Raised while Shuffle runs; DrawingAnimation waits for it to drop.
    /// </summary>
    private bool shuffling;

    private bool blinking;
    private Vector2 yVelocity;
    /// <summary>
    /// When set, Draw only builds the small pair rows, with no animation, logos or pause; nothing
    /// in OnSpeedChange clears it, only ResetKoDrawGUI.
    /// </summary>
    private bool instant;
    /// <summary>
    /// Home and away clubs of each match sit at consecutive even and odd indices, and
    /// allTeamObjects keeps the same index order even though createTeam shuffles their positions in
    /// the panel.
    /// </summary>
    private List<Club> allTeams;
    private List<GameObject> allTeamObjects;

    List<LeaguesV2.IMatch> allPairingsList;

    List<Club> firstClubs;

    List<Club> secondClubs;

    private Color defaultColor;
    private Color enemyColor;
    private Color userColor;
    /// <summary>
    /// Team entries created for the user's club and its opponent, compared against in Shuffle and
    /// Blink to pick colours.
    /// </summary>
    private GameObject userTeam, enemyTeam;
    private Club enemyClub, userClub;
    /// <summary>
    /// The large logo object (teamOne or teamTwo) currently showing the home and away club, hidden
    /// again after each pair's pause.
    /// </summary>
    private GameObject homeTeamPair;
    private GameObject awayTeamPair;
    private bool isUserHomeMatch;

    /// <summary>
    /// Becomes true on the first animated display, so any later display runs in instant mode.
    /// </summary>
    private bool wasAlreadyDisplayed = false;

    public PopUpManager Manager { get; set; }

    public void SetAllPairings(List<LeaguesV2.IMatch> allPairings)
    {
        allPairingsList = allPairings;

        // foreach casts each IMatch to Match, so an element of any other type throws
        // InvalidCastException; the lists are appended to, not cleared, which is why
        // ResetKoDrawGUI must run between draws.
        foreach(LeaguesV2.Match match in allPairingsList)
        {
            firstClubs.Add(match.HomeClub);
            secondClubs.Add(match.AwayClub);
            allTeams.Add(match.HomeClub);
            allTeams.Add(match.AwayClub);
        }

        // Creates the entries in allTeams order, keeping allTeamObjects[i] paired with
        // allTeams[i].
        InitAllTeams();
    }


    // This is the Main Coroutine of the Ko Draw
    IEnumerator Draw()
    {

        userClub = GameManager.Instance.GetClubOfCurrentUser();
        enemyClub = null;
        var childCount = allTeams.Count;

        groupCheck = true;
        // childCount is taken from allTeams once before the loop, so panel children destroyed during the draw do
        // not shorten it; it must be even or allTeams[i + 1] goes out of range.
        for (int i = 0; i < childCount; i += 2)
        {
            // Stays 0 except for the user's pair, where it saves the chosen speed so it can be
            // restored afterwards.
            var oldSpeed = 0f;
            var team0 = allTeams[i];
            var team1 = allTeams[i + 1];

            var team0Object = allTeamObjects[i];
            var team1Object = allTeamObjects[i + 1];

            // The user's pair is forced to a speed of 0.1 even in fast or no-animation slider
            // modes, and it fixes which club is the opponent and whether the user plays at home.
            if (team0 == userClub || team1 == userClub)
            {
                if (groupCheck)
                {
                    myGroup = true;
                    oldSpeed = speed;
                    speed = 0.1f;
                    enemyClub = team0 == userClub ? team1 : team0;
                    isUserHomeMatch = team0 == userClub;
                }
            }
            // In instant mode only the row is added; the team entries stay in the panel, which is
            // hidden after the loop.
            if(instant)
            {
                createSmallPair(team0Object, team1Object);
            }
            else
            {
                createSmallPair(team0Object, team1Object);

                // With speed 0 the shuffle and blink are skipped, but the large logos still slide
                // in.
                if (speed > 0)
                {
                    yield return DrawingAnimation(team0Object);
                }
                
                yield return PrepareAndShowDrawnClub(team0Object, true);

                if (speed > 0)
                {
                    yield return DrawingAnimation(team1Object);
                }

                yield return PrepareAndShowDrawnClub(team1Object, false);
                    
                // With speed 0.15 this waits 1.5 seconds.
                yield return new WaitForSeconds(speed*10);

                homeTeamPair.SetActive(false);
                awayTeamPair.SetActive(false);
                // Immediate destruction shifts the remaining entries' sibling indices down at
                // once, which Shuffle relies on when it reads the next drawn entry's index.
                DestroyImmediate(team0Object);
                DestroyImmediate(team1Object);
            }

            // Restores the pre-pair speed and disarms groupCheck, so later pairs run at the user's
            // chosen pace.
            if (myGroup)
            {
                speed = oldSpeed;
                myGroup = false;
                groupCheck = false;
            }
        }
        // Swaps the remaining-teams panel for the list of drawn pairs.
        teamsPanel.SetActive(false);
        allPairs.SetActive(true);
        clearFooter();

        UpdateNextButton();
         
        // enemyClub is set only if the user's club appeared in one of the pairs.
        if (userClub != null && enemyClub != null)
        {
            // Fresh entries are created for both clubs because the drawn ones were destroyed;
            // enemyClub is already set, so createTeam records enemyTeam. They are then shown in
            // home/away order.
            createTeam(enemyClub);
            createTeam(userClub);
        
            yield return PrepareAndShowDrawnClub(isUserHomeMatch ? userTeam : enemyTeam, true);
            yield return PrepareAndShowDrawnClub(isUserHomeMatch ? enemyTeam : userTeam, false);
        
            BorderResult1.gameObject.SetActive(true);
            BorderResult2.gameObject.SetActive(true);
        }
        else
        {
            Pair.SetActive(false);
            
            UserClubEliminatedPanel.SetActive(true);
            var comp = UserClubEliminatedPanel.GetComponent<DrawClubEliminatedPanelLib>();
            comp.ClubLogo.overrideSprite = userClub?.TeamLogo;
            comp.ClubName.text = userClub?.Name;
            // The message depends on how far the club got in the national cup: if its reached
            // round is at least the current match index, it is told it does not take part in this
            // round, otherwise that it is not qualified.
            if (userClub.CurrentNatCup != null
                && userClub.CurrentNatCup.ClubReachedRound[userClub] >= userClub.CurrentNatCup.currentMatchIndex)
            {
                comp.DetailText.text = SettingsService.GetLocalizedPhrase("UserDoesNotParticipateInCurrentRound");
            }
            else
            {
                comp.DetailText.text = SettingsService.GetLocalizedPhrase("TeamIsNotQualified");
            }
        }
    }

    /// <summary>
    /// Shuffle flashes every entry that precedes the drawn one in the panel, and Blink then flashes
    /// the drawn entry itself.
    /// </summary>
    IEnumerator DrawingAnimation(GameObject team)
    {
        yield return StartCoroutine(Shuffle(team.transform.GetSiblingIndex()));
        
        yield return new WaitUntil(() => !shuffling);

        yield return StartCoroutine(Blink(team));
        
        yield return new WaitUntil(() => !blinking);
    }

    IEnumerator PrepareAndShowDrawnClub(GameObject team, bool home)
    {
        // Destroy only takes effect at the end of the frame, so the wait lets the layout group
        // removal finish before the logo is created.
        Destroy(team.GetComponent<HorizontalLayoutGroup>());
        yield return new WaitForEndOfFrame();
        if (home)
        {
            // createLargeLogo hands out teamOne while it is inactive, so the home club gets
            // teamOne and the away club gets teamTwo.
            homeTeamPair = createLargeLogo(team.GetComponent<KoDrawTeamLib>());
            yield return StartCoroutine(DriveBy(homeTeamPair));            
        }
        else
        {
            awayTeamPair = createLargeLogo(team.GetComponent<KoDrawTeamLib>());
            yield return StartCoroutine(DriveBy(awayTeamPair));
        }
    }

    IEnumerator Shuffle(int team)
    {
        shuffling = true;
        // Lerp with t = 1 returns its second colour, so each non-user entry turns enemyColor and
        // then back to default, while the user entry turns default and then back to its user
        // colour. A drawn index of 3 at speed 0.1 gives three flashes of 0.05 seconds each.
        for (var i = 0; i < team; i++)
        {
            var shuffleSpeed = speed / 2;
            var teamMarker = teamsPanel.transform.GetChild(i).GetComponent<Image>();
            if (teamMarker.gameObject == userTeam)
            {
                teamMarker.color = Color.Lerp(userColor, defaultColor, 1f);
                yield return new WaitForSeconds(shuffleSpeed);
                teamMarker.color = Color.Lerp(defaultColor, userColor, 1f);
            }
            else
            {
                teamMarker.color = Color.Lerp(defaultColor, enemyColor, 1f);
                yield return new WaitForSeconds(shuffleSpeed);
                teamMarker.color = Color.Lerp(enemyColor, defaultColor, 1f);
            }

            if (i + 5 > team)
            {
                shuffleSpeed = shuffleSpeed + 0.1f;
            }
        }
        shuffling = false;
    }

    private void clearFooter()
    {
        footer.SetActive(false);
        Dropshadow.SetActive(false);
    }

    public void ResetKoDrawGUI()
    {
        footer.SetActive(true);
        allTeams = new List<Club>();
        allTeamObjects = new List<GameObject>();
        allPairingsList = new List<LeaguesV2.IMatch>();
        firstClubs = new List<Club>();
        secondClubs = new List<Club>();
        instant = false;
        speed = 0.1f;
        // Destroy is deferred to the end of the frame, so the old children are still present for
        // the rest of this frame.
        foreach (Transform team in allPairs.transform)
        {
            Destroy(team.gameObject);
        }

        foreach (Transform team in teamsPanel.transform)
        {
            Destroy(team.gameObject);
        }
    }

    IEnumerator Blink(GameObject winner)
    {
        blinking = true;
        var isUser = winner == userTeam ? true : false;
        // Three on/off cycles, each lasting speed seconds in total, so 0.3 seconds at speed 0.1.
        // The user entry ends in its user colour and others end in default.
        for (int i = 3; i > 0; i--)
        {
            var teamMarker = winner.GetComponent<Image>();
            teamMarker.color = isUser ? defaultColor : enemyColor;
            yield return new WaitForSeconds(speed/2);
            teamMarker.color = isUser ? userColor : defaultColor;
            yield return new WaitForSeconds(speed/2);
        }
        blinking = false;
    }

    IEnumerator DriveBy(GameObject team)
    {
        var elapsedTime = 0f;
        float newPositionX;
        float startPositionX;
        // The team passed in is always teamOne or teamTwo. Its resting x becomes the destination,
        // and it is first moved to the matching start marker's x while keeping its y.
        if (team == teamOne)
        {
            newPositionX = teamOne.transform.localPosition.x;
            startPositionX = teamOneStartPosition.transform.localPosition.x;

        }
        else
        {
            newPositionX = teamTwo.transform.localPosition.x;
            startPositionX = teamTwoStartPosition.transform.localPosition.x;
        }

        team.transform.localPosition = new Vector3(startPositionX, team.transform.localPosition.y);

        while(elapsedTime < SmoothSpeed) {
            elapsedTime += Time.deltaTime;
            if (elapsedTime > SmoothSpeed)
            {
                elapsedTime = SmoothSpeed;
            }
            // Each frame lerps from the current position toward the destination with t =
            // elapsed/SmoothSpeed; clamping makes t reach exactly 1, so the slide ends on target.
            // Yielding a plain value waits one frame.
            yield return team.transform.localPosition = Vector2.Lerp(team.transform.localPosition, new Vector2(newPositionX, team.transform.localPosition.y), elapsedTime/SmoothSpeed);
        }
    }

    public void OnSpeedChange(Slider slider)
    {
        // The float slider value is compared to whole numbers 0 to 4; any value between them
        // matches no case and leaves the settings unchanged.
        switch (slider.value)
        {
            case 0:
                {
                    speed = 0.15f;
                    StopWatch.overrideSprite = Slow;
                    break;
                }

            case 1:
                {
                    speed = 0.1f;
                    StopWatch.overrideSprite = Medium;
                    break;
                }
                
            // Settings 2 and 3 set groupCheck again, so the user's pair is still slowed to 0.1 if
            // it has not been drawn yet.
            case 2:
                {
                    speed = 0.05f;
                    StopWatch.overrideSprite = Fast;
                    groupCheck = true;
                    break;
                }

            case 3:
                {
                    speed = 0;
                    groupCheck = true;
                    StopWatch.overrideSprite = Instant;
                    break;
                }

            // Sets instant, which lower slider settings cannot undo, and leaves the stopwatch
            // sprite unchanged.
            case 4:
                {
                    speed = 0;
                    instant = true;
                    break;
                }
        }
        
    }

    public void StartDraw()
    {
        StartCoroutine(Draw());
    }

    //Instantiate a new Team Panel
    private void createTeam(Club club)
    {
        var teamObject = Instantiate(teamPrefab, teamsPanel.transform).GetComponent<KoDrawTeamLib>();

        if (club.TeamLogo != null)
            teamObject.TeamLogo.overrideSprite = club.TeamLogo;
        teamObject.ClubName.text = club.Name;

        if (club.CurrentLeague != null)
        {
            // Shows the league type's numeric enum value, for example a Type value of 2 gives
            // "(2)".
            teamObject.League.text = "(" + (int)club.CurrentLeague.Type + ")";
        }
        else
        {
            teamObject.League.text = "";
        }

        allTeamObjects.Add(teamObject.gameObject);

        // Random.Range with ints excludes the maximum, so each new entry lands at a random index
        // below its own. The first entry, where Range(0, 0) returns 0, stays at index 0.
        var position = UnityEngine.Random.Range(0, allTeamObjects.Count - 1);

        teamObject.transform.SetSiblingIndex(position);

        if (club == GameManager.Instance.GetClubOfCurrentUser())
        {
            userTeam = teamObject.gameObject;
            teamObject.GetComponent<Image>().color = userColor;
        }
        else if (club == enemyClub)
        {
            enemyTeam = teamObject.gameObject;
        }
    }

    //Instantiate is the creation of a new gameobject
    private void createSmallPair(GameObject winner1, GameObject winner2)
    {
        // The clicked-on entries are cloned into a new row under allPairs; the originals stay in
        // the teams panel until Draw destroys them.
        var smallPair = Instantiate(pairTeam, allPairs.transform).GetComponent<KoDrawPairLib>();
        var small1 = Instantiate(winner1, smallPair.transform).GetComponent<KoDrawTeamLib>();
        var small2 = Instantiate(winner2, smallPair.transform).GetComponent<KoDrawTeamLib>();

        // sets the logos from the drawn teams
        small1.TeamLogo.overrideSprite = winner1.GetComponent<KoDrawTeamLib>().TeamLogo.overrideSprite;
        small2.TeamLogo.overrideSprite = winner2.GetComponent<KoDrawTeamLib>().TeamLogo.overrideSprite;

        // pads both Teams so that the Badge in the middle can be displayed there

        small1.Layoutgroup.padding.right = 30;

        var smallTeam1Background = small1.RedBackground.GetComponent<RectTransform>();
        smallTeam1Background.offsetMin = new Vector2(0, 0);
        smallTeam1Background.offsetMax = new Vector2(0, 0);

        var smallTeam2Background = small2.BlueBackground.GetComponent<RectTransform>();
        smallTeam2Background.offsetMin = new Vector2(0, 0);
        smallTeam2Background.offsetMax = new Vector2(0, 0);

        small1.ClubName.color = Color.white;
        small1.League.color = Color.white;
        small2.League.color = Color.white;

        small2.BlueBackground.SetActive(true);
        small1.RedBackground.SetActive(true);

        // Mirrors the second team's layout, with the logo last, the league first and the name
        // right-aligned, so the two teams face each other around the badge.
        small2.TeamLogo.transform.SetAsLastSibling();
        small2.League.transform.SetAsFirstSibling();
        small2.ClubName.alignment = TextAlignmentOptions.Right;
        small2.ClubName.color = Color.white;
        small2.Layoutgroup.padding.left = 30;
        small2.Layoutgroup.padding.right = small1.Layoutgroup.padding.left;
        small2.ClubName.margin = new Vector4(0, 0, small2.ClubName.margin.y, 0);

        // Instantiate new instances of Specsheels, as both visible small panel hide them from being clicked
        GUIManager.Instance.PopUpMgr.SetupClubSpecSheetButton(small1.Club, small1.Button);
        GUIManager.Instance.PopUpMgr.SetupClubSpecSheetButton(small2.Club, small2.Button);
        
        // Later siblings draw on top in Unity UI, so the badge sits above both teams and each
        // coloured background sits behind its team's content.
        smallPair.Badge.transform.SetAsLastSibling();
        small2.BlueBackground.transform.SetAsFirstSibling();
        small1.RedBackground.transform.SetAsFirstSibling();
    }

    private GameObject createLargeLogo(KoDrawTeamLib team)
    {
        // Uses teamOne while it is inactive and teamTwo otherwise, and fills the first Image and
        // first text found under the chosen object.
        var largePatnerTeam = teamOne.activeInHierarchy ? teamTwo : teamOne;
        largePatnerTeam.GetComponentInChildren<Image>().overrideSprite = team.TeamLogo.overrideSprite;
        largePatnerTeam.GetComponentInChildren<TextMeshProUGUI>().text = team.ClubName.text;
        largePatnerTeam.SetActive(true);
        return largePatnerTeam;
    }

    public void InitAllTeams()
    {
        foreach (var team in allTeams)
        {
            createTeam(team);
        }
    }

    private void Start()
    {
        
    }

    private void Awake()
    {
        this.allTeams = new List<Club>();
        this.allTeamObjects = new List<GameObject>();
        this.allPairingsList = new List<LeaguesV2.IMatch>();
        this.firstClubs = new List<Club>();
        this.secondClubs = new List<Club>();
        // Falls back to the GUI manager's popup manager when nothing has assigned one before
        // Awake.
        if (Manager == null)
        {
            Manager = GUIManager.Instance.PopUpMgr;
        }
        
        // During the draw, clicking NextButton switches the remaining pairs to instant mode.
        NextButton.onClick.AddListener(() =>
        {
            instant = true;
            speed = 0;
        });
    }

    private void UpdateNextButton()
    {
        // AddListener adds rather than replaces, so after the draw a click both sets instant mode
        // and despawns the popup.
        NextButton.onClick.AddListener(() =>
        {
            Manager.DespawnPopUp(PopUpManager.DisplayOption.None);
        });

        NextbuttonText.text = SettingsService.GetLocalizedWord("Next");

        // rebuild text resizing the button to the text that is now displayed
        LayoutRebuilder.ForceRebuildLayoutImmediate(this.NextButton.GetComponent<RectTransform>());
    }

    //this method can't have parameters as it is called by the implementing Popup Manager
    public void InitializeGUI()
    {
    }

    public void RealInitializeGUI(List<LeaguesV2.IMatch> pairings, string locaKey, bool wasShown = false, EventDefinitions.Season drawType = EventDefinitions.Season.FinalDrawAmCup)
    {
        // Stays 1 for draw types other than the two cup finals, which only log an exception. For
        // the finals the round is the total pairing count minus a fixed offset, so 20 pairings
        // with an offset of 5 give round 15.
        var currentRound = 1;
        var nationID = GameManager.Instance.GetClubOfCurrentUser().NationID;
        if (drawType == EventDefinitions.Season.FinalDrawAmCup)
        {
            //last x pairings are finals
            currentRound = GameManager.Instance.CompetitionMgr.theAMCup.GetAllPairings().Count - 5;
        }
        else if (drawType == EventDefinitions.Season.FinalDrawNatCup)
        {
            if (nationID == 27 || nationID == 45)
            {
                //last x pairings are finals
                currentRound = GameManager.Instance.CompetitionMgr.TheNatCup.GetAllPairings().Count - 6;
            }
            else
            {
                //last x pairings are finals
                currentRound = GameManager.Instance.CompetitionMgr.TheNatCup.GetAllPairings().Count - 5;
            }
        }
        else
        {
            Debug.LogException(new NotImplementedException("Only Draws for Nat and AM cup exist currently"));
        }

        // The display mode and colours must be set before SetAllPairings and StartDraw, because
        // createTeam applies userColor and Draw reads speed and instant right away.
        InitializeDisplayValues(wasShown);
        
        InitializeMarkingColors();
                
        TitleText.text = SettingsService.GetLocalizedText(locaKey, LocalizationManager.Category.Words) + ", " + NatCupRoundWordingUtil.GetNatCupRoundName(currentRound, nationID);
        
        SetAllPairings(pairings);

        StartDraw();    
    }

    private void InitializeMarkingColors()
    {
        defaultColor = Color.white;
        enemyColor = Color.red;
        userColor = GameDesignData.Colors.GuiBase.UserClub;
    }

    private void InitializeDisplayValues(bool wasShown)
    {
        // Only the first display that was not shown before animates; every other call switches to
        // instant mode and moves the slider to its last position.
        if (!wasAlreadyDisplayed && !wasShown)
        {
            wasAlreadyDisplayed = true;
        }
        else
        {
            instant = true;
            speed = 0;
            SpeedSlider.value = 4;
        }
    }
}
