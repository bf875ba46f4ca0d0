using System;
using UnityEngine;
using UnityEngine.Events;

namespace UnityStandardAssets.Water
{
    [ExecuteInEditMode]
    public class WaterTile : MonoBehaviour
    {
        /// <summary>
        /// Filled on Start only if it was not already assigned in the Inspector; see
        /// AcquireComponents.
        /// </summary>
        public PlanarReflection reflection;
        public WaterBase waterBase;

        public void Start()
        {
            AcquireComponents();
        }

        /// <summary>
        /// Looks for each component on the parent when the tile has one, otherwise on the tile
        /// itself. There is no fallback between the two, so a tile whose parent lacks a component
        /// keeps it null. Fields that are already set are left untouched.
        /// </summary>
        void AcquireComponents()
        {
            if (!reflection)
            {
                if (transform.parent)
                {
                    reflection = transform.parent.GetComponent<PlanarReflection>();
                }
                else
                {
                    reflection = transform.GetComponent<PlanarReflection>();
                }
            }

            if (!waterBase)
            {
                if (transform.parent)
                {
                    waterBase = transform.parent.GetComponent<WaterBase>();
                }
                else
                {
                    waterBase = transform.GetComponent<WaterBase>();
                }
            }
        }

        // This is called when it's known that the object will be rendered by some
        // camera. We render reflections and do other updates here.
        // Because the script executes in edit mode, reflections for the scene view
        // camera will just work!
        public void OnWillRenderObject()
        {
            // Each call is skipped when its component was not found, so a tile can still render
            // with only one of the two updates, or neither.
            if (reflection)
            {
                reflection.WaterTileBeingRendered(transform, Camera.current);
            }
            if (waterBase)
            {
                waterBase.WaterTileBeingRendered(transform, Camera.current);
            }
        }
    }
}

namespace Assets.Utilities
{
    /// <summary>
    /// A frame-driven timer that can either repeat or run once, and raises an event every time its
    /// interval elapses.
    /// </summary>
    [Serializable]
    public class FloatTimer
    {
        [SerializeField]
        private bool _autoReset;
        bool _isFinished;

        [SerializeField]
        [HeaderAttribute("DebugMode")]
        private float internTimer;

        [SerializeField]
        private int counter;

        [SerializeField]
        private bool _isReached;

        public bool IsReached
        {
            get => _isReached;
            set => _isReached = value;
        }
        public bool IsFinished => _isFinished;

        public bool AutoReset { get => _autoReset; set => _autoReset = value; }

        [SerializeField]
        private float _timer = 1f;
        public float Timer { get => _timer; set => _timer = value; }

        /// <summary>
        /// This field is not marked SerializeField, so listeners exist only at runtime and are
        /// added through AddTimerReachedListenerEvent.
        /// </summary>
        [HideInInspector]
        FloatTimerEvent OnTimerReachedEvent = new FloatTimerEvent();

        [Serializable]
        public class FloatTimerEvent : UnityEvent<FloatTimer> { }

        public int Counter { get => counter; }

        public FloatTimer() { }
        public FloatTimer(float timer, bool autoReset)
        {
            this._timer = timer;
            this._autoReset = autoReset;
        }

        private void Init(float timer)
        {
            this._timer = timer;
        }

        /// <summary>
        /// Restarts the time and the count and clears the reached flag, but leaves IsFinished as it
        /// was.
        /// </summary>
        public void Reset()
        {
            internTimer = 0;
            counter = 0;
            _isReached = false;
        }

        public void AddTimerReachedListenerEvent(UnityAction<FloatTimer> listener)
        {
            OnTimerReachedEvent.AddListener(listener);
        }

        /// <summary>
        /// Call this once per frame. Time accumulates by Time.deltaTime until it reaches _timer.
        /// The next call after that only clears IsReached and adds no time. With autoReset,
        /// counting resumes on the call after; otherwise the timer becomes finished and every later
        /// call returns at once.
        /// </summary>
        public void UpdateTimer()
        {
            if (_isFinished)
            {
                return;
            }
            if (_isReached)
            {
                if (_autoReset)
                {
                    _isReached = false;
                    return;
                }
                _isReached = false;
                _isFinished = true;
                return;
            }

            internTimer += Time.deltaTime;

            // Example: with _timer 1 and deltaTime 0.4, the totals are 0.4, 0.8 and 1.2, so the
            // third call fires. The 0.2 overshoot is dropped because internTimer is set to 0
            // rather than reduced by _timer.
            if (internTimer >= _timer)
            {
                // Listeners run before any state changes, so during the callback IsReached is
                // still false and Counter still holds the previous count.
                OnTimerReachedEvent.Invoke(this);
                internTimer = 0;
                _isReached = true;
                counter++;
            }
        }
    }

    /// <summary>
    /// Shows or hides the previous and next buttons of an AGUISelector, so neither is offered at
    /// its end of the page range.
    /// </summary>
    public class GUISelectorControllerActivate : AGUISelectorButtonController
    {

        AGUISelector mainPages;

        /// <summary>
        /// pages must be supplied here before either button handler runs, since both handlers
        /// dereference mainPages.
        /// </summary>
        public override void OnStart(AGUISelector pages)
        {
            mainPages = pages;
            mainPages.PrevButton.gameObject.SetActive(false);
        }

        public override void NextButtonPressed()
        {
            // Hides Next once GetIndex equals Count - 1; with 3 pages that is index 2. Prev is
            // shown again because moving forward leaves a page behind.
            if (mainPages.GetIndex() == mainPages.Count - 1)
            {
                mainPages.NextButton.gameObject.SetActive(false);
            }
            if (!mainPages.PrevButton.gameObject.activeSelf)
            {
                mainPages.PrevButton.gameObject.SetActive(true);
            }
        }

        public override void PrevButtonPressed()
        {
            // Mirrors NextButtonPressed: index 0 hides Prev, and Next is shown again.
            if (mainPages.GetIndex() == 0)
            {
                mainPages.PrevButton.gameObject.SetActive(false);
            }
            if (!mainPages.NextButton.gameObject.activeSelf)
            {
                mainPages.NextButton.gameObject.SetActive(true);
            }
        }

        public override void OnEnd()
        {
        }
    }
}
