using static MoveEditor.MoveEditorSerializer;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using Enums;
using UnityEngine.UI;
using MoveEditor.UI.Navigation;
using TMPro;
using Enums.Tactics.PlayStyle;
using System.IO;
using System;
using System.Collections;
using Move = MoveEditor.UI.Navigation.Move;
using TacticsMove = Enums.Tactics.Move;

namespace MoveEditor
{
	public class MoveEditorManager : MonoBehaviour,IPointerClickHandler
	{
        public FrameKickerGUIData BallControllingKicker;
        public FrameKickerGUIData PassReceivingKicker;
        public FrameKickerDragHandler CurrentDraggedKicker;
        public Vector3 PassPosition;
        public GameObject Ball;
        public List<FrameKickerGUIData> FieldKickers;
        public List<FrameKickerGUIData> BenchKickers;
        public List<FrameKickerGUIData> AllKickers;
        public List<CanvasGroup> AllKickerImages;
        public Toggle ShowNamestoggle;
        public Toggle KeepSystemToggle;
        public CM_DropDown PlayStyleDropdown;
        public CM_DropDown FormationDropdown;
        public Move SelectedMoveVariant;
        public FrameControl FrameControl;

        public Dictionary<TacticsMove.Category, Dictionary<TacticsMove.StartSituation, List<Move>>> MoveVariantLibPerCategory;
        public Dictionary<TacticsMove.Category, Dictionary<TacticsMove.StartSituation, List<MoveEditorSerializer.Move>>> MovePerCategory;

        [SerializeField]
        private GameObject moveVariantPrefab;
        public List<GameObject> AllMoveVariants;
        [SerializeField]
        private List<VerticalLayoutGroup> allVLGs;
        [SerializeField]
        private List<NewMove> newMoveVariantLibs;
        [SerializeField]
        private MoveNavigationLib navigationLib;
        [SerializeField]
        private Button exportMoveSetButton;
        [SerializeField]
        private Button importMoveSetButton;
        [SerializeField]
        private Button newMoveSetButton;
        [SerializeField]
        private MoveEditorShotValidator shotValidator;
        private MoveEditorSettings settings;
        private Dictionary<KeyValuePair<TacticsMove.Category, TacticsMove.StartSituation>, NewMove> moveVariantLibPerCategory;
        private Dictionary<MoveEditorSerializer.Move, Move> moveDataToMoveGUI;
        private User currentUser;

        public void SetSelectedMoveVariant(Move moveGUI)
        {
            if (SelectedMoveVariant != null)
            {
                SelectedMoveVariant.MarkMoveVariant(false);
            }
            SelectedMoveVariant = moveGUI;
            if (SelectedMoveVariant != null)
            {
                SelectedMoveVariant.MarkMoveVariant(true);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // A click on empty space ends a pass or shot drawn from the selected ball holder.
            if (BallControllingKicker != null && BallControllingKicker.IsSelected)
            {
                PassReceivingKicker = null;
                // When no valid shot is possible, the pass position collapses to the kicker's own
                // position, which means no pass.
                if (shotValidator.IsShotValid())
                {
                    // A depth of 100 is used for the screen-to-world conversion of the click.
                    PassPosition = Camera.main.ScreenToWorldPoint(new Vector3(eventData.position.x, eventData.position.y, 100));
                }
                else
                {
                    PassPosition = BallControllingKicker.transform.position;
                }
                BallControllingKicker.IsSelected = false;
                UpdatePassVisualization();
            }
        }

        public void ShowNamesToggleChange()
        {
            ShowNames(ShowNamestoggle.isOn);
            settings.ShowNames = ShowNamestoggle.isOn;
        }

        public void KeepSystemToggleChange()
        {
            // Toggling either way resets both dropdowns to the user's saved system. They can only
            // be edited while the toggle is off.
            var userSettings = GameManager.Instance.GetCurrentUser().userSettings;
            PlayStyleDropdown.value = (int)userSettings.SelectedPlayStyle;
            FormationDropdown.value = userSettings.GetSelectedPlayStyle().SelectedFormation;
            settings.KeepSystem = KeepSystemToggle.isOn;
            PlayStyleDropdown.GetComponent<DropdownHelper>().SetDropdownInteractable(!KeepSystemToggle.isOn);
            FormationDropdown.GetComponent<DropdownHelper>().SetDropdownInteractable(!KeepSystemToggle.isOn);
        }

        public void PlayStyleChange()
        {
            InitFormations((ID)PlayStyleDropdown.value, 0);
        }

        public void FormationChange()
        {
            InitKickerPositions();
        }

        public void ShowNames(bool on)
        {
            foreach (var kicker in AllKickers)
            {
                kicker.ShowName(on);
            }
        }

        public void SetBallControllingKicker(FrameKickerGUIData kicker)
        {
            BallControllingKicker = kicker;
            // The ball is parented to the holder so it moves with that kicker, placed at the
            // kicker's ball anchor.
            Ball.transform.SetParent(BallControllingKicker.transform);
            Ball.transform.localPosition = kicker.BallAnchor.localPosition;
        }

        public void UpdatePassVisualization()
        {
            var mousePos = GUIManager.Instance.RefLib.MainCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 100));
            FrameControl.NextFrameButton.interactable = true;
            // A receiving kicker takes priority over a free pass position. While the ball holder
            // is still selected, the arrow follows the mouse instead.
            if (PassReceivingKicker != null)
            {
                mousePos = PassReceivingKicker.transform.position;
                BallControllingKicker.SetPassColor(BallControllingKicker.PassArrowColor);
            }
            else if (!BallControllingKicker.IsSelected)
            {
                mousePos = PassPosition;
                // A pass position equal to the kicker's own position, or zero, means "no shot".
                // Anything else is treated as a shot, which ends the move, so the next-frame
                // button is disabled.
                if (PassPosition != BallControllingKicker.transform.position && PassPosition != Vector3.zero)
                {
                    BallControllingKicker.SetPassColor(BallControllingKicker.ShotColor);
                    FrameControl.NextFrameButton.interactable = false;
                }
                else
                {
                    BallControllingKicker.SetPassColor(BallControllingKicker.DefaultArrowColor);
                }
            }
            // The width is the world-space distance to the target scaled by 18.5, with a fixed
            // height of 30. For example, a target 2 world units away gives a sizeDelta of (37,
            // 30). The arrow is then rotated toward the target.
            float dist = Vector2.Distance(mousePos, BallControllingKicker.PassPath.transform.position) * 18.5f;
            BallControllingKicker.PassPath.GetComponent<RectTransform>().sizeDelta = new Vector2(dist, 30);
            var dir = (Vector2)(mousePos - BallControllingKicker.PassPath.transform.position);
            float ang = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
            BallControllingKicker.PassPath.transform.rotation = Quaternion.Euler(0f, 0f, ang);
        }

        public void SetRaycastTargetsOfAllKicker(bool on)
        {
            foreach (var item in AllKickerImages)
            {
                item.blocksRaycasts = on;
            }
        }

        public void ForceFrameUpdate()
        {
            StartCoroutine(LateFrameUpdate());
        }

        public void OpenExportPopUp()
        {
            GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(() => GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.ExportMoveSetsPopUp).GetComponent<MoveSetExportPopup>().MoveEditorManager = this);
        }

        public void OpenImportPopUp()
        {
            GUIManager.Instance.PopUpMgr.PushAndPeekPopUp(() => GUIManager.Instance.PopUpMgr.SpawnPopUp(GUIManager.Instance.PopUpMgr.ImportMoveSetsPopup).GetComponent<MoveSetImportPopUp>().MoveEditorManager = this);
        }
        
        public IEnumerator ImportDataSet(string dataSetName)
        {
            var currentDataSetRoot = MoveEditorSerializer.GetRootDirectory();
            var allCategories = (TacticsMove.Category[])Enum.GetValues(typeof(TacticsMove.Category));
            var allSituations = (TacticsMove.StartSituation[])Enum.GetValues(typeof(TacticsMove.StartSituation));
            // The current move set is deleted from disk and from the UI before the export is read.
            // If the import then fails, the previous set is not restored.
            DeleteAllMoves(false);
            foreach (var category in allCategories)
            {
                foreach (var situation in allSituations)
                {
                    var exportPath = Path.Combine(MoveEditorSerializer.GetExportDirectoryPath(), dataSetName, category.ToString(), situation.ToString());
                    var currentPath = Path.Combine(currentDataSetRoot, category.ToString(), situation.ToString());
                    if (Directory.Exists(exportPath))
                    {
                        if (!Directory.Exists(currentPath))
                        {
                            Directory.CreateDirectory(currentPath);
                            yield return null;
                        }
                        foreach (var move in Directory.GetFiles(exportPath, "*.json"))
                        {
                            // MovePerCategory must already hold a list for every category and
                            // situation pair. The yields spread file loading over frames.
                            MovePerCategory[category][situation].Add(MoveEditorSerializer.LoadMove(move));
                               
                            yield return null;
                        }
                    }
                }
            }
            // The rebuilt variant list is needed before a first move can be selected.
            InitMovesSetVariants();
            InitializeFirstMove();
        }

        public IEnumerator DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs)
        {
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);
            if (!dir.Exists)
            {
                throw new DirectoryNotFoundException(
                    "Source directory does not exist or could not be found: "
                    + sourceDirName);
            }

            DirectoryInfo[] dirs = dir.GetDirectories();
            // If the destination directory doesn't exist, create it.
            if (!Directory.Exists(destDirName))
            {
                Directory.CreateDirectory(destDirName);
            }

            // Get the file contents of the directory to copy.
            FileInfo[] files = dir.GetFiles();

            foreach (FileInfo file in files)
            {
                // Create the path to the new copy of the file.
                string temppath = Path.Combine(destDirName, file.Name);

                // Copy the file.
                file.CopyTo(temppath, false);

                yield return null;
            }

            // If copySubDirs is true, copy the subdirectories.
            if (copySubDirs)
            {

                foreach (DirectoryInfo subdir in dirs)
                {
                    // Create the subdirectory.
                    string temppath = Path.Combine(destDirName, subdir.Name);

                    // Copy the subdirectories.
                    yield return DirectoryCopy(subdir.FullName, temppath, copySubDirs);
                }
            }
        }

        public void DestroyAllMoveVariants()
        {
            foreach (var move in AllMoveVariants)
            {
                // DestroyImmediate removes the objects now rather than at the end of the frame, so
                // they are gone before the lists are rebuilt.
                DestroyImmediate(move);
            }
            ClearMoveVariantLibPerCategoryDict();
        }

        public void SaveSituation(FrameData previousFrameData, ref FrameData frameData)
        {
            if(frameData == null) frameData = new FrameData();

            frameData.PassPosition = PassPosition;
            // A value of -1 marks "no kicker" for both roles until the loop below finds a match.
            frameData.BallControllingKickerID = -1;
            frameData.PassReceivingKickerID = -1;

            if (frameData.KickerList == null) frameData.KickerList = new List<FrameKickerData>();
            for (int i = 0; i < AllKickers.Count; i++)
            {
                // A kicker missing from this frame is seeded from the same index in the previous
                // frame. The previous frame must therefore hold at least as many kickers.
                if(frameData.KickerList.Count <= i)
                {
                    FrameKickerData previousKickerData = (previousFrameData == null) ? null : previousFrameData.KickerList[i];
                    frameData.KickerList.Add(new FrameKickerData(previousKickerData));
                }

                var frameKickerData = frameData.KickerList[i];
                frameKickerData.StartPosition = AllKickers[i].GetStartPosition();
                frameKickerData.EndPosition = AllKickers[i].GetEndPosition();
                // One kicker can hold only one role. A ball holder is never also recorded as the
                // receiver.
                if (BallControllingKicker == AllKickers[i])
                {
                    frameData.BallControllingKickerID = i;
                }
                else if (PassReceivingKicker == AllKickers[i])
                {
                    frameData.PassReceivingKickerID = i;
                }
            }
        }

        public void LoadSituation(FrameData data)
        {
            PassPosition = data.PassPosition;
            BallControllingKicker = null;
            PassReceivingKicker = null;
            // Frame kicker data is matched to AllKickers by index, so the kicker order must stay
            // the same between saving and loading.
            for (int i = 0; i < data.KickerList.Count; i++)
            {
                var kickerData = data.KickerList[i];
                AllKickers[i].SetStartPosition(kickerData.StartPosition);
                AllKickers[i].SetEndPosition(kickerData.EndPosition);
                AllKickers[i].PassPath.SetActive(false);
                AllKickers[i].RunPath.SetActive(false);
                if (data.BallControllingKickerID == i)
                {
                    BallControllingKicker = AllKickers[i];
                }
                else if (data.PassReceivingKickerID == i)
                {
                    PassReceivingKicker = AllKickers[i];
                }
                // The run path is shown only when the kicker moves within the frame.
                if (kickerData.StartPosition != kickerData.EndPosition)
                {
                    AllKickers[i].RunPath.SetActive(true);
                }
            }
            // This needs a ball-controlling kicker in the loaded frame, because its position is
            // read here and it is re-parented to the ball below. The pass arrow is shown only for
            // a pass to a receiver or a real shot position.
            if (PassReceivingKicker != null || (PassPosition != BallControllingKicker.transform.position && PassPosition != Vector3.zero))
            {
                BallControllingKicker.PassPath.SetActive(true);
                UpdatePassVisualization();
            }
            SetBallControllingKicker(BallControllingKicker);
        }

        private void DeleteAllMovesPopUp()
        {
            var popupHeader = SettingsService.GetLocalizedWord("DeleteConfirmation");
            var popupText = SettingsService.GetLocalizedText("MoveEditor_DeleteMoveSetPopupDescription", LocalizationManager.Category.Phrases);
            System.Action yesAction = new System.Action(() =>
            {
                DeleteAllMoves(true);
            });
            System.Action noAction = new System.Action(() =>
            {

            });
            GUIManager.Instance.PopUpMgr.SpawnWarningWindowDecision(popupHeader, popupText, yesAction, noAction, PopUpManager.DisplayOption.None, PopUpManager.CallOrder.ActThenDespawn);
        }

        public void DeleteAllMoves(bool createDefaultMove)
        {
            // A recursive delete of the whole root directory. Directory.Delete throws if the
            // directory does not exist.
            Directory.Delete(MoveEditorSerializer.GetRootDirectory(), true);
            DestroyAllMoveVariants();
            AllMoveVariants.Clear();
            moveDataToMoveGUI.Clear();
            ClearListsInNestedDicts();
            // This clears the last edited move, so a later selection falls back to the first
            // available move.
            settings.LastEditMove = null;
            if (createDefaultMove)
            {
                CreateDefaultMove();
                ForceFrameUpdate();
            }
        }

        /// <summary>
        /// Toggling each layout group forces its layout to rebuild. This happens once per end of
        /// frame, after newly added or removed variants exist.
        /// </summary>
        private IEnumerator LateFrameUpdate()
        {
            foreach (var vlg in allVLGs)
            {
                yield return new WaitForEndOfFrame();
                vlg.enabled = false;
                vlg.enabled = true;
            }
        }
        #region init

        private void InitPlayStyles()
        {
            var index = 0;
            var modifedIndex = 0;
            // The dropdown index follows enum order, because other code casts the dropdown value
            // straight back to ID.
            foreach (var playstyle in (ID[])Enum.GetValues(typeof(ID)))
            {
                var option = new List<TMP_Dropdown.OptionData>();
                option.Add(new TMP_Dropdown.OptionData(SettingsService.GetLocalizedWord(playstyle.ToString())));
                PlayStyleDropdown.AddOptions(option);
                if (playstyle == currentUser.userSettings.GetSelectedPlayStyle().PlayStyleType)
                {
                    modifedIndex = index;
                }
                index++;
            }
            PlayStyleDropdown.value = modifedIndex;
        }

        private void InitFormations(ID playstyle, int index)
        {
            List<FormationID> formations = GUIManager.Instance.RefLib.FormationLibrary.GetComponent<FormationLibrary>().GetPlayStyleFormations(playstyle);
            var options = new List<TMP_Dropdown.OptionData>();
            foreach (var formation in formations)
            {

                string formationString = "";
                var currentFormationString = formation.ID.ToString();
                // This puts " - " between the characters of the formation ID's name. For example,
                // "ABC" becomes "A - B - C".
                for (int i = 0; i < currentFormationString.Length; i++)
                {
                    if (i == 0)
                    {
                        formationString = formationString + currentFormationString[i];
                    }
                    else
                    {
                        formationString = formationString + " - " + currentFormationString[i];
                    }
                }
                options.Add(new TMP_Dropdown.OptionData(formationString));
            }
            FormationDropdown.ClearOptions();
            FormationDropdown.AddOptions(options);
            // Assigning the value the dropdown already has does not raise onValueChanged, so the
            // kicker positions are refreshed directly in that case.
            if (FormationDropdown.value == index)
            {
                InitKickerPositions();
            }
            else
            {
                FormationDropdown.value = index;
            }
        }

        public void InitMovesSetVariants()
        {
            AllMoveVariants.Clear();
            moveDataToMoveGUI.Clear();
            foreach (TacticsMove.Category category in Enum.GetValues(typeof(TacticsMove.Category)))
            {
                if (!MoveVariantLibPerCategory.ContainsKey(category))
                {
                    MoveVariantLibPerCategory.Add(category, new Dictionary<TacticsMove.StartSituation, List<Move>>());
                }
                foreach (TacticsMove.StartSituation situation in Enum.GetValues(typeof(TacticsMove.StartSituation)))
                {
                    if (!MoveVariantLibPerCategory[category].ContainsKey(situation))
                    {
                        MoveVariantLibPerCategory[category].Add(situation, new List<Move>());
                    }
                
                    foreach (var move in MovePerCategory[category][situation])
                    {
                        // Every category and situation pair needs a NewMove entry, otherwise the
                        // lookup throws.
                        CreateLoadedMoveVariant(move, category, situation, moveVariantLibPerCategory[new KeyValuePair<TacticsMove.Category, TacticsMove.StartSituation>(category, situation)].ParentTransform).MoveData = move;
                    }
                }
            }
        }

        public void CreateNewMoveVariant(TacticsMove.Category Category, TacticsMove.StartSituation StartSituation, Transform parent)
        {
            var vlg = Instantiate(moveVariantPrefab, parent);
            var move = vlg.GetComponent<Move>();
            move.MoveManagerEditor = this;
            move.DeleteButton.onClick.AddListener(() => { ForceFrameUpdate(); });
            move.Category = Category;
            move.StartSituation = StartSituation;
            MoveVariantLibPerCategory[Category][StartSituation].Add(move);
            AllMoveVariants.Add(move.gameObject);

            var savedMove = FrameControl.NewMove(Category, StartSituation);
            move.MoveData = savedMove;
            move.NameInputField.text = savedMove.Name;

            // The data and the GUI are registered before saving, so later lookups by move data
            // find this variant.
            moveDataToMoveGUI.Add(savedMove, move);
            SetSelectedMoveVariant(move);
            FrameControl.SaveMove();
            ForceFrameUpdate();
        }

        public Move CreateLoadedMoveVariant(MoveEditorSerializer.Move moveData, TacticsMove.Category Category, TacticsMove.StartSituation StartSituation, Transform parent)
        {
            var vlg = Instantiate(moveVariantPrefab, parent);
            var move = vlg.GetComponent<Move>();
            move.MoveManagerEditor = this;
            move.DeleteButton.onClick.AddListener(() => { ForceFrameUpdate(); });
            move.Category = Category;
            move.StartSituation = StartSituation;
            move.NameInputField.text = moveData.Name;
            AllMoveVariants.Add(move.gameObject);
            moveDataToMoveGUI.Add(moveData, move);
            ForceFrameUpdate();
            MoveVariantLibPerCategory[Category][StartSituation].Add(move);

            return move;
        }

        private void InitKickerPositions()
        {
            var FormationLibrary = GUIManager.Instance.RefLib.FormationLibrary.GetComponent<FormationLibrary>();
            var formationDefinitions = FormationLibrary.CreateFormationDefinitionsDict();
            var formation = FormationLibrary.GetPlayStyleFormations((ID)PlayStyleDropdown.value)[FormationDropdown.value];
            int index = 0;
            var definition = formationDefinitions[formation];
            // Each entry of the definition is a count of kickers for the position at that index.
            // Kickers are filled in list order. For example, {1, 4, 4, 2} gives kicker 0 position
            // 0, kickers 1 to 4 position 1, and so on. The counts must not add up to more than
            // AllKickers.Count.
            for (int i = 0; i < definition.Length; i++)
            {
                for (int j = 0; j < definition[i]; j++)
                {
                    AllKickers[index].Position = (Kicker.NewPositions)i;
                    AllKickers[index].SetPositionText();
                    index++;
                }
            }
        }

        private void CreateCategoryToMoveLibDict()
        {
            moveVariantLibPerCategory = new Dictionary<KeyValuePair<TacticsMove.Category, TacticsMove.StartSituation>, NewMove>();
            foreach (var newMoveVariant in newMoveVariantLibs)
            {
                // Pairs listed more than once keep the last NewMove.
                moveVariantLibPerCategory[new KeyValuePair<TacticsMove.Category, TacticsMove.StartSituation>(newMoveVariant.Category, newMoveVariant.StartSituation)] = newMoveVariant;
            }
        }

        private void InitializeFirstMove()
        {
            if (AllMoveVariants.Count == 0)
            {
                CreateDefaultMove();
                return;
            }
            // The last edited move must still exist in moveDataToMoveGUI, otherwise the lookup
            // throws.
            Move move = moveDataToMoveGUI[settings.LastEditMove == null ? AllMoveVariants[0].GetComponent<Move>().MoveData : settings.LastEditMove];
            // The navigation buttons are clicked first so the move's list is visible before it is
            // selected.
            navigationLib.GetButtonOfCategory(move.Category).GetComponent<TreeNavigation>().OnPointerClick(null);
            navigationLib.GetButtonOfStartSituation(move.StartSituation).GetComponent<TreeNavigation>().OnPointerClick(null);
            move.SelectForEdit();
        }

        public void SelectMoveAfterDelete(TacticsMove.Category Category, TacticsMove.StartSituation StartSituation)
        {
            // While a last edited move is still recorded, the current selection is kept.
            if (settings.LastEditMove != null)
            {
                return;
            }
            if (AllMoveVariants.Count == 0)
            {
                CreateDefaultMove();
                return;
            }
            // The first variant of the same category and situation is preferred. Otherwise the
            // first variant overall is used.
            if (MoveVariantLibPerCategory[Category][StartSituation].Count > 0)
            {
                Move move = MoveVariantLibPerCategory[Category][StartSituation][0];
                navigationLib.GetButtonOfCategory(move.Category).GetComponent<TreeNavigation>().OnPointerClick(null);
                navigationLib.GetButtonOfStartSituation(move.StartSituation).GetComponent<TreeNavigation>().OnPointerClick(null);
                move.SelectForEdit();
            }
            else
            {
                Move move = AllMoveVariants[0].GetComponent<Move>();
                navigationLib.GetButtonOfCategory(move.Category).GetComponent<TreeNavigation>().OnPointerClick(null);
                navigationLib.GetButtonOfStartSituation(move.StartSituation).GetComponent<TreeNavigation>().OnPointerClick(null);
                move.SelectForEdit();
            }
        }

        private void CreateDefaultMove()
        {
            // The default move is created in the first configured category and situation.
            navigationLib.GetButtonOfCategory(newMoveVariantLibs[0].Category).GetComponent<TreeNavigation>().OnPointerClick(null);
            navigationLib.GetButtonOfStartSituation(newMoveVariantLibs[0].StartSituation).GetComponent<TreeNavigation>().OnPointerClick(null);
            CreateNewMoveVariant(newMoveVariantLibs[0].Category, newMoveVariantLibs[0].StartSituation, newMoveVariantLibs[0].ParentTransform);
        }

        private void ClearListsInNestedDicts()
        {
            foreach (TacticsMove.Category category in Enum.GetValues(typeof(TacticsMove.Category)))
            {
                foreach (TacticsMove.StartSituation situation in Enum.GetValues(typeof(TacticsMove.StartSituation)))
                {
                    MoveVariantLibPerCategory[category][situation].Clear();
                    MovePerCategory[category][situation].Clear();
                }
            }
        }

        private void ClearMoveVariantLibPerCategoryDict()
        {
            foreach (TacticsMove.Category category in Enum.GetValues(typeof(TacticsMove.Category)))
            {
                foreach (TacticsMove.StartSituation situation in Enum.GetValues(typeof(TacticsMove.StartSituation)))
                {
                    MoveVariantLibPerCategory[category][situation].Clear();
                }
            }
        }

        private void InitializeKickerNames()
        {
            var sortedFieldKickers = currentUser.userSettings.GetSelectedPlayStyle().SelectedLineUp.GetAllFieldKickers();
            var fieldKickerToPositon = currentUser.userSettings.GetSelectedPlayStyle().SelectedLineUp.GetFieldKickerToPositionDict();

            // Names are written from the last kicker backwards while the sorted lineup is read
            // forwards. The loop stops at whichever list runs out first, and empty lineup slots
            // keep their current text.
            for (int i = (AllKickers.Count - 1), j = 0; i >= 0 && j < sortedFieldKickers.Count; i--, j++)
            {
                if (sortedFieldKickers[j].Key != null)
                {
                    AllKickers[i].KickerName.text = sortedFieldKickers[j].Key.LastName + " (" + sortedFieldKickers[j].Key.GetDisplayValue(fieldKickerToPositon[sortedFieldKickers[j].Key]) + ")";
                }
            }
        }

        #endregion

        #region MonoBehaviour

        private IEnumerator Start()
        {
			currentUser = GameManager.Instance.GetCurrentUser();
			if (BallControllingKicker != null)
			{
				SetBallControllingKicker(BallControllingKicker);
			}
            AllKickerImages = new List<CanvasGroup>();
            foreach (var kicker in AllKickers)
            {
                AllKickerImages.Add(kicker.RaycastTarget);
            }
			InitPlayStyles();

            // This must be assigned before the toggles are set below, because their handlers write
            // to it.
            settings = GameManager.Instance.GetCurrentUser().userSettings.MoveEditorSettings;
            MovePerCategory = GameManager.Instance.Data.MoveSetPerUser[currentUser];
            // The listeners are added after this call, so the initial setup does not trigger
            // PlayStyleChange.
            InitFormations((ID)PlayStyleDropdown.value, currentUser.userSettings.GetSelectedPlayStyle().SelectedFormation);
            PlayStyleDropdown.onValueChanged.AddListener((int a) => { PlayStyleChange(); });
			FormationDropdown.onValueChanged.AddListener((int a) => { FormationChange(); });
			KeepSystemToggle.onValueChanged.AddListener((bool a) => { KeepSystemToggleChange(); });
			ShowNamestoggle.onValueChanged.AddListener((bool a) => { ShowNamesToggleChange(); });
            // Setting isOn after the listeners are added runs the handlers when the value differs
            // from the default.
            ShowNamestoggle.isOn = settings.ShowNames;
            KeepSystemToggle.isOn = settings.KeepSystem;

            exportMoveSetButton.onClick.AddListener(() => OpenExportPopUp());
            importMoveSetButton.onClick.AddListener(() => OpenImportPopUp());
            newMoveSetButton.onClick.AddListener(() => DeleteAllMovesPopUp());

            CreateCategoryToMoveLibDict();
            InitMovesSetVariants();
            InitKickerPositions();
            InitializeKickerNames();
            // InitializeFirstMove clicks navigation buttons, so it waits until navigation has
            // finished.
            yield return new WaitUntil(() => { return SMUtils.Select<GameGUIProcessor>().Owner.GUIRef.isNavigationInProcess == false; });
            InitializeFirstMove();
        }

        void Awake()
        {
            // Collections are created in Awake so they exist before Start or any other script adds
            // variants.
            AllMoveVariants = new List<GameObject>();
            MoveVariantLibPerCategory = new Dictionary<TacticsMove.Category, Dictionary<TacticsMove.StartSituation, List<Move>>>();
            moveDataToMoveGUI = new Dictionary<MoveEditorSerializer.Move, Move>();
        }

        void OnDestroy()
        {
            settings.ShowNames = ShowNamestoggle.isOn;
            settings.KeepSystem = KeepSystemToggle.isOn;
            settings.PlayStyleDropdownIndex = PlayStyleDropdown.value;
            settings.FormationDropdownIndex = FormationDropdown.value;
            // This requires a variant to be selected when the screen closes.
            settings.LastEditMove = SelectedMoveVariant.MoveData;
        }

        void Update()
        {
            // The arrow follows the mouse only while one of the two kickers is selected.
            if ((BallControllingKicker != null && BallControllingKicker.IsSelected) || (PassReceivingKicker != null && PassReceivingKicker.IsSelected))
            {
                UpdatePassVisualization();
            }
        }
        #endregion
    }
}
