// Stand-in for Unity Standard Assets' UnityStandardAssets.ImageEffects.BlurOptimized: a camera effect; nothing is
// drawn, so only enabled (from Behaviour) is kept.
namespace UnityStandardAssets.ImageEffects
{
	public class BlurOptimized : UnityEngine.MonoBehaviour { }
}
