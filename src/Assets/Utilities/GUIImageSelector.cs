using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Utilities
{
    /// <summary>
    /// Selector that shows one sprite per page, for example the manager portraits.
    /// </summary>
    public class GUIImageSelector : AGUISelector
    {
        [SerializeField]
        private Image image;

        [SerializeField]
        private List<Sprite> sprites = new List<Sprite>();

        public override int Count => sprites.Count;

        /// <summary>
        /// Uses the sprites set on the prefab.
        /// </summary>
        public void Init()
        {
            InitSelector();
        }

        public void Init(List<Sprite> sprites)
        {
            this.sprites = sprites;
            InitSelector();
        }

        public int GetCurrentPageIndex()
        {
            return index;
        }

        protected override void ShowPage()
        {
            image.sprite = sprites[index];
        }
    }
}
