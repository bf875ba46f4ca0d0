/*
 * An invisible Graphic: it builds an empty mesh and skips material and vertex rebuilds, so it can
 * still act as a UI raycast target.
 */
using UnityEngine;
using UnityEngine.UI;

public class NonGraphicRayCastTarget : Graphic
{
	public override void SetMaterialDirty()
	{
		return;
	}

	public override void SetVerticesDirty()
	{
		return;
	}

	protected override void OnPopulateMesh(VertexHelper vh)
	{
		vh.Clear();
	}
}
