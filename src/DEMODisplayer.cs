using UnityEngine;

/// <summary>
/// Reacts to the demo key codes from DevKeyBoardChecks; only code 1 has an effect, a log message.
/// </summary>
public class DEMODisplayer : MonoBehaviour
{
    private StadiumSceneManager mgr;
    private StadiumManager debugStadiumManager;

    // Use this for initialization
    void Start()
    {
        mgr = transform.GetComponent<StadiumSceneManager>();
    }

    // Update is called once per frame
    void Update()
    {
        switch (DevKeyBoardChecks.DemoSceneKeys())
        {
            case 1:
                Debug.Log("DEMOING SCENE");
                break;
            case 2:
                break;
            case 3:
                break;
            case 4:
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Tier00 to Tier03 preview every sector, the pitch and the scoreboard of the user's stadium at
    /// its first to fourth stage, blinking as previews do.
    /// </summary>
    public void DisplayTier00() { DisplayStage(1); }
    public void DisplayTier01() { DisplayStage(2); }
    public void DisplayTier02() { DisplayStage(3); }
    public void DisplayTier03() { DisplayStage(4); }

    private void DisplayStage(int stage)
    {
        StadiumSpace.Stadium stadium = GameManager.Instance.GetClubOfCurrentUser().Stadium;
        foreach (var sector in stadium.Sectors)
        {
            mgr.PreviewSector(sector.Value, sector.Key, stage);
        }
        mgr.SetFieldDisplay(stage);
        mgr.SetScoreboardDisplay(stage);
    }






}
