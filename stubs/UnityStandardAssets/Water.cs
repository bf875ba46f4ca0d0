// Stand-in for Unity Standard Assets' UnityStandardAssets.Water (Water, WaterBase, PlanarReflection; WaterTile is in
// src): nothing is drawn, so a water tile being rendered changes nothing.
using UnityEngine;

namespace UnityStandardAssets.Water
{
	public class Water : MonoBehaviour { }

	public class WaterBase : MonoBehaviour
	{
		public void WaterTileBeingRendered(Transform tr, Camera currentCam) { }
	}

	public class PlanarReflection : MonoBehaviour
	{
		public void WaterTileBeingRendered(Transform tr, Camera currentCam) { }
	}
}
