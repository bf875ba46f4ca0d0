/*
 * Popup that copies the current user's move-set root into a named folder under the shared export
 * directory. When set up, it starts saving all of the user's moves and lists the existing export
 * folders as rows. Typing a name enables Export and highlights any row whose name matches without
 * regard to case; Delete is enabled only when a row matches. Clicking a row fills in its name.
 * Export replaces any folder of that name, copies the root, then closes the popup. rowBorderDict
 * is the state shared by the row and highlight methods.
 */
namespace MoveEditor
{
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;

    public class MoveSetExportPopup : MonoBehaviour, IPopUp
    {
        #region Public Properties
        public RectTransform Content;
        public GameObject RowTemplate;
        public TMP_InputField ExportName;
        public Button ExportButton;
        public Button CancelButton;
        public Button CloseButton;
        public Button DeleteButton;
        public MoveEditorManager MoveEditorManager;
        public PopUpManager Manager { get; set; }
        #endregion
        #region Private Variables
        /// <summary>
        /// Maps each spawned row to its "Border" child object. It is rebuilt by SpawnRows and read
        /// by both highlight methods.
        /// </summary>
        private Dictionary<GameObject, GameObject> rowBorderDict = new Dictionary<GameObject, GameObject>();
        #endregion

        #region Public Methods

        public void InitializeGUI()
        {
            // Both buttons start disabled. The name field's listener enables Export once text is
            // entered, and Delete once the text matches a row.
            ExportButton.interactable = false;
            DeleteButton.interactable = false;

            StartCoroutine(MoveEditorSerializer.SerializeMoveSet());

            CancelButton.onClick.AddListener(() => { Manager.DespawnPopUp(PopUpManager.DisplayOption.None); });
            CloseButton.onClick.AddListener(() => { Manager.DespawnPopUp(PopUpManager.DisplayOption.None); });

            StartCoroutine(SpawnRows());

            // The source root is captured once, when the popup is set up.
            string currentDataSetRoot = MoveEditorSerializer.GetRootDirectory();
            ExportButton.onClick.AddListener(() => { StartCoroutine(ExportAndClosePopUp(currentDataSetRoot, true)); });

            ExportName.onValueChanged.AddListener((string val) => { ExportButton.interactable = !string.IsNullOrEmpty(val); HideBordersForAllRows(val); });

            // The rows are respawned so the deleted folder's row disappears.
            DeleteButton.onClick.AddListener(() => { DeleteMoveSet(ExportName.text); StartCoroutine(SpawnRows()); });
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Clears the old rows, then adds one row per export subfolder, one per frame.
        /// Directory.GetDirectories throws if the export folder does not exist.
        /// </summary>
        private IEnumerator SpawnRows()
        {
            if (null != rowBorderDict && rowBorderDict.Count > 0)
            {
                foreach (KeyValuePair<GameObject, GameObject> entry in rowBorderDict)
                {
                    Pool.Destroy(entry.Key);
                }
                rowBorderDict.Clear();
            }

            string[] dirs = System.IO.Directory.GetDirectories(MoveEditorSerializer.GetExportDirectoryPath());
            foreach (var dir in dirs)
            {
                var row = Instantiate(RowTemplate, Content);
                row.GetComponentInChildren<TextMeshProUGUI>().text = new DirectoryInfo(dir).Name;
                // Each iteration gets its own row variable, so each button copies its own name.
                // Setting ExportName.text fires onValueChanged, which runs HideBordersForAllRows
                // and updates the Delete button.
                row.GetComponent<Button>().onClick.AddListener(() => { ExportName.text = row.GetComponentInChildren<TextMeshProUGUI>().text; ShowBorderForSelectedRow(row); });
                // The row template needs a direct child named "Border".
                rowBorderDict.Add(row, row.transform.Find("Border").gameObject);
                yield return null;
            }
        }

        private IEnumerator ExportAndClosePopUp(string sourcePath, bool subDirectories)
        {
            // Both paths are normalized with GetFullPath and stripped of trailing separators so
            // they can be compared as plain strings.
            var exportRoot = Path.GetFullPath(MoveEditorSerializer.GetExportDirectoryPath()).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            var targetDirectory = Path.GetFullPath(Path.Combine(exportRoot, ExportName.text)).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            // Export goes ahead only if the target is an immediate child of the export root.
            // "Set1" resolves to root/Set1 and passes, while names such as "a/b", ".." or an empty
            // name resolve elsewhere and end the coroutine without closing the popup.
            if (Path.GetDirectoryName(targetDirectory) != exportRoot)
            {
                yield break;
            }
            if (System.IO.Directory.Exists(targetDirectory))
            {
                // An existing export of the same name is removed entirely so no old files remain
                // after the copy.
                System.IO.Directory.Delete(targetDirectory, true);
            }
            yield return MoveEditorManager.DirectoryCopy(sourcePath, targetDirectory, subDirectories);
            // Invoking Cancel reuses its listener to despawn the popup.
            CancelButton.onClick.Invoke();
        }

        private void DeleteMoveSet(string fileName, bool subDirectories = true)
        {
            string targetDirectory = Path.Combine(MoveEditorSerializer.GetExportDirectoryPath(), fileName);
            if (System.IO.Directory.Exists(targetDirectory))
            {
                System.IO.Directory.Delete(targetDirectory, subDirectories);
            }
            DeleteButton.interactable = false;
            // Clearing the field fires onValueChanged, which disables Export and clears every
            // highlight.
            ExportName.text = "";
        }

        private void ShowBorderForSelectedRow(GameObject row)
        {
            foreach (var entry in rowBorderDict)
            {
                entry.Value.SetActive(entry.Key == row);
            }
        }

        /// <summary>
        /// Matches ignore case, so typing "set1" highlights a row named "Set1" and enables Delete.
        /// Every other row's border is hidden.
        /// </summary>
        private void HideBordersForAllRows(string except)
        {
            bool exceptionFound = false;
            foreach (var entry in rowBorderDict)
            {
                if (entry.Key.GetComponentInChildren<TextMeshProUGUI>() != null && entry.Key.GetComponentInChildren<TextMeshProUGUI>().text.ToLower() == except.ToLower())
                {
                    rowBorderDict[entry.Key].SetActive(true);
                    exceptionFound = true;
                }
                else
                {
                    entry.Value.SetActive(false);
                }
            }
            DeleteButton.interactable = exceptionFound;

        }
        #endregion
    }
}
