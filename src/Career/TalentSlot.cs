using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Career
{
    /// <summary>
    /// One talent slot of the manager talent trees (ManagerTalentView): its button, icon, outlines,
    /// point display and tooltip.
    /// </summary>
    public class TalentSlot : MonoBehaviour
    {
        public Button SlotBtn;

        public Image SlotIcon;

        public Image InnerBackground;

        public Image InnerOutline;

        /// <summary>
        /// Shown while the slot is hovered.
        /// </summary>
        public Image Outline;

        public GameObject PointObj;

        public Image PointBoxOutline;

        public TextMeshProUGUI PointText;

        public UIHover HoverDetector;

        public Transform ToolTipAnchor;

        /// <summary>
        /// The tooltip lines of the slot's talent (TalentTreeManager.GetTooltipString).
        /// </summary>
        public List<string> ToolTipText;
    }
}
