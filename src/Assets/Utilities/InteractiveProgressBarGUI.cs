using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Utilities
{
    /// <summary>
    /// A bar of steps that the user raises or lowers with the Prev and Next buttons: the bar fills
    /// up to the chosen step and the text shows its element, for example a win premium.
    /// </summary>
    public class InteractiveProgressBarGUI : AGUISelector
    {
        [SerializeField]
        private Image fill;

        [SerializeField]
        private TextMeshProUGUI elementText;

        [SerializeField]
        private List<string> elements = new List<string>();

        public override int Count => elements.Count;

        /// <summary>
        /// Replaces the elements set on the prefab; call it before Init.
        /// </summary>
        public void SetList(List<string> elements)
        {
            this.elements = elements;
        }

        public void Init(int startIndex)
        {
            index = startIndex;
            InitSelector();
        }

        public int GetCurIndex()
        {
            return index;
        }

        /// <summary>
        /// The current element must be a number, for example "500".
        /// </summary>
        public decimal GetCurrElementConvertToDecimal()
        {
            return decimal.Parse(elements[index]);
        }

        protected override void ShowPage()
        {
            fill.fillAmount = (index + 1) / (float)Count;
            elementText.text = elements[index];
        }
    }
}
