// Stand-in for the Xffect effects package (not the package itself): the effect component and the
// weapon trail the units switch on and off. Nothing is drawn; each keeps the state it is told.
using UnityEngine;

namespace Xft
{
	public class XffectComponent : MonoBehaviour
	{
		public bool isActive;
		public float fadeOutTime;

		public void Active()
		{
			isActive = true;
		}

		public void DeActive()
		{
			isActive = false;
		}

		/// <summary>
		/// Fades the effect out over the given seconds.
		/// </summary>
		public void StopSmoothly(float fadeTime)
		{
			fadeOutTime = fadeTime;
			isActive = false;
		}
	}

	public class XWeaponTrail : MonoBehaviour
	{
		public bool isActive = true;

		public void Deactivate()
		{
			isActive = false;
		}
	}
}
