// Stand-in for Unity's standard assets image effects: MotionBlur is a behaviour that is only switched on and off.
namespace UnityStandardAssets.ImageEffects
{
	public class MotionBlur : UnityEngine.MonoBehaviour { }
}
