/*
 * AspectRatioFitter that marks its layout dirty again at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class SuperAspectRatioFitter : AspectRatioFitter {

	protected override void Start ()
	{
		base.Start ();
		SetDirty ();
	}
}
