/*
 * Lets the user file a bug report with an issue tracker's REST API. InitializeGUI wires the
 * buttons and reads the newest screenshot and the log file path. Send checks that summary,
 * description and email are filled in. It then starts SendBugReport, which posts the issue as
 * JSON. If the server returns a new issue ID, the log and the screenshot go to that issue's files
 * endpoint as base64 JSON. While each request runs, a side coroutine writes its progress to the
 * status label. Start raises the manager's spec sheet control count and OnDestroy lowers it again,
 * so the two come in pairs.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Anstoss.BugReporting;
using Anstoss.BugReporting.Jira;
using Anstoss.BugReporting.Mantis;
using Newtonsoft.Json;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using JiraIssueReport = Anstoss.BugReporting.Jira.JiraIssueReport;
using MantisIssueReport = Anstoss.BugReporting.Mantis.MantisIssueReport;

public class BugReportPopup : MonoBehaviour, IPopUp
{
    [Header("Buttons")]
    public Button BtnBack;
    public Button BtnClose;
    public Button m_ButtonSend;

    [Header("Bug Report Data")]
    public TMP_InputField m_Summary;
    public TMP_InputField m_Description;
    public TMP_InputField m_EmailAddress;
    public TMP_Text m_ScreenshotFilename;
    public TMP_Text m_ScreenshotFileSize;
    public TMP_Text m_LogFileFilename;
    public TMP_Text m_LogFileFileSize;
    public TMP_Text m_Status;

    [Header("Bug Reporting Interface")]
    [SerializeField]private string m_Username;

    [SerializeField] private string m_ApiToken;

    [SerializeField] private bool m_IgnoreCertificates;

    [SerializeField] private string m_BaseURL;
    [SerializeField] private string m_IssueAPI;
    [SerializeField] private string m_ProjectKey;
    [SerializeField] private string m_IssueType;
    [SerializeField] private string m_LogfileName;

    /// <summary>
    /// Set by the Update* methods, or set to null when the file is absent. A null path makes
    /// File.Exists return false, so the matching attachment is skipped.
    /// </summary>
    private string m_LogfileFullPath;
    private string m_ScreenshotFileFullPath;

    public PopUpManager Manager { get; set; }

    void Start()
    {
        // Falls back to the global pop-up manager when no manager was given, so that OnDestroy can
        // lower the count it raised here.
        if (null == Manager)
            Manager = GUIManager.Instance.PopUpMgr;
        Manager.RaiseSpecSheetControlCount();
    }

    public void InitializeGUI ()
    {
        // Listeners are cleared before they are added, so calling InitializeGUI again does not
        // stack up duplicate handlers.
        BtnBack.onClick.RemoveAllListeners();
        BtnBack.onClick.AddListener(() => GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None));
        BtnClose.onClick.RemoveAllListeners();
        BtnClose.onClick.AddListener(() => GUIManager.Instance.PopUpMgr.DespawnPopUp(PopUpManager.DisplayOption.None));
        m_ButtonSend.onClick.RemoveAllListeners();
        m_ButtonSend.onClick.AddListener(() =>
            {
                // All three fields must hold something other than whitespace; otherwise only a
                // localized prompt is shown and nothing is sent.
                if (!string.IsNullOrWhiteSpace(m_Summary.text) &&
                    !string.IsNullOrWhiteSpace(m_Description.text) &&
                    !string.IsNullOrWhiteSpace(m_EmailAddress.text))
                {
                    StartCoroutine(SendBugReport());
                }
                else
                {
                    m_Status.text = SettingsService.GetLocalizedText("BugReport_PleaseEnterDetails", LocalizationManager.Category.Phrases);
                }
            });

        // Attachment details are read each time the pop-up is set up, so a screenshot taken since
        // the last time is picked up.
        UpdateScreenshotData();
        UpdateLogfileData();
    }

    private void OnDestroy()
    {
        Debug.LogWarning("Lowering SpecSHeetCount");
        Manager.LowerSpecSheetControlCount();
    }

    private IEnumerator SendBugReport()
    {
        Debug.Log("Sending bug report...");
        // Back and Send are disabled while the report goes out, so it cannot be sent twice or left
        // in the middle. They are enabled again at the end on both success and failure.
        BtnBack.interactable = false;
        m_ButtonSend.interactable = false;
        // Waits one frame end so the disabled buttons are drawn before the request is built.
        yield return new WaitForEndOfFrame();

        string prettyJson = BuildMantisIssue();

        // Sends the issue body raw as UTF-8 JSON. The stored API token goes as the Authorization
        // header value, as it stands.
        UnityWebRequest unityRequest = new UnityWebRequest(m_BaseURL + m_IssueAPI, "POST");
        UploadHandlerRaw uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(prettyJson));
        unityRequest.uploadHandler = uploadHandler;
        unityRequest.downloadHandler = new DownloadHandlerBuffer();
        unityRequest.SetRequestHeader("Authorization", m_ApiToken);
        unityRequest.SetRequestHeader("Accept", "application/json");
        unityRequest.SetRequestHeader("Content-Type", "application/json");
        
        // Starts the progress poller before sending; it runs alongside this coroutine until the
        // request is done.
        StartCoroutine(WaitForResponse(unityRequest, "report"));

        yield return unityRequest.SendWebRequest();

        if (UnityEngine.Networking.UnityWebRequest.Result.Success == unityRequest.result)
        {
            // The reply is read as the created issue. Its ID is needed to address the attachment
            // endpoint.
            MantisIssueResult r = JsonConvert.DeserializeObject<MantisIssueResult>(unityRequest.downloadHandler.text);
            if (r != null)
            {
                // we need to get the newly created issue we just made.
                if (r.Issue.id.HasValue)
                {
                    // For ID 42 the path becomes base + issue API + "42/", and "files" is added to
                    // it for the upload.
                    string newIssueURL = string.Format("{0}{1}{2}/", m_BaseURL, m_IssueAPI, r.Issue.id);
                    // Waits until both attachments have been tried before writing the thank-you
                    // text with the issue ID.
                    yield return StartCoroutine(AttachSupportFiles(newIssueURL + "files"));
                    m_Status.text = string.Format(SettingsService.GetLocalizedText("BugReport_ThanksSubmit", LocalizationManager.Category.Phrases), r.Issue.id);
                    Debug.Log("Bug report sent.");
                }
            }
        }
        else
        {
            // On failure the label shows the request error, and the log also gets the response
            // body.
            m_Status.text = unityRequest.error;
            Debug.LogWarning(string.Format("Upload failed: {0} | {1}", unityRequest.error, unityRequest.downloadHandler.text));
        }

        yield return null;

        BtnBack.interactable = true;
        m_ButtonSend.interactable = true;
    }

    private string EncodeCredentials(string username, string password)
    {
        return System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(string.Format("{0}:{1}", username, password)));
    }

    private string EncodeCredentials(string apiToken)
    {
        return System.Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(apiToken));
    }

    private string BuildJiraIssue()
    {
        StringBuilder strDescription = new StringBuilder();
        strDescription.AppendLine(string.Format(SettingsService.GetLocalizedText("BugReport_Reporter", LocalizationManager.Category.Words), m_EmailAddress.text));
        strDescription.AppendLine(m_Description.text);

        JiraIssueReport.Project proj = new JiraIssueReport.Project();
        proj.key = m_ProjectKey;

        JiraIssueReport.Issuetype itype = new JiraIssueReport.Issuetype();
        itype.name = m_IssueType;

        JiraIssueReport.Fields fields = new JiraIssueReport.Fields();
        fields.project = proj ;
        fields.issuetype = itype;
        fields.summary = m_Summary.text;
        fields.description = strDescription.ToString();

        JiraIssueReport.Report r = new JiraIssueReport.Report();
        r.fields = fields;

        return JsonConvert.SerializeObject(r);
    }

    private string BuildMantisIssue()
    {
        StringBuilder strDescription = new StringBuilder();
        strDescription.AppendLine(string.Format(SettingsService.GetLocalizedText("BugReport_Reporter", LocalizationManager.Category.Words), m_EmailAddress.text));
        strDescription.AppendLine(m_Description.text);

        MantisIssueReport.Report r = new MantisIssueReport.Report();
        r.summary = m_Summary.text;
        r.description = strDescription.ToString();

        MantisIssueReport.Category cat = new MantisIssueReport.Category();
        cat.name = m_IssueType;
        r.category = cat;

        MantisIssueReport.Project proj = new MantisIssueReport.Project();
        proj.name = m_ProjectKey;
        r.project = proj;

        return JsonConvert.SerializeObject(r);
    }

    /// <summary>
    /// Use this if attaching more than one file at a time
    /// </summary>
    private IEnumerator AttachSupportFiles(string issueURL)
    {
        if (System.IO.File.Exists(m_LogfileFullPath))
        {
            yield return AttachFile(issueURL, m_LogfileFullPath, "application/json");
        }

        if (System.IO.File.Exists(m_ScreenshotFileFullPath))
        {
            yield return AttachFile(issueURL, m_ScreenshotFileFullPath, "application/json");
        }

        yield return null;
    }

    /// <summary>
    /// Reads the whole file into memory and sends it base64-encoded inside a JSON attachment list
    /// with one entry.
    /// </summary>
    private IEnumerator AttachFile(string issueURL, string fullPath, string mimeType)
    {
        byte[] screenshotBytes;

        // FileShare.ReadWrite lets the file be read while another handle still has it open for
        // writing, such as a running log.
        using (FileStream fs = new FileStream(fullPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
        {
            using (MemoryStream ms = new MemoryStream())
            {
                fs.CopyTo(ms);
                screenshotBytes = ms.ToArray();
                ms.Close();
            }
            fs.Close();
        }

        string base64 = System.Convert.ToBase64String(screenshotBytes);
        string filename = System.IO.Path.GetFileName(fullPath);

        MantisAttachments m = new MantisAttachments();
        m.files = new ArrayList() {
            new Anstoss.BugReporting.Mantis.File()
            {
                name = filename,
                content = base64
            }
        };

        // Using the multiple attachment endpoint and a JSON body
        string attachmentBody = JsonConvert.SerializeObject(m);

        UnityWebRequest unityRequest = new UnityWebRequest(issueURL, "POST");
        UploadHandlerRaw uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(attachmentBody));
        unityRequest.uploadHandler = uploadHandler;
        unityRequest.downloadHandler = new DownloadHandlerBuffer();
        unityRequest.SetRequestHeader("Authorization", m_ApiToken);
        unityRequest.SetRequestHeader("Accept", "application/json");
        unityRequest.SetRequestHeader("Content-Type", "application/json");

        // Progress is labelled with the file name, so the user sees which attachment is uploading.
        StartCoroutine(WaitForResponse(unityRequest, filename));

        yield return unityRequest.SendWebRequest();

        // Only the status label and the log report the result; the calling coroutine goes on
        // either way.
        if (UnityEngine.Networking.UnityWebRequest.Result.Success == unityRequest.result)
        {
            m_Status.text = SettingsService.GetLocalizedText("BugReport_UploadComplete", LocalizationManager.Category.Phrases);
            Debug.Log("Upload complete!");
        }
        else
        {
            m_Status.text = SettingsService.GetLocalizedText("BugReport_UploadFailed", LocalizationManager.Category.Phrases);
            Debug.LogWarning("Upload failed!");
        }
        Debug.Log(string.Format("Uploaded file '{0}'.", fullPath));
        yield return null;
    }

    /// <summary>
    /// Every 0.1 s until the request completes, writes the file name and upload progress (0 to 1)
    /// into the localized status text.
    /// </summary>
    private IEnumerator WaitForResponse(UnityWebRequest request, string filename)
    {
        while (!request.isDone)
        {
            m_Status.text = string.Format(SettingsService.GetLocalizedText("BugReport_Uploading", LocalizationManager.Category.Phrases), filename, request.uploadProgress);
            yield return new WaitForSeconds(0.1f);
        }
    }

    private void UpdateScreenshotData()
    {
        // Looks for PNG files in the Screenshots folder under the streaming assets path.
        DirectoryInfo dir = new DirectoryInfo(Application.streamingAssetsPath + "/Screenshots/");
        // Picks the most recently written PNG, or null if the folder is missing or has no PNG.
        var myFile = dir.Exists ? (dir.GetFiles("*.png")
             .OrderByDescending(f => f.LastWriteTime)
             .FirstOrDefault()) : null;

        #nullable enable
        FileInfo? fi = myFile;
        #nullable disable

        if (null != fi && System.IO.File.Exists(fi.FullName))
        {
            m_ScreenshotFileFullPath = fi.FullName;
            FileInfo fifi = new FileInfo(fi.FullName);
            m_ScreenshotFilename.text = System.IO.Path.GetFileName(fi.FullName);
            // The invariant "N" format gives group separators and two decimals, e.g. 12345 becomes
            // "12,345.00 Bytes".
            m_ScreenshotFileSize.text = string.Format(CultureInfo.InvariantCulture, "{0:N} Bytes", fifi.Length);
        }
        else
        {
            m_ScreenshotFileFullPath = null;
            m_ScreenshotFilename.text = "-";
            m_ScreenshotFileSize.text = "-";
        }
    }

    private void UpdateLogfileData()
    {
        // Adding "Low" to the local application data folder gives its LocalLow sibling on Windows,
        // where Unity keeps player data under the company and product names.
        string LOCALAPPDIRLOW = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData) + @"Low";
        m_LogfileFullPath = System.IO.Path.Combine(LOCALAPPDIRLOW, Application.companyName, Application.productName, m_LogfileName);

        if (System.IO.File.Exists(m_LogfileFullPath))
        {
            FileInfo fifi = new FileInfo(m_LogfileFullPath);
            m_LogFileFilename.text = System.IO.Path.GetFileName(m_LogfileFullPath);
            m_LogFileFileSize.text = string.Format(CultureInfo.InvariantCulture, "{0:N} Bytes", fifi.Length);
        }
        else
        {
            // Clears the path so that AttachSupportFiles skips the log.
            m_LogfileFullPath = null;
            m_LogFileFilename.text = "-";
            m_LogFileFileSize.text = "-";
        }
    }
}
