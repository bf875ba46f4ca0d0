using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class VersionDisplayer : MonoBehaviour
{

    #region Last DB Update Build Version
    //used to identify the last DB update date, so that players
    //don't start the game with the start menu not loaded properly if
    //they haven't updated the client build for some time.

    //The lastDB update should be incremented every time we update the
    //DBUpdater.LastBuildDBUpdated
    [SerializeField]
    private int lastDBUpdateBuildNumber = 127;
    public int LastDBUpdateBuildNumber
    {
        get { return lastDBUpdateBuildNumber; }
        private set { lastDBUpdateBuildNumber = value; }
    }
    #endregion

    public static VersionDisplayer Instance;

    [SerializeField] private Image Background;
    [SerializeField] private Button Btn;

    string[] m_Content;
    GameObject popUpInst;

    [SerializeField] private UIHoverToolTip tooltip;

    public static string GetChangelogPath(bool IsPreviewModeOn)
    {
        return IsPreviewModeOn ? Application.streamingAssetsPath + "/ChangeLog_Community.txt" : Application.streamingAssetsPath + "/ChangeLog.txt";
    }

    /// <summary>
    /// Expects the first line to be "&lt;word&gt; a.b.c...", e.g. "Version 1.2.3" gives [1,2,3].
    /// Split always returns at least one element, so the fallback is never reached.
    /// </summary>
    public static int[] MakeVersionFromChangelogString(string changelog)
    {
        var lines = changelog.Split('\n');
        if (lines.Length > 0)
            return Array.ConvertAll(lines[0].Split(" ")[1].Split("."), int.Parse);
        return new int[4];
    }

    public static void ToggleChangelogButton(bool? state = null)
    {
        if (!Instance)
            return;

        if (state.HasValue)
        {
            Instance.Background.gameObject.SetActive(state.Value);
            return;
        }

        Instance.Background.gameObject.SetActive(!Instance.Background.gameObject.activeSelf);
    }

    private void Awake()
    {
        // Only the first instance stays; later copies destroy their whole GameObject.
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void LoadChangeLog()
    {
        //Open the Text file using a stream reader.
        using (StreamReader sr = new StreamReader(GetChangelogPath(SettingsService.IsPreviewModeOn)))
        {
            // Read the stream to a string.
            String line = sr.ReadToEnd();
            sr.Close();

            m_Content = line.Split('\n');
            if (m_Content.Length > 0)
            {
                tooltip.UpdateToolTipText(m_Content[0]);

                Debug.Log("Current Version is : " + m_Content[0] + " Preview Mode is " + SettingsService.IsPreviewModeOn);
            }
        }
    }

    void PrintChangeLog()
    {
        ShowChangeLog();
        if (popUpInst == null)
            return;
                              
        // Uses the popup ShowChangeLog spawned; nothing is filled when the click closed it or it was not spawned.
        ChangeLogPopUp popUp = popUpInst.GetComponent<ChangeLogPopUp>();
        // Changes the tab size on the shared font asset, not just on this text.
        popUp.txtChangeLog.font.tabSize = 1;
        popUp.txtChangeLog.text = string.Join("\n", m_Content);
    }

    void ShowChangeLog()
    {
        if (popUpInst != null)
        {
            GUIManager.Instance.PopUpMgr.DespawnPopUp();
            popUpInst = null;
            return;
        }

        if (GUIManager.Instance.PopUpMgr.ChangeLogPopUp != null)
        {
            GUIManager.Instance.PopUpMgr.PushPopUp(() =>
            {
                popUpInst = GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.ChangeLogPopUp);
            });
            GUIManager.Instance.PopUpMgr.DisplayFromBacklog();
        }
    }

    void Start()
    {
        LoadChangeLog();

        Btn.onClick.AddListener(() =>
        {
            PrintChangeLog();
        });

        ToggleChangelogButton(false);
    }
}
