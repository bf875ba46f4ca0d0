/*
 * Holds the back and load-last-save buttons; no behaviour.
 */
using Assets.Utilities;
using UnityEngine;
using UnityEngine.UI;

public class SaveGameGUI : MonoBehaviour
{
    #region Publics

    public Button ButtonBack, ButtonLoadLastSaveGame;

    #endregion
}
