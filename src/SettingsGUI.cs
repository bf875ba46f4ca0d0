/*
 * Holds the settings menu's controls and rebuilds its layout once, a frame late, each time
 * isLayoutUpToDate turns false.
 */
using System.Collections;
using Assets.Utilities;
using UnityEngine;
using UnityEngine.UI;

public class SettingsGUI : MonoBehaviour
{
    #region Publics

    public Button BtnBack, BtnClose, BtnAccept, BtnReset;
    public Slider SldMaster, SldMusic, SldSoundEffects,SldTacticBoardAudio;

    public TMPro.TMP_Dropdown LanguageDropdown,
        ResolutionDropdown,
        ScreenModeDropdown,
        GraphicsDropdown,
        DisplayDropdown,
        ColorPresetDropDown,WideScreenBgDropDown;

    public GameObject DisplayRestartWarning, ClothFlagPrefab;
    public Toggle MusicToggle, SoundToggle, TacticBoardAudioToggle, OnAppUnfocusedMuteToggle;

    #endregion

    #region Fields
    /// <summary>
    /// False requests a rebuild. Update sets it true before starting the coroutine, so one request
    /// starts exactly one rebuild.
    /// </summary>
    [SerializeField]private bool isLayoutUpToDate;
    #endregion

    #region MonoBehaviour

    private void Update()
    {
          if (!isLayoutUpToDate)
        {
            isLayoutUpToDate = true;
            this.StartCoroutine<int>(UpdateLayout());
        } 
    }


    #endregion

    private IEnumerator UpdateLayout()
    {
        Debug.Log("Updating Layout for Settings Menu");
        // Waits until the frame ends, then forces layout on the RectTransform two levels above
        // BtnBack.
        yield return new WaitForEndOfFrame();
        LayoutRebuilder.ForceRebuildLayoutImmediate(BtnBack.transform.parent.parent.GetComponent<RectTransform>());
    }
}
