/*
 * Destroys its GameObject once its ParticleSystem has no live particles left.
 */
using UnityEngine;

public class DestroyParticleSystem : MonoBehaviour
{
	private ParticleSystem ps;

	public void Start()
	{
		ps = GetComponent<ParticleSystem>();
	}
	void Update()
	{
		if (ps)
		{
			if (!ps.IsAlive())
			{
				Destroy(gameObject);
			}
		}
	}
}
