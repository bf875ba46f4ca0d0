// Stand-in for Unity UI Extensions' UnityEngine.UI.Extensions.ScrollPositionController: keeps the scroll position
// (in items) and reports it through OnUpdatePosition. ScrollTo moves there over the given duration, reporting the
// position each frame until it arrives; outside Unrestricted the target stays within the items. There is no
// pointer, so drags move nothing.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI.Extensions
{
	public class ScrollPositionController : UIBehaviour
	{
		public enum MovementType { Unrestricted, Elastic, Clamped }

		[Serializable]
		public class UpdatePositionEvent : UnityEvent<float> { }

		int dataCount;
		float currentScrollPosition;
		bool autoScrolling;
		float autoScrollStartTime, autoScrollDuration, autoScrollStartPosition, autoScrollTarget;

		public UpdatePositionEvent OnUpdatePosition = new UpdatePositionEvent();
		public MovementType movementType = MovementType.Elastic;

		public void SetDataCount(int dataCount) { this.dataCount = dataCount; }

		public void ScrollTo(int index, float duration)
		{
			float position = index;
			if (movementType != MovementType.Unrestricted)
				position = Math.Max(0, Math.Min(index, dataCount - 1));
			autoScrolling = true;
			autoScrollStartTime = Time.realtimeSinceStartup;
			autoScrollDuration = duration;
			autoScrollStartPosition = currentScrollPosition;
			autoScrollTarget = position;
			Update();
		}

		void Update()
		{
			if (!autoScrolling)
				return;
			float alpha = autoScrollDuration <= 0f ? 1f : Mathf.Clamp01((Time.realtimeSinceStartup - autoScrollStartTime) / autoScrollDuration);
			currentScrollPosition = autoScrollStartPosition + (autoScrollTarget - autoScrollStartPosition) * alpha;
			if (alpha >= 1f)
				autoScrolling = false;
			OnUpdatePosition.Invoke(currentScrollPosition);
		}
	}
}
