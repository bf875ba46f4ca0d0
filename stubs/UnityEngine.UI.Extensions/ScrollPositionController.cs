// Stand-in for Unity UI Extensions' UnityEngine.UI.Extensions.ScrollPositionController: keeps the scroll position
// (in items) and reports it through OnUpdatePosition. ScrollTo moves there at once; outside Unrestricted the
// position stays within the items. There is no pointer, so drags move nothing.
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

		public UpdatePositionEvent OnUpdatePosition = new UpdatePositionEvent();
		public MovementType movementType = MovementType.Elastic;

		public void SetDataCount(int dataCount) { this.dataCount = dataCount; }

		public void ScrollTo(int index, float duration)
		{
			float position = index;
			if (movementType != MovementType.Unrestricted)
				position = Math.Max(0, Math.Min(index, dataCount - 1));
			currentScrollPosition = position;
			OnUpdatePosition.Invoke(currentScrollPosition);
		}
	}
}
