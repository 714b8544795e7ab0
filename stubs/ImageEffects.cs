// Stand-in for Unity's Standard Assets image effects (not the package itself): the camera effects
// the intro cinematic tweaks. Nothing is rendered; each keeps the values it is given.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class DepthOfField : MonoBehaviour
	{
		public float focalLength = 10f;
	}

	public class SunShafts : MonoBehaviour { }
}
