/*
 * Flies an arrow along a ballistic arc to a target. When startArrowCR is raised and a projectile
 * is assigned, Update starts one SimulateProjectile run and lowers the flag. The coroutine places
 * the projectile at the dummy bone, aims it at the target and chooses launch values by distance,
 * then moves it each frame until the computed flight time has passed.
 */
using UnityEngine;
using System.Collections;

public class ProjectileSimulation : MonoBehaviour
{
	public Transform Target;
	public GameObject arrowPrefab;
	public float firingAngle = 60.0f;
	public float gravity = 35.0f;
	public Transform Projectile;

	public bool startArrowCR;

	Transform myTransform;

	public Transform dummyBoneArrow;

	void Awake ()
	{
		myTransform = dummyBoneArrow;
	}

	bool lookAtActive;

	void Update ()
	{
		if (startArrowCR == true && Projectile != null) {
			StartCoroutine (SimulateProjectile ());
			startArrowCR = false;
		}
	}
		
	IEnumerator SimulateProjectile ()
	{
		// Rotate projectile to face target.
		if (Projectile != null && Target != null) {
			Projectile.rotation = Quaternion.LookRotation (Target.position - Projectile.position);
		
			// myTransform is the dummy bone assigned in Awake, so each shot starts from that bone.
			Projectile.position = myTransform.position + new Vector3 (0, 0.0f, 0);

			// Calculate distance to target
			float target_Distance = Vector3.Distance (Projectile.position, Target.position);

			Animation arrowAnim = Projectile.transform.GetChild (0).GetComponent<Animation> ();

			// Bands 1.95 units wide set angle, gravity and spin. At distances over 13.65 or at
			// most 1.95, the previous shot's values or the inspector defaults stay in use.
			if (target_Distance <= 13.65f && target_Distance > 11.7f) {
				firingAngle = 60f;
				gravity = 35.0f;
				arrowAnim ["ArcherGoodArrowRotation"].speed = 1f;
			}

			if (target_Distance <= 11.7f && target_Distance > 9.75f) {
				firingAngle = 60f;
				gravity = 35.0f;
				arrowAnim ["ArcherGoodArrowRotation"].speed = 0.95f;
			}

			if (target_Distance <= 9.75f && target_Distance > 7.8f) {
				firingAngle = 65f;
				gravity = 45.0f;
				arrowAnim ["ArcherGoodArrowRotation"].speed = 1.25f;
			}

			if (target_Distance <= 7.8f && target_Distance > 5.85f) {
				firingAngle = 68f;
				gravity = 50f;
				arrowAnim ["ArcherGoodArrowRotation"].speed = 1.1f;
			}

			if (target_Distance <= 5.85f && target_Distance > 3.9f) {
				firingAngle = 66f;
				gravity = 55f;
				arrowAnim ["ArcherGoodArrowRotation"].speed = 1.52f;
			}

			if (target_Distance <= 3.9f && target_Distance > 1.95f) {
				firingAngle = 67f;
				gravity = 55f;
				arrowAnim ["ArcherGoodArrowRotation"].speed = 2.3f;
			}

			// Projectile velocity for the target distance
			float projectile_Velocity = target_Distance / (Mathf.Sin (2 * firingAngle * Mathf.Deg2Rad) / gravity);

			// Horizontal and Vertical velocity to calculate projectile launch angle and direction
			float Vx = Mathf.Sqrt (projectile_Velocity) * Mathf.Cos (firingAngle * Mathf.Deg2Rad);
			// projectile_Velocity is the squared launch speed from the range formula v² = d·g /
			// sin 2θ, so its root is the speed. For example, d = 12, θ = 60° and g = 35 give v² ≈
			// 485 and v ≈ 22.0, so Vx ≈ 11.0, Vy ≈ 19.1, and the flight time is 12 / 11.0 ≈ 1.09
			// s.
			float Vy = Mathf.Sqrt (projectile_Velocity) * Mathf.Sin (firingAngle * Mathf.Deg2Rad);

			// Flight duration of the Projectile
			float flightDuration = target_Distance / Vx;

			// Each frame moves the arrow along its local axes; the upward speed falls by gravity
			// times elapsed time, and the loop stops once that time reaches the flight duration.
			float elapse_time = 0;

			while (elapse_time < flightDuration) {

				Projectile.Translate (0, (Vy - (gravity * elapse_time)) * Time.deltaTime, Vx * Time.deltaTime);
			
				elapse_time += Time.deltaTime;
			
				yield return null;
			}
		} else {
			yield break;
		}
			
	}
}
