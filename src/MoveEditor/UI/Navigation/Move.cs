/*
 * A list entry in the move editor for one move variant. Its buttons select it for editing, toggle
 * whether it is used, or delete it after a confirmation popup. Its name field is checked when
 * editing ends. Renaming and deleting keep the manager's collections, which are keyed by Category
 * and StartSituation, in step with the file the serializer stores under the variant's name.
 */
using System;
using System.Collections.Generic;
using MoveEditor.UI.Navigation;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

namespace MoveEditor.UI.Navigation
{
    public class Move : MonoBehaviour
    {
        public Button DeleteButton;
        public Button EditButton;
        public Button UseButton;
        /// <summary>
        /// Starts false and is changed only by ChangeUsageState, so the first toggle shows the
        /// entry at full alpha with the eye sprite.
        /// </summary>
        private bool isUsed;

        public CanvasGroup CanvasGroup;
        public MoveEditorManager MoveManagerEditor;
        public Enums.Tactics.Move.Category Category;
        public Enums.Tactics.Move.StartSituation StartSituation;
        public TMPro.TMP_InputField NameInputField;
        public MoveEditorSerializer.Move MoveData;
        public Image UseImage;
        public Sprite EyeImage;
        public Sprite CrossedEyeImage;
        [SerializeField] private Image Background;

        private void Awake()
        {
            EditButton.onClick.AddListener(() => {
                SelectForEdit();
                
            });
            
            UseButton.onClick.AddListener(() => {
                ChangeUsageState();
            });

            DeleteButton.onClick.AddListener((() => {
                DeleteWarningPopUp();
            }));
            // The text that onEndEdit passes in is ignored; NameValidation reads the field again
            // itself.
            NameInputField.onEndEdit.AddListener(a => {
                NameValidation();
            });
        }

        /// <summary>
        /// Changes the background color of this instance if it is the currently selected MoveVariant
        /// </summary>
        /// <param name="isMarked">Whether this instance is the selected MoveVariant</param>
        public void MarkMoveVariant(bool isMarked)
        {
            if (isMarked)
            {
                // The selected variant gets a translucent green background; the else branch fades
                // the background almost fully out.
                Background.color = new Color(0.5f, 1, 0.5f, 0.75f);
            }
            else
            {
                Background.color = new Color(1, 1, 1, 0.001f); //The values should be a non 0 value, otherwise all of the cell would get displayed
            }
        }

        public void ChangeUsageState()
        {
            isUsed = !isUsed;
            CanvasGroup.alpha = isUsed ? 1 : 0.5f;
            UseImage.overrideSprite = isUsed ? EyeImage : CrossedEyeImage;
        }

        public void NameValidation()
        {
            var nameToValidate = NameInputField.text;

            // An empty name is replaced by the localized "Default" word before the duplicate
            // check, so a variant never keeps an empty name.
            if (nameToValidate == "")
            {
                nameToValidate = SettingsService.GetLocalizedWord("Default");
                NameInputField.text = nameToValidate;
            }

            // Each pass appends "_" plus the localized copy word to the growing name, so with the
            // copy word X a clashing "Name" becomes "Name_X", then "Name_X_X", until no other
            // entry in the same category and start situation uses it.
            while (IsMoveVariantNameAlreadyInUse(NameInputField.text))
            {
                var copyLocal = SettingsService.GetLocalizedWord("Copy");
                NameInputField.text = nameToValidate += "_" + copyLocal;
            }

            // The file is renamed using the old MoveData.Name before that name is overwritten,
            // because the old name is what locates the file.
            MoveEditorSerializer.RenameMoveVariantFile(Category, StartSituation, MoveData.Name, NameInputField.text);
            MoveData.Name = NameInputField.text;
        }

        /// <summary>
        /// Called by clicking the edit button
        /// Sets this <see cref="Move"/> as selected and triggers updates
        /// </summary>
        public void SelectForEdit()
        {
            MoveManagerEditor.SetSelectedMoveVariant(this);
            MoveManagerEditor.FrameControl.LoadMove();
        }

        public void DeleteMoveVariant()
        {
            // The game object is destroyed first, then the data, the library entry and the file
            // are removed. Only after that is a new variant selected and the frame refreshed, so
            // the new selection is made from lists that no longer hold this entry.
            MoveManagerEditor.AllMoveVariants.Remove(gameObject);
            DestroyImmediate(gameObject);
            MoveManagerEditor.MovePerCategory[Category][StartSituation].Remove(MoveData);
            MoveManagerEditor.MoveVariantLibPerCategory[Category][StartSituation].Remove(this);
            MoveEditorSerializer.DeleteFile(Category, StartSituation, MoveData.Name);
            MoveManagerEditor.SelectMoveAfterDelete(Category, StartSituation);
            MoveManagerEditor.ForceFrameUpdate();
        }

        private void DeleteWarningPopUp()
        {
            string deleteConfirmation = SettingsService.GetLocalizedWord("DeleteConfirmation");
            string deleteWarning = SettingsService.GetLocalizedText("MoveEditor_DeleteMovePopupDescription", LocalizationManager.Category.Phrases);
            Action yesFunction = () =>
            {
                DeleteMoveVariant();
            };
            // Declining does nothing, and the popup is asked to act on the choice before it
            // despawns.
            Action noFunction = () =>
            {
            };

            GUIManager.Instance.PopUpMgr.SpawnWarningWindowDecision(deleteConfirmation, deleteWarning, yesFunction, noFunction,
                PopUpManager.DisplayOption.None, PopUpManager.CallOrder.ActThenDespawn);
        }

        bool IsMoveVariantNameAlreadyInUse(string name)
        {
            // Only entries with this variant's own category and start situation are compared. This
            // instance is skipped, so keeping its current name does not count as a clash.
            var currentMoveInstanceList = MoveManagerEditor.MoveVariantLibPerCategory[Category][StartSituation];

            foreach (var moveInstance in currentMoveInstanceList)
            {
                if (moveInstance.MoveData.Name == name && moveInstance != this)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
