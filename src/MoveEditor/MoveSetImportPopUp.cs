/*
 * Popup that lists the export folders and imports a chosen one through
 * MoveEditorManager.ImportDataSet. The current selection is the text of the SelectedEntry label,
 * which starts as the localized "NothingSelected" word. Clicking a row copies its name into the
 * label, highlights the row, and enables Load and Delete. Delete removes that folder, rebuilds the
 * list and resets the label and buttons. Load waits for the import to finish, then closes the
 * popup. As in the export popup, setup also starts saving the current user's moves.
 */
namespace MoveEditor
{
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;

    public class MoveSetImportPopUp : MonoBehaviour, IPopUp
    {
        #region Public Properties

        public RectTransform Content;
        public GameObject RowTemplate;
        public Button CancelButton;
        public Button LoadButton;
        public Button DeleteButton;
        public Button CloseButton;
        public TextMeshProUGUI SelectedEntry;
        [HideInInspector]
        public MoveEditorManager MoveEditorManager;
        public PopUpManager Manager { get; set; }
        #endregion

        #region Private Variables

        /// <summary>
        /// Maps each spawned row to its "Border" child object and is rebuilt on every SpawnRows
        /// call.
        /// </summary>
        private Dictionary<GameObject, GameObject> rowBorderDict = new Dictionary<GameObject, GameObject>();

        #endregion

        #region Public Methods

        public void InitializeGUI()
        {
            this.SelectedEntry.text = SettingsService.GetLocalizedText("NothingSelected", LocalizationManager.Category.Words);
            this.LoadButton.interactable = false;
            this.DeleteButton.interactable = false;

            StartCoroutine(MoveEditorSerializer.SerializeMoveSet());

            CancelButton.onClick.AddListener(() => { Manager.DespawnPopUp(PopUpManager.DisplayOption.None); });
            CloseButton.onClick.AddListener(() => { Manager.DespawnPopUp(PopUpManager.DisplayOption.None); });

            StartCoroutine(SpawnRows());
            // The label text is passed as the folder name, so this runs only after a row click has
            // replaced the placeholder, which is when Delete is enabled.
            DeleteButton.onClick.AddListener(() => { DeleteMoveSet(this.SelectedEntry.text, true); StartCoroutine(SpawnRows()); });
            LoadButton.onClick.AddListener(() =>
            {
                StartCoroutine(ImportAndClosePopUp(SelectedEntry.text));
            });
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Destroys the old rows, then adds one row per export subfolder, one per frame.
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
                var dataSetRow = Instantiate(RowTemplate, Content);
                dataSetRow.GetComponentInChildren<TextMeshProUGUI>().text = new DirectoryInfo(dir).Name;
                // Each iteration captures its own row, so each click selects that row's folder
                // name.
                dataSetRow.GetComponent<Button>().onClick.AddListener(() => { this.SelectedEntry.text = dataSetRow.GetComponentInChildren<TextMeshProUGUI>().text; ShowBorderForSelectedRow(dataSetRow); DeleteButton.interactable = true; LoadButton.interactable = true; });
                rowBorderDict.Add(dataSetRow, dataSetRow.transform.Find("Border").gameObject);
                yield return null;
            }
        }

        /// <summary>
        /// Deletes the named export folder, recursively by default. If the folder is missing, it
        /// only resets the selection and buttons.
        /// </summary>
        private void DeleteMoveSet(string fileName, bool subDirectories = true)
        {
            string targetDirectory = Path.Combine(MoveEditorSerializer.GetExportDirectoryPath(), fileName);
            if (System.IO.Directory.Exists(targetDirectory))
            {
                System.IO.Directory.Delete(targetDirectory, subDirectories);
            }
            this.DeleteButton.interactable = false;
            this.LoadButton.interactable = false;
            this.SelectedEntry.text = SettingsService.GetLocalizedText("NothingSelected", LocalizationManager.Category.Words);
        }

        /// <summary>
        /// Closes the popup through Cancel's listener once the import coroutine has completed.
        /// </summary>
        private IEnumerator ImportAndClosePopUp(string dataSetName)
        {
            yield return MoveEditorManager.ImportDataSet(dataSetName);
            CancelButton.onClick.Invoke();
        }

        /// <summary>
        /// Shows the border of the given row and hides all the others.
        /// </summary>
        private void ShowBorderForSelectedRow(GameObject row)
        {
            foreach (var entry in rowBorderDict)
            {
                entry.Value.SetActive(entry.Key == row);
            }
        }

        #endregion
    }
}
