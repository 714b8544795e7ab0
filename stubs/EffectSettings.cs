// Stand-in for the effects package behind EffectSettings (not the package itself): an effect root
// that is told about collisions. It keeps the collisions it was told of, so that a run can read them.
using UnityEngine;

public class CollisionInfo { }

public class EffectSettings : MonoBehaviour
{
	public int collisions;
	public CollisionInfo lastCollision;

	public void OnCollisionHandler(CollisionInfo e)
	{
		lastCollision = e;
		collisions++;
	}
}
