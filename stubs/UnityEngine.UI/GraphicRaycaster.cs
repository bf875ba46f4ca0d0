// Stand-in for Unity's UnityEngine.UI.GraphicRaycaster: nothing is drawn, so a ray hits no graphic.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class GraphicRaycaster : BaseRaycaster
	{
		public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList) { }
	}
}
