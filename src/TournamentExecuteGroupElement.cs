/*
 * One row of a group table. It holds a club, its group and a Points record, and renders the name,
 * logo, rank and three point values. Init shares the caller's Points object, RefreshStats
 * overwrites its fields from given data, and Copy swaps in another club with a fresh Points copy
 * while the rank label stays unchanged.
 */
using UnityEngine;
using UnityEngine.UI;


public class TournamentExecuteGroupElement : MonoBehaviour
{
    [SerializeField]
    private Image _clubIcon;
    [SerializeField]
    private TMPro.TextMeshProUGUI _ranking;

    [SerializeField]
    private TMPro.TextMeshProUGUI _clubName;

    [SerializeField]
    private TMPro.TextMeshProUGUI _resultPoints;

    [SerializeField]
    private TMPro.TextMeshProUGUI _posPoints;

    [SerializeField]
    private TMPro.TextMeshProUGUI _negPoints;

    [SerializeField]
    private int _rankId = 0;

    [SerializeField]
    private Points _points;

    [SerializeField]
    private Club _club;
    private TournamentExecuteController.EGroupTyp _type;

    public Points GetPoints { get { return _points; } }
    public Club Club { get { return _club; } }
    public TournamentExecuteController.EGroupTyp Type { get { return _type; } }

    [System.Serializable]
    public class Points
    {
        public int PosPoints = 0;
        public int NegPoints = 0;
        public int Score = 0;

        public Points(int posPoints, int negPoints, int score)
        {
            PosPoints = posPoints;
            NegPoints = negPoints;
            Score = score;
        }
    }

    public void Init(TempTournamentData data, TournamentExecuteController.EGroupTyp type, int startId)
    {
        _type = type;
        _rankId = startId;
        _club = data.Club;
        // This keeps the same Points instance as the data, so later changes to that data also
        // change this row's values until Copy replaces it.
        _points = data.Points;
        InitGui();
    }

    public void RefreshStats(TempTournamentData data)
    {
        _points.PosPoints = data.Points.PosPoints;
        _points.NegPoints = data.Points.NegPoints;
        _points.Score = data.Points.Score;
        SetGUIPoints();
    }

    public void Copy(Club club, Points points)
    {
        _club = club;
        // A new instance ends sharing with the source data, so reordering rows cannot leave two
        // rows holding one Points object.
        _points = new Points(points.PosPoints, points.NegPoints, points.Score);
        SetGUIPoints();
        SetGUIClub(_club);
    }

    private void SetGUIPoints()
    {
        _resultPoints.text = _points.Score.ToString();
        _posPoints.text = _points.PosPoints.ToString();
        _negPoints.text = _points.NegPoints.ToString();
    }

    private void SetGUIClub(Club club)
    {
        _clubName.text = club.Name;
        _clubIcon.sprite = club.TeamLogo;
    }

    private void InitGui()
    {
        SetGUIClub(_club);
        // The point labels start at zero whatever the passed Points hold.
        _negPoints.text = "0";
        _posPoints.text = "0";
        _resultPoints.text = "0";
        _ranking.text = _rankId.ToString();
    }
}
