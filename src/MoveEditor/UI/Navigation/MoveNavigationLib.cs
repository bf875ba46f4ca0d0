/*
 * Maps move categories and start situations to fixed positions in one serialized button list, and
 * makes every button force a move editor frame update when clicked. The inspector order of the
 * list therefore decides which button belongs to which case. Indexes 0, 3, 9 and 11 are
 * categories, and 1, 2, 4 to 8, 10 and 12 are start situations, so the list needs at least
 * thirteen entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace MoveEditor.UI.Navigation
{
    public class MoveNavigationLib : MonoBehaviour
    {
        [SerializeField] private List<Button> buttons;
        [SerializeField] private MoveEditorManager moveEditorManager;

        private void Start()
        {
            foreach (var button in buttons)
            {
                // Every button in the list gets the same refresh listener, added once in Start.
                button.onClick.AddListener(() =>
                {
                    moveEditorManager.ForceFrameUpdate();
                });
            }
        }

        /// <summary>
        /// Only Corners, FreeKicks, Goalkeeper and KickOff are mapped; any other category falls
        /// through to the exception.
        /// </summary>
        public Button GetButtonOfCategory(Enums.Tactics.Move.Category category)
        {
            switch (category)
            {
                case Enums.Tactics.Move.Category.Corners:
                    return buttons[0];

                case Enums.Tactics.Move.Category.FreeKicks:
                    return buttons[3];
                
                case Enums.Tactics.Move.Category.Goalkeeper:
                    return buttons[9];
                
                case Enums.Tactics.Move.Category.KickOff:
                    return buttons[11];
            }

            throw new Exception("Category not found");
        }

        /// <summary>
        /// A start situation not listed here ends in the exception, and a list shorter than the
        /// index used throws on access.
        /// </summary>
        public Button GetButtonOfStartSituation(Enums.Tactics.Move.StartSituation startSituation)
        {
            switch (startSituation)
            {
                case Enums.Tactics.Move.StartSituation.OffensivLeftSide:
                    return buttons[1];
                case Enums.Tactics.Move.StartSituation.OffensivRightSide:
                    return buttons[2];
                case Enums.Tactics.Move.StartSituation.PenaltyLineLeftSide:
                    return buttons[4];
                case Enums.Tactics.Move.StartSituation.PenaltyLineRightSide:
                    return buttons[5];
                case Enums.Tactics.Move.StartSituation.PenaltyLineCenterRight:
                    return buttons[6];
                case Enums.Tactics.Move.StartSituation.PenaltyLineCenter:
                    return buttons[7];
                case Enums.Tactics.Move.StartSituation.PenaltyLineCenterLeft:
                    return buttons[8];
                case Enums.Tactics.Move.StartSituation.PenaltyLine:
                    return buttons[10];
                case Enums.Tactics.Move.StartSituation.CenterSpot:
                    return buttons[12];
            }

            throw new Exception("StartSituation not found");
        }
    }
}
