/*
 * Moves the catapult's rock once a launch is requested, either by CatapultTargetSearch's
 * initiateLaunch or by CatapultGood's initiateProxyLaunch, and resets it when hitTarget is set.
 * The launch mode depends on the x gap to the target: far targets get a physics lob with a
 * computed ballistic velocity, nearer ones are moved kinematically along a fixed slope each frame
 * until a hit is reported.
 */
using UnityEngine;

public class CatapultLaunch : MonoBehaviour
{
	public Transform target;
	public GameObject catapultTargetSearchScript;
	public Transform spawnAmmoPos;
	public Transform ammoRock;
	public Animation ammoRockAnims;
	public GameObject ammoRockScript;

	//projectile calculations here:
	public float addedForce = 130;
	private Rigidbody rockRigidBody;
	/// <summary>
	/// Public flag; when true, Update freezes the rock, plays its explosion and clears all movement
	/// flags, itself included.
	/// </summary>
	public bool hitTarget;
	private bool moveStraight;
	private bool launchToAdjacentSlab;
	private CatapultGood catapultGoodScript;
	public CatapultProxyDT catapultProxyDT;

	private void Awake()
	{
		catapultGoodScript = transform.root.GetComponent<CatapultGood>();
		rockRigidBody = ammoRock.GetComponent<Rigidbody>();
	}

	/// <summary>
	/// Returns a 45-degree launch velocity: the flat direction gets a vertical part equal to its
	/// length, and the speed is the square root of (flat distance plus height difference) times
	/// gravity. Example: a target 9 units away at the same height with gravity 9.81 gives
	/// sqrt(88.29), about 9.4.
	/// </summary>
	Vector3 BallisticVelocity(Transform newTarget)
	{
		Vector3 direction = newTarget.position - spawnAmmoPos.position;
		float h = direction.y;
		direction.y = 0;
		float distance = direction.magnitude;
		direction.y = distance;
		distance += h;
		float velocity = Mathf.Sqrt(distance * Physics.gravity.magnitude);

		return velocity * direction.normalized;
	}


	void Update()
	{
		if (hitTarget)
		{
			rockRigidBody.isKinematic = true;
			ammoRockAnims["Explode"].speed = 2;
			ammoRockAnims.Play("Explode");
			moveStraight = false;
			launchToAdjacentSlab = false;
			hitTarget = false;
		}

		if (moveStraight)
		{
			print("MoveStraight");
			// Translate uses the rock's local axes: 6 units per second right and 3 down, a shallow
			// slope.
			ammoRock.transform.Translate(Vector3.right * 6 * Time.deltaTime);
			ammoRock.transform.Translate(Vector3.down * 3 * Time.deltaTime);
		}

		if (launchToAdjacentSlab)
		{
			print("LaunchToAdjacentSlab");
			// Same motion but descending 6 per second, a 45-degree slope.
			ammoRock.transform.Translate(Vector3.right * 6 * Time.deltaTime);
			ammoRock.transform.Translate(Vector3.down * 6 * Time.deltaTime);
		}

		//check to see if unit is to be targeted
		if (catapultTargetSearchScript.GetComponent<CatapultTargetSearch>().initiateLaunch && !catapultGoodScript.destroyed)
		{
			target = catapultTargetSearchScript.GetComponent<CatapultTargetSearch>().target;

			//if still a target
			if (target != null)
			{
				//see how far away target is from catapult
				float xDistanceFromTarget = spawnAmmoPos.position.x - target.position.x;

				//if target is past slab, lob to  adjacent slab
				if (xDistanceFromTarget < -4.8)
				{
					ammoRockAnims.Play("Rolling");
					rockRigidBody.isKinematic = false;
					ammoRock.transform.position = spawnAmmoPos.position;
					ammoRockScript.GetComponent<CatapultAmmoCollider>().thisCollider.enabled = true;
					rockRigidBody.velocity = BallisticVelocity(target);
				} 
				//if target is a slab ahead, shoot along ground
				else if (xDistanceFromTarget > -1)
				{
					ammoRockAnims.Play("Rolling");
					ammoRock.transform.position = spawnAmmoPos.position;
					ammoRockScript.GetComponent<CatapultAmmoCollider>().thisCollider.enabled = true;
					rockRigidBody.isKinematic = true;
					launchToAdjacentSlab = true;
					catapultTargetSearchScript.GetComponent<CatapultTargetSearch>().initiateLaunch = false;
				}
				//if target is just in front, shoot into unit
				else
				{
					ammoRockAnims.Play("Rolling");
					ammoRock.transform.position = spawnAmmoPos.position;
					ammoRockScript.GetComponent<CatapultAmmoCollider>().thisCollider.enabled = true;
					rockRigidBody.isKinematic = true;
					moveStraight = true;
					catapultTargetSearchScript.GetComponent<CatapultTargetSearch>().initiateLaunch = false;
				}


				//calculations for projectile lobbing
				print("xDistanceFromTarget = " + xDistanceFromTarget);
				// Only gaps of -5 or less get this extra force on top of the ballistic velocity; a
				// gap between -5 and -4.8 is lobbed without it.
				if (xDistanceFromTarget <= -5)
				{
					//launch projectile
					rockRigidBody.AddForce(transform.up * addedForce);
					rockRigidBody.AddForce(-transform.right * 30);

				}
				catapultTargetSearchScript.GetComponent<CatapultTargetSearch>().initiateLaunch = false;
			}

		}
		//////////////////////////////////////////////////The below is for the proximity attack
		if(catapultGoodScript.initiateProxyLaunch && !catapultGoodScript.destroyed)
		{
			// Proximity launches ignore distance and always use the steep roll; the stored target
			// does not steer the rock.
			target = catapultProxyDT.target;

			ammoRockAnims.Play("Rolling");
			ammoRock.transform.position = spawnAmmoPos.position;
			ammoRockScript.GetComponent<CatapultAmmoCollider>().thisCollider.enabled = true;
			rockRigidBody.isKinematic = true;
			launchToAdjacentSlab = true;


			catapultGoodScript.initiateProxyLaunch = false;
		}

	}
}
