/*
 * Runs a friendly catapult unit: a spawn animation plays first, then Update starts the Fire
 * coroutine whenever a target is flagged and no shot cycle is in progress, and ChargeAmmo ends
 * each cycle. Fire does not move the rock itself; it raises a launch flag that CatapultLaunch
 * reads. Health is the fill amount of the health bar image, and when it reaches zero Destruction
 * hides the unit, frees its slab and removes the object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Xft;

public class CatapultGood : MonoBehaviour
{
	//get components
	private XffectComponent catapultCharge;
	/// <summary>
	/// Set in Update when a shot starts and cleared only when ChargeAmmo finishes on a unit that is
	/// not destroyed; while true, no new Fire starts.
	/// </summary>
	private bool chargingAmmo;
	/// <summary>
	/// Set by CatapultTargetSearch when an enemy enters its trigger, and cleared in Update as soon
	/// as a shot starts.
	/// </summary>
	public bool targetAcquired;

	private Animation anims;
	private float fireAanimLength;
	private float fireBanimLength;
	/// <summary>
	/// Recomputed every frame from whether the Spawn clip is playing; firing waits until it is
	/// false.
	/// </summary>
	public bool spawningActive = true;

	private Collider targetSearchCollider;
	private Animation lightIntensityAnim;
	private Light chargingLight;

	private AudioSource fireSFX;

	private GameObject catapultTargetSearchScript;
	public GameObject powHitUnitsEvil;
	private Transform spawnPowHitPos;

	public bool destroyed;
	private Animation destructionAnim;
	public GameObject explosionPref;
	private Transform explosionPos;
	private AudioSource eplosionSFX;
	private SlabCollider slabStandingOn;
	private Projector shadow;
	private BoxCollider thisCollider;

	public Image unitHealthFill;
	public Image unitHealthBG;

	/// <summary>
	/// Set by CatapultProxyDT; while true, Update starts a shot whenever charging is done, even
	/// without targetAcquired, and Fire raises initiateProxyLaunch instead of the search flag.
	/// </summary>
	public bool proximityAttackActive;
	public bool initiateProxyLaunch;

	private GameObject destroySelectorSingleUnitGO;
	public GameObject manaPickupPref;

	/// <summary>
	/// Child references are taken by fixed index, so reordering the prefab's children changes what
	/// each field points to.
	/// </summary>
	private void Awake()
	{
		thisCollider = GetComponent<BoxCollider>();
		shadow = transform.GetChild(11).GetComponent<Projector>();
		eplosionSFX = GameObject.Find("CatapultExplodesSFX").GetComponent<AudioSource>();
		explosionPos = transform.GetChild(10).transform;
		destructionAnim = transform.GetChild(9).GetComponent<Animation>();
		spawnPowHitPos = transform.GetChild(7).transform;
		catapultTargetSearchScript = transform.GetChild(3).gameObject;
		targetSearchCollider = transform.GetChild(3).GetComponent<BoxCollider>();
		catapultCharge = transform.GetChild(2).transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).transform.GetChild(1).GetComponent<XffectComponent>();
		anims = GetComponent<Animation>();
		// Clip lengths are cached so Fire can wait exactly until each half of the throw ends.
		fireAanimLength = anims["FireA"].length;
		fireBanimLength = anims["FireB"].length;
		lightIntensityAnim = transform.GetChild(2).transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).transform.GetChild(2).GetComponent<Animation>();
		chargingLight = transform.GetChild(2).transform.GetChild(0).transform.GetChild(0).transform.GetChild(0).transform.GetChild(2).GetComponent<Light>();
		fireSFX = GameObject.Find("CatapultFiresSFX").GetComponent<AudioSource>();

		// Half speed doubles the spawn clip's duration, which also delays the first shot, because
		// Update counts the unit as spawning while it plays.
		anims["Spawn"].speed = 0.5f;

		//play animations
		anims.Play("Spawn");
		anims.PlayQueued("IdleWithRock");
		catapultCharge.DeActive();
		targetSearchCollider.enabled = true;

		destroySelectorSingleUnitGO = GameObject.Find("DestroySelector_SingleUnit").gameObject;
	}
	//Health Reduction
	public void ReduceHealth(float damage)
	{
		// Damage is a fraction of the bar: a full bar of 1 hit with 0.25 leaves 0.75, and Update
		// starts destruction once it is at or below 0.
		unitHealthFill.fillAmount -= damage;
	}

	//Charging ammo coroutine
	IEnumerator ChargeAmmo()
	{
		initiateProxyLaunch = false;
		chargingLight.enabled = true;
		lightIntensityAnim.Play("LightFadeOn");
		catapultCharge.Active();
		// A full recharge takes 8.5 seconds: 7.5 with the charge effect on, then 1 while it fades.
		yield return new WaitForSeconds(7.5f);
		catapultCharge.StopSmoothly(1f);
		lightIntensityAnim.Play("LightFadeOff");
		yield return new WaitForSeconds(1);

		// If the unit was destroyed meanwhile, the search trigger stays off and chargingAmmo stays
		// true, so Update never fires again.
		if (!destroyed)
		{
			targetSearchCollider.enabled = true;
			chargingAmmo = false;
		}
	}

	//Catapult launch coroutine
	IEnumerator Fire()
	{
		fireSFX.Play();
		// The search trigger stays off from here until the recharge ends, so no new target is
		// picked up mid-cycle.
		targetSearchCollider.enabled = false;
		anims.Play("FireA");
		yield return new WaitForSeconds(fireAanimLength);
		// The launch request is raised only after FireA ends; which flag is set decides whether
		// CatapultLaunch uses the searched target or the proximity roll.
		if(!proximityAttackActive)
		{
			catapultTargetSearchScript.GetComponent<CatapultTargetSearch>().initiateLaunch = true;
		}
		else
		{
			initiateProxyLaunch = true;
		}
		anims.PlayQueued("FireB");
		yield return new WaitForSeconds(fireBanimLength);

		if(!destroyed)
		{
			StartCoroutine(ChargeAmmo());
			anims.PlayQueued("ChargeRock");
			anims.PlayQueued("IdleWithRock");
		}
	}

	//Self Destruction
	IEnumerator Destruction()
	{
		// The destroyed flag is set first so Update and the trigger and mouse handlers stop acting
		// on this unit; removal follows about 6.1 seconds later.
		destroyed = true;
		shadow.enabled = false;
		unitHealthFill.enabled = false;
		unitHealthBG.enabled = false;
		Instantiate(explosionPref, explosionPos.position, Quaternion.identity);
		eplosionSFX.Play();
		yield return new WaitForSeconds(0.1f);
		anims.Play("Hidden");
		destructionAnim.Play("Destruction");
		yield return new WaitForSeconds(2);
		// The collider stays on for 2.1 seconds after the explosion, then the slab is marked free
		// so another unit can be placed there.
		thisCollider.enabled = false;

		//if standing on a slab
		if (slabStandingOn != null)
		{
			slabStandingOn.occupied = false;
		}

		yield return new WaitForSeconds(4);


		Destroy(gameObject);
	}

	void Update()
	{
		//check if unit is spawning
		if (anims.IsPlaying("Spawn"))
		{
			spawningActive = true;
		}
		else
		{
			spawningActive = false;
		}

		//check health
		if (unitHealthFill.fillAmount <= 0 && !destroyed)
		{
			// The destroyed check stops this from starting another Destruction on later frames
			// while the bar stays at or below zero.
			StartCoroutine(Destruction());
		}

		//if target is acquired launch projectile
		if (!chargingAmmo && !spawningActive)
		{
			if (targetAcquired || proximityAttackActive)
			{
				StartCoroutine(Fire());
				targetAcquired = false;
				// Set in the same frame as Fire starts, so the next frame cannot start a second
				// shot.
				chargingAmmo = true;
			}
		}

		//if destroy button active get out of way
		if (Cursors.destroyButtonActive)
		{
			// Layer 0 is Default and layer 2 is Ignore Raycast, so the mouse handlers below
			// receive events only while the destroy button is active.
			gameObject.layer = 0;
		}
		else
		{
			gameObject.layer = 2;
		}
	}


	//get the slab the unit goes on to so we can free it up if the unit is destroyed
	void OnTriggerEnter(Collider other) 
	{
		if (other.tag == "GoodSlabs")
		{
			// Remembered so Destruction can mark the slab unoccupied.
			slabStandingOn = other.GetComponent<SlabCollider>();
			slabStandingOn.occupied = true;
		}

		//sword damage
		if (other.name == "SwordColliderSkeletonWarrior")
		{
			Instantiate(powHitUnitsEvil, spawnPowHitPos.position, Quaternion.identity);
			other.transform.root.GetComponent<skeletonWarriorScript>().RandomSwordSFX();
			// Each sword hit removes 0.2 of the bar; disabling the sword collider stops it
			// registering again until it is re-enabled.
			unitHealthFill.fillAmount -= 0.2f;
			other.enabled = false;
		}

		//arrow damage
		if (other.gameObject.tag == "ArrowEvil" && !destroyed)
		{
			other.gameObject.GetComponent<ArrowScript>().hitActive = true;
			// Each arrow removes 0.1 of the bar.
			unitHealthFill.fillAmount -= 0.1f;
		}

	}

	private void OnMouseDown() 
	{
		if (Cursors.destroyButtonActive && !destroyed)
		{
			// Removing a unit by hand moves the selector out of view at y -25, drops a mana pickup
			// at height 2 and runs the same destruction as losing all health.
			destroySelectorSingleUnitGO.transform.position = new Vector3(0, -25, 0);
			Instantiate(manaPickupPref, new Vector3(transform.position.x, 2, transform.position.z), Quaternion.identity);
			StartCoroutine(Destruction());
		}
	}

	void OnMouseEnter()
	{
		if (Cursors.destroyButtonActive)
		{
			if (slabStandingOn != null)
			{
				// The selector is shown only over units that have registered a slab.
				destroySelectorSingleUnitGO.transform.position = transform.position;
			}
				
		}
	}

	void OnMouseExit()
	{
		if (Cursors.destroyButtonActive)
		{
			destroySelectorSingleUnitGO.transform.position = new Vector3(0, -25, 0);
		}
	}
}
