/*
 * Moves this object between two stored positions, or toward another transform, with a coroutine
 * that samples followCurve over duration seconds and can fade a CanvasGroup alongside. Each Start
 * method stops the running coroutine before starting its own, so at most one animation writes
 * position and alpha, and activeAnimation holds its handle. Awake caches the RectTransform used
 * for local moves. Blend-in fades alpha 0 to 1 and blend-out 1 to 0; only the move coroutine
 * raises AnimationStart and AnimationEnd.
 */
using UnityEngine;

namespace DorlaRen.UI.Animations
{
    public class MoveTo : MonoBehaviour
    {
        public delegate void AnimationEvent();

        [SerializeField] private CanvasGroup canvasGrp;
        [SerializeField] private Vector3 firstPosition;
        [SerializeField] private Vector3 secondPosition;
        [SerializeField] private Transform objectToFollow;
        [SerializeField] private Transform objectFollower;
        [SerializeField] private AnimationCurve followCurve;
        [SerializeField] private float duration;
        /// <summary>
        /// Null while idle; cleared by StopAnimation and by each coroutine when its loop ends.
        /// </summary>
        private Coroutine activeAnimation;
        public AnimationEvent AnimationEnd;
        public AnimationEvent AnimationStart;

        private RectTransform rect;


        void Awake()
        {
            Debug.Log("AWAKE");
            rect = this.transform.GetComponent<RectTransform>();

        }

        public void SetFirstPosition(Vector3 position)
        {
            firstPosition = position;
        }

        public void SetSecondPosition(Vector3 position)
        {
            secondPosition = position;
        }

        public void SetObjectToFollow(Transform transform)
        {
            objectToFollow = transform;
        }

        public void SetObjectFollower(Transform transform)
        {
            objectFollower = transform;
        }

        public void StartBlendInAnimation(bool useLocalPosition = true)
        {
            if (activeAnimation != null) StopCoroutine(activeAnimation);

            activeAnimation = StartCoroutine(AnimMoveTo(firstPosition, secondPosition, 0, 1, duration, useLocalPosition));
        }

        public void StartBlendOutAnimation()
        {
            if (activeAnimation != null) StopCoroutine(activeAnimation);

            // No flag is passed, so blend-out always moves the local position, even after a
            // world-space blend-in.
            activeAnimation = StartCoroutine(AnimMoveTo(secondPosition, firstPosition, 1, 0, duration));
        }

        public void StartFollowAnimation()
        {
            if (activeAnimation != null) StopCoroutine(activeAnimation);

            activeAnimation = StartCoroutine(AnimFollowObj(objectFollower, objectToFollow, 0, 1, duration));
        }

        public void StopAnimation()
        {
            // The object stays at its current interpolated position and alpha, and AnimationEnd is
            // not raised.
            if (activeAnimation != null) StopCoroutine(activeAnimation);
            activeAnimation = null;
        }


        //Moves Object obj1 to Obj2 interpolated from start to end Value
        private System.Collections.IEnumerator AnimFollowObj(Transform start, Transform end, int alphaStartValue, int alphaEndValue, float duration)
        {
            var time = 0.0f;
            while (time < duration)
            {

                time += Time.deltaTime;
                // rate is time divided by duration, e.g. duration 0.5 and time 0.25 gives 0.5; the
                // last frame can push it past 1 because time overshoots.
                var rate = 1.0f / duration * time;
                // Both transforms are read every frame, so a moving target is tracked;
                // LerpUnclamped lets curve values outside 0 to 1 overshoot, while the alpha Lerp
                // clamps.
                transform.position = Vector3.LerpUnclamped(start.position, end.position, followCurve.Evaluate(rate));
                if (canvasGrp != null)
                    canvasGrp.alpha = Mathf.Lerp(alphaStartValue, alphaEndValue, rate);
                yield return new WaitForEndOfFrame();
            }
            activeAnimation = null;
        }

        //Moves Object start to end position interpolated from start to end Value
        private System.Collections.IEnumerator AnimMoveTo(Vector3 start, Vector3 end, int alphaStartValue, int alphaEndValue, float duration, bool useLocalPosition = true)
        {
            var time = 0.0f;
            // With a duration of zero or less the loop never runs, so AnimationEnd follows at once
            // without any movement.
            AnimationStart?.Invoke();
            while (time < duration)
            {
                time += Time.deltaTime;
                var rate = 1.0f / duration * time;


                if (useLocalPosition)
                {
                    rect.localPosition = Vector3.LerpUnclamped(start, end, followCurve.Evaluate(rate));
                }

                else
                {
                    transform.position = Vector3.LerpUnclamped(start, end, followCurve.Evaluate(rate));
                }


                if (canvasGrp != null)
                    canvasGrp.alpha = Mathf.Lerp(alphaStartValue, alphaEndValue, rate);


                yield return new WaitForEndOfFrame();
            }
            // Cleared before AnimationEnd so a handler that starts a new animation keeps its
            // handle.
            activeAnimation = null;
            AnimationEnd?.Invoke();
        }

        public float GetDuration()
        {
            return duration;
        }

    }

}
