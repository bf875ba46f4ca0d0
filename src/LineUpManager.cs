/*
 * Holds the user's and the opponent's clubs for a match along with the opponent's line-up, which
 * SetClubs draws at random based on the opponent's play style. The user line-up getter reads the
 * current coach's selected line-up each time it is called.
 */
using UnityEngine;

public class LineUpManager
{
    private Club _userClub;

    private LineUp _userLineUp;

    private Club _enemyClub;

    private LineUp _enemyLineUp;

    public LineUp EnemyLineUp
    {
        get
        {
            return _enemyLineUp;
        }
        set
        {
            _enemyLineUp = value;
        }
    }

    public LineUp UserLineUp
    {
        get
        {
            return GameManager.Instance.GetCoachOfCurrentUser().PlayStyle.SelectedLineUp;
        }
        set
        {
            _userLineUp = value;
        }
    }

    public Club UserClub
    {
        get
        {
            return _userClub;
        }
        set
        {
            _userClub = value;
        }
    }

    public Club EnemyClub
    {
        get
        {
            return _enemyClub;
        }
        set
        {
            _enemyClub = value;
        }
    }

    /// <summary>
    /// True only when both clubs and the enemy line-up are set; the user line-up is not checked.
    /// </summary>
    public bool IsLineUpManagerInitialized()
    {
        return _userClub != null && _enemyClub != null && _enemyLineUp != null;
    }

    /// <summary>
    /// Clears every field that IsLineUpManagerInitialized checks, so it reports false afterwards.
    /// </summary>
    public void Reset()
    {
        _userClub = null;
        _enemyClub = null;
        _enemyLineUp = null;
    }

    public void SetClubs(Club userClub, Club enemyClub)
    {
        _userClub = userClub;
        _enemyClub = enemyClub;
        // A new enemy line-up is drawn on each call, so two calls for the same clubs can give
        // different line-ups.
        _enemyLineUp = Utils.KIHelper.GetRandomPlayStyleBasedLineUp(_enemyClub);

    }
}
