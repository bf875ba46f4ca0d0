using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Assets.Utilities
{
    /// <summary>
    /// Selector that shows one text per page; the pages hold localization keys of words.
    /// </summary>
    public class GUISelectorString : AGUISelector
    {
        [SerializeField]
        private TextMeshProUGUI text;

        [SerializeField]
        private List<string> pages = new List<string>();

        public override int Count => pages.Count;

        public void Init()
        {
            InitSelector();
        }

        protected override void ShowPage()
        {
            text.text = SettingsService.GetLocalizedWord(pages[index]);
        }
    }
}
