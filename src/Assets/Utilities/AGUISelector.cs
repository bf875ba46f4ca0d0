using UnityEngine;
using UnityEngine.UI;

namespace Assets.Utilities
{
    /// <summary>
    /// Base of the page selectors: the Prev and Next buttons step the index through Count pages and
    /// stop at either end. An optional button controller is told of every step, for example to hide
    /// a button at the end it has reached.
    /// </summary>
    public abstract class AGUISelector : MonoBehaviour
    {
        public Button PrevButton;
        public Button NextButton;

        [SerializeField]
        private AGUISelectorButtonController buttonController;

        protected int index;

        public abstract int Count { get; }

        public int GetIndex()
        {
            return index;
        }

        /// <summary>
        /// Clamps the index to the pages there are and shows that page.
        /// </summary>
        public void SetSelector(int newIndex)
        {
            index = Mathf.Clamp(newIndex, 0, Mathf.Max(Count - 1, 0));
            if (Count > 0)
            {
                ShowPage();
            }
        }

        /// <summary>
        /// Wires the buttons (listeners of an earlier call are removed) and shows the current page.
        /// </summary>
        protected void InitSelector()
        {
            PrevButton.onClick.RemoveAllListeners();
            PrevButton.onClick.AddListener(Prev);
            NextButton.onClick.RemoveAllListeners();
            NextButton.onClick.AddListener(Next);
            if (buttonController != null)
            {
                buttonController.OnStart(this);
            }
            SetSelector(index);
        }

        /// <summary>
        /// Shows the page at index; called only while there is at least one page.
        /// </summary>
        protected abstract void ShowPage();

        private void Next()
        {
            SetSelector(index + 1);
            if (buttonController != null)
            {
                buttonController.NextButtonPressed();
            }
        }

        private void Prev()
        {
            SetSelector(index - 1);
            if (buttonController != null)
            {
                buttonController.PrevButtonPressed();
            }
        }

        protected void OnDestroy()
        {
            if (buttonController != null)
            {
                buttonController.OnEnd();
            }
        }
    }
}
