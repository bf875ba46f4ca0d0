using UnityEngine;

namespace Assets.Utilities
{
    /// <summary>
    /// Reacts to the steps of an AGUISelector: OnStart when the selector is set up, then after
    /// every Next or Prev step, and OnEnd when the selector is destroyed.
    /// </summary>
    public abstract class AGUISelectorButtonController : MonoBehaviour
    {
        public abstract void OnStart(AGUISelector pages);
        public abstract void NextButtonPressed();
        public abstract void PrevButtonPressed();
        public abstract void OnEnd();
    }
}
