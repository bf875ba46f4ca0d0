/*
 * Shows one round's results. CupViewNat sets Round and IsCurrentMatchDay, then calls AddRow once
 * per pairing. Each setter reruns UpdateHeader, which writes the localized Results title and
 * colours the header graphic. Rows are spawned from a prefab under Container and get club names, a
 * score, winner and loser colours and alternating backgrounds.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CupWindowNat : MonoBehaviour
{
    #region Editor fields
    [SerializeField]
    private GameObject Container;
    [SerializeField]
    private GameObject CupRowPrefab;
    [SerializeField]
    private TextMeshProUGUI HeaderText;
    [SerializeField]
    private HeaderLayoutUpdate HeaderLayoutUpdater;
    [SerializeField]
    private Graphic HeaderGraphic;
    [SerializeField]
    private Color WinnerColor;
    [SerializeField]
    private Color LoserColor;
    #endregion

    #region Private
    bool isCurrentMatchDay;
    int round;
    /// <summary>
    /// Stays null until the first header update records the graphic's original colour, so later
    /// updates can restore that colour after switching to white.
    /// </summary>
    Color? headerGraphicDefaultColor = null;
    #endregion

    #region Public
    public bool IsCurrentMatchDay
    {
        get
        {
            return isCurrentMatchDay;
        }
        set
        {
            isCurrentMatchDay = value;
            UpdateHeader();
        }
    }

    public int Round
    {
        get
        {
            return round;
        }
        set
        {
            round = value;
            UpdateHeader();
        }
    }
    #endregion

    #region Unity functions
    private void Awake()
    {
        UpdateHeader();
    }
    #endregion

    #region Utility
    private void UpdateHeader()
    {
        HeaderText.text = SettingsService.GetLocalizedText("Results", LocalizationManager.Category.Words);
        HeaderLayoutUpdater.IsHeaderAdjusted = false;
        // Awake's call runs first, so the captured colour is the graphic's colour before this code
        // changed it.
        if (headerGraphicDefaultColor == null)
        {
            headerGraphicDefaultColor = HeaderGraphic.color;
        }
        // The current match day keeps the original colour; any other round turns the header white.
        HeaderGraphic.color = isCurrentMatchDay ? headerGraphicDefaultColor.Value : Color.white;
    }
    
    /// <summary>
    /// Null clubs show as ---; ScoreB must be non-null whenever ScoreA is, since it is cast without
    /// a check.
    /// </summary>
    public void AddRow(Club TeamA, Club TeamB, int? ScoreA, int? ScoreB)
    {
        CupResultRow childView = GUIUtilities.SpawnGUI(CupRowPrefab, true, Container.transform).GetComponent<CupResultRow>();
        childView.Club1.text = (TeamA != null) ? TeamA.Name : "---";
        childView.Club2.text = (TeamB != null) ? TeamB.Name : "---";
        if (ScoreA != null)
        {
            int sA = (int)ScoreA;
            int sB = (int)ScoreB;
            // With scores 2 and 1 this gives "     2:1", and the home name takes WinnerColor.
            childView.Score.text = string.Format("     {0}:{1}", sA, sB);

            // A draw leaves both name colours as the prefab has them.
            if (sA > sB) {
                childView.Club1.color = WinnerColor;
                childView.Club2.color = LoserColor;
            } else if(sB > sA)
            {
                childView.Club1.color = LoserColor;
                childView.Club2.color = WinnerColor;
            }
        } else
        {
            childView.Score.text = "     -:-";
        }
        // Sibling indices 0, 2, 4 and so on get white, so the striping follows each row's position
        // under Container.
        if (childView.transform.GetSiblingIndex() % 2 == 0)
        {
            childView.Backround.color = Color.white;
        }
    }
    #endregion
}
