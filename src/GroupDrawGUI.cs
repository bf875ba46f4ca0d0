/*
 * Shows an animated group draw in a popup. RealInitializeGUI flattens the groups into one club
 * list, CreateAllTeams builds a tile per club in a grid, and CreateGroupPairs builds one labelled
 * cell per group. StartDraw then runs DrawingAnimation, which moves tiles in blocks of four into
 * successive group cells. Awake must run before CreateAllTeams because it sets the grid height,
 * and OnSpeedChange changes the timing while the coroutine runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GroupDrawGUI : MonoBehaviour, IPopUp
{
    private float width = 1920f;
    private float height = 1080f;

    //objects
    public GameObject DrawPanel;
    public GameObject AllteamsContainer;
    public GameObject GroupPrefab;
    public GameObject GroupsContainer;
    public GameObject TeamPrefab;
    public GameObject Footer;

    public Button BackButton;

    //Locals
    private GameObject teamsPanel;
    private GameObject groupsPanel;

    private List<Club> teamsList = new List<Club>();
    private List<List<Club>> pairingList = new List<List<Club>>();

    private float groupCellHeight;
    private float groupCellWidth;
    private float teamCellHeight;
    private float allTeamsCellWidth;
    private float allTeamsHeight;

    private Sprite testTeamLogoSprite;
    private Sprite testTeamNationSprite;

    public PopUpManager Manager { get; set; }

    //Speed of the drawing
    private float speed = 1f;
    /// <summary>
    /// Tiles indexed by each club's position in the flattened list, not by creation order, so block
    /// i..i+3 holds one group's clubs when every group has four.
    /// </summary>
    private GameObject[] teamsArray;

    private int currentGroup;

    public void InitializeGUI()
    {
    }

    /// <summary>
    /// Takes the groups and runs the whole sequence in order: team tiles, group cells, then the
    /// animation.
    /// </summary>
    public void RealInitializeGUI(List<List<Club>> listOfGroups, string locaKey)
    {
        List<Club> allTeams = new List<Club>();

        foreach (List<Club> item in listOfGroups)
        {
            foreach (Club club in item)
            {
                allTeams.Add(club);
            }
        }

        CreateAllTeams(allTeams);
        CreateGroupPairs(listOfGroups);
        StartDraw();
    }

    /// <summary>
    /// Flattened index of the player's club; it stays 99 when no club matched.
    /// </summary>
    private int myTeamID = 99;

    private IEnumerator DrawingAnimation()
    {
        currentGroup = 0;

        int childCount = teamsList.Count;

        // Steps one group at a time. With 16 tiles, i runs 0, 4, 8, 12, and 12 is the final block.
        for (int i = 0; i < childCount; i += 4)
        {
            // By the last block every earlier tile has been reparented, so teamsPanel holds only
            // the last four. Taking child 0 four times moves them all, with no highlight and no
            // fade.
            if (i == childCount - 4)
            {
                for (int k = 0; k < 4; k++)
                {
                    teamsPanel.transform.GetChild(0).SetParent(groupsPanel.transform.GetChild(currentGroup).transform.GetChild(1));
                }
            }

            else
            {
                GameObject teamgo = teamsArray[i + 0];
                GameObject team1go = teamsArray[i + 1];
                GameObject team2go = teamsArray[i + 2];
                GameObject team3go = teamsArray[i + 3];

                // If the player's club is in this block and myGroup is set, the block runs at 2
                // seconds per step; for example, myTeamID 6 falls in block 4..7. Speed is restored
                // and myGroup cleared after the block.
                if (myTeamID >= i && myTeamID <= (i + 3) && myGroup)
                {
                    oldSpeed = speed;
                    speed = 2;
                }

                Image teamImage = teamgo.GetComponent<Image>();
                Image team1Image = team1go.GetComponent<Image>();
                Image team2Image = team2go.GetComponent<Image>();
                Image team3Image = team3go.GetComponent<Image>();

                // Turns the four tiles red one by one, waiting speed seconds after each; instant
                // skips this step.
                if (!instant)
                {
                    teamImage.color = Color.red;
                    yield return new WaitForSeconds(speed);
                    team1Image.color = Color.red;
                    yield return new WaitForSeconds(speed);
                    team2Image.color = Color.red;
                    yield return new WaitForSeconds(speed);
                    team3Image.color = Color.red;
                    yield return new WaitForSeconds(speed);
                }

                // Child 1 of a group cell is its team container, so the tiles join that group's
                // layout.
                teamImage.gameObject.transform.SetParent(groupsPanel.transform.GetChild(currentGroup).transform.GetChild(1));
                team1Image.gameObject.transform.SetParent(groupsPanel.transform.GetChild(currentGroup).transform.GetChild(1));
                team2Image.gameObject.transform.SetParent(groupsPanel.transform.GetChild(currentGroup).transform.GetChild(1));
                team3Image.gameObject.transform.SetParent(groupsPanel.transform.GetChild(currentGroup).transform.GetChild(1));

                teamImage.color = new Color(1, 1, 1, 0);
                team1Image.color = new Color(1, 1, 1, 0);
                team2Image.color = new Color(1, 1, 1, 0);
                team3Image.color = new Color(1, 1, 1, 0);

                yield return new WaitForSeconds(speed);

                currentGroup += 1;

                if (myTeamID >= i && myTeamID <= (i + 3) && myGroup)
                {
                    speed = oldSpeed;
                    myGroup = false;
                }
            }
        }
    }

    public void OnSpeedChange(Slider slider)
    {
        float sliderStep = slider.value;
        // Maps slider steps to seconds per step: 0 gives 2, 1 gives 1, 2 gives 0.2 and 3 gives 0.
        // Steps 2 and 3 also slow the player's group, and step 4 sets instant, which no case
        // clears again. Other values leave speed unchanged.
        switch (sliderStep)
        {
            case 0:
                speed = 2;
                break;

            case 1:
                speed = 1;
                break;

            case 2:
                speed = .2f;
                myGroup = true;
                break;

            case 3:
                speed = 0;
                myGroup = true;
                break;

            case 4:
                speed = 0;
                instant = true;
                break;
        }
    }

    private GameObject createTeam(Club club)
    {
        GameObject go = Instantiate(TeamPrefab, teamsPanel.transform);
        go.GetComponent<RectTransform>().sizeDelta = new Vector2(allTeamsCellWidth, teamCellHeight);

        // Prefab children are read by position: 0 is the logo image, hidden when the club has
        // none; 1 is the name text; 2 is the nation flag.
        Image flagImage = go.transform.GetChild(0).gameObject.GetComponent<Image>();
        if (club.TeamLogo != null)
        {
            flagImage.sprite = club.TeamLogo;
        }
        else
        {
            flagImage.gameObject.SetActive(false);
        }

        go.transform.GetChild(1).gameObject.GetComponent<TextMeshProUGUI>().text = club.Name;
        go.transform.GetChild(2).gameObject.GetComponent<Image>().overrideSprite = GameDesignData.Flags.GetFlag(club.Nation.ID);

        return go;
    }

    private bool myGroup;
    private bool instant;

    private void createGroup(int name)
    {
        GameObject group = Instantiate(GroupPrefab, groupsPanel.transform);
        // The letter comes from the group index: 0 gives A, 1 gives B.
        group.transform.GetChild(0).gameObject.GetComponentInChildren<TextMeshProUGUI>().text = SettingsService.GetLocalizedWord("Group") + " " + char.ConvertFromUtf32(65 + name);
        GameObject teamsContainer = group.transform.GetChild(1).gameObject;
    }

    public void CreateAllTeams(List<Club> allTeams)
    {
        teamsList = allTeams;
        teamsArray = new GameObject[teamsList.Count];

        // teamsList and teamsArray are already set even when this returns early for a missing
        // DrawPanel.
        if (DrawPanel == null)
        {
            Debug.Log("Build GUI first");
            return;
        }

        int childCount = teamsList.Count;
        teamsPanel = Instantiate(AllteamsContainer, DrawPanel.transform);
        allTeamsCellWidth = width / 4;
        // Rows of four share allTeamsHeight, which is 0.3 of 1080, or 324. So 16 clubs give 4 rows
        // of 81, each 480 wide.
        teamCellHeight = allTeamsHeight / (int)Math.Ceiling(childCount / 4.0);
        teamsPanel.GetComponent<GridLayoutGroup>().cellSize = new Vector2(allTeamsCellWidth, teamCellHeight);

        List<int> shuffledList = new List<int>();

        for (int i = 0; i < childCount; i++)
        {
            shuffledList.Add(i);
        }

        // Creates tiles in random order by drawing a remaining index on each pass. The grid's
        // sibling order is shuffled, while teamsArray keeps each tile at its club's index.
        for (int i = 0; i < childCount; i++)
        {
            int randomIndex = UnityEngine.Random.Range(0, shuffledList.Count);
            int value = shuffledList[randomIndex];
            if (teamsList[value] == myTeam)
            {
                Debug.Log("Null is true?!");
                myTeamID = value;
            }
            GameObject team = createTeam(teamsList[value]);
            teamsArray[value] = team;
            shuffledList.Remove(value);
        }

        teamsPanel.transform.SetSiblingIndex(1);
    }

    private Club myTeam;

    public void CreateGroupPairs(List<List<Club>> groupPairingList)
    {
        pairingList = groupPairingList;
        int childCount = pairingList[0].Count;

        if (DrawPanel == null)
        {
            Debug.Log("Build GUI first");
            return;
        }

        float cellHeightScaler = 0.55f;
        float groupsHeight = height * cellHeightScaler;

        // Groups share 0.55 of the height in rows of four; 8 groups give 2 rows of 297.
        groupCellHeight = groupsHeight / (int)Math.Ceiling(pairingList.Count / 4.0);
        groupCellWidth = width / 4;

        groupsPanel = Instantiate(GroupsContainer, DrawPanel.transform);
        GridLayoutGroup groups_rect = groupsPanel.GetComponent<GridLayoutGroup>();

        for (int i = 0; i < pairingList.Count; i++)
        {
            createGroup(i);
        }

        // Keeps the footer after the newly added panels in sibling order.
        Footer.transform.SetAsLastSibling();
    }

    public void StartDraw()
    {
        StartCoroutine(DrawingAnimation());
    }

    private void Awake()
    {
        // Sets the grid height that CreateAllTeams divides. Manager falls back to the global popup
        // manager when none was assigned.
        allTeamsHeight = height * 0.3f;
        if (Manager == null)
            Manager = GUIManager.Instance.PopUpMgr;

        BackButton.onClick.AddListener(delegate
        {
            Manager.DespawnPopUp();
        });
    }

    /// <summary>
    /// Holds the speed while the player's group runs slowly, and is restored after that block.
    /// </summary>
    private float oldSpeed = 1f;
}
