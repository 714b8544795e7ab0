/*
 * Finds and fires at targets for the enemy catapult from a child trigger. Entering slabs record
 * their x position, and a friendly unit entering while the catapult is alive and not biting stores
 * the slab's offset from the catapult and flags a target. Update turns that flag into one
 * FireSequence, which disables the search collider and plays the fire animations plus the ammo
 * launch chosen by offset. Searching comes back on after a cooldown or through TargetSearchYield.
 */
using UnityEngine;
using System.Collections;

public class CatapultEvilTargetSearch : MonoBehaviour {

	Transform evilSnakeCatapult;

	float distance;

	float slabXPos;

	Animation ammoAnims;

	public bool targetAcquired;

	Animation evilCatapultAnims;
	
	float fireALength;
	
	float fireBLength;

	public BoxCollider targetSearchCollider;

	public GameObject catapultEvilScript;

	public bool fireSequenceActive;

	int targetSearchYieldTime;

	AudioSource regurgitateSFX;

	void Awake () {

		regurgitateSFX = GameObject.Find ("EvilCatapultRegurgitateSFX").GetComponent<AudioSource>();

		// Child 6 of the root holds the ammo animation; the clip lengths are read once so
		// FireSequence waits exactly as long as FireA.
		ammoAnims = transform.root.transform.GetChild(6).GetComponent<Animation>();

		targetSearchCollider = GetComponent<BoxCollider>();

		evilSnakeCatapult = transform.root.transform;

		evilCatapultAnims = transform.root.GetComponent<Animation>();

		fireALength = evilCatapultAnims["FireA"].length;
		
		fireBLength = evilCatapultAnims["FireB"].length;

		// The search collider is re-enabled 6 seconds after spawn if the catapult is still alive
		// and not biting.
		StartCoroutine(TargetSearchYield(6));
	}

	void Update () {
	
		if(targetAcquired == true && !catapultEvilScript.GetComponent<CatapultEvil>().destroyed){
			StartCoroutine(FireSequence());
			// Clearing the flag in the same frame turns one acquisition into one fire sequence.
			targetAcquired = false;
		}

		// reset target seacrch when proximity attack is triggered
		if(catapultEvilScript.GetComponent<CatapultEvil>().proxyAttackActive == true){
			targetAcquired = false;
			StopCoroutine(FireSequence());
		}

		// stop all coroutines if destroyed
		if(catapultEvilScript.GetComponent<CatapultEvil>().destroyed == true){
			StopAllCoroutines();
		}
	}

	public IEnumerator FireSequence () {

		fireSequenceActive = true;

		if(!catapultEvilScript.GetComponent<CatapultEvil>().destroyed && fireSequenceActive == true){
			targetSearchCollider.enabled = false;

			regurgitateSFX.Play();
			evilCatapultAnims.Play("FireA");

			yield return new WaitForSeconds (fireALength);

			// check for "proxy anim" and execute animation accordingly
			if(catapultEvilScript.GetComponent<CatapultEvil>().proxyAttackActive == false && evilCatapultAnims.IsPlaying("FireA")){

				// distance is slab x minus catapult x, so slabs at lower x give negative values;
				// for example, slab x 2 and catapult x 12 give -10, which falls in the -9.6 to
				// -11.8 band and launches toward slab 05. Where bands overlap, the later Play call
				// replaces the earlier one.
				if(distance > -4 && distance < -3.8){
					
					ammoAnims.Play ("EvilCatapultLaunchtoSlab02");
					
				}
				
				if(distance < -5.6 && distance > -7.7){
					
					ammoAnims.Play ("EvilCatapultLaunchtoSlab03");
					
				}
				
				if(distance > -7.9 && distance < -7.7){
					
					ammoAnims.Play ("EvilCatapultLaunchtoSlab04");
					
				}
				
				if(distance < -9.6 && distance > -11.8){
					
					ammoAnims.Play ("EvilCatapultLaunchtoSlab05");
					
				}
				
				if(distance < -11.6 && distance > -13.7){
					
					ammoAnims.Play ("EvilCatapultLaunchtoSlab06");
					
				}
				
				if(distance < -13.5){
					
					ammoAnims.Play ("EvilCatapultLaunchtoSlab07");
					
				}
			}
			
			else{
				// If a bite attack took over or FireA stopped playing, the ammo is hidden and
				// searching resumes in 2 seconds.
				ammoAnims.Play ("EvilCatapultAmmoHidden");
				StartCoroutine(TargetSearchYield(2));
				yield break;
			}

			if(!evilCatapultAnims.IsPlaying("Death") && evilCatapultAnims.IsPlaying("FireA")){
				evilCatapultAnims.Play("FireB");
				evilCatapultAnims.PlayQueued("Idle");

				// Cooldown: searching stays off for 8.5 seconds after FireB starts.
				yield return new WaitForSeconds (8.5f);

				targetSearchCollider.enabled = true;
				fireSequenceActive = false;
			}
			
			else{
				fireSequenceActive = false;
				if(!catapultEvilScript.GetComponent<CatapultEvil>().destroyed){
					StartCoroutine(TargetSearchYield(2));
				}
				yield break;
			}
		}

		else{
			fireSequenceActive = false;
			StartCoroutine(TargetSearchYield(6));
			yield break;
		}

		fireSequenceActive = false;
	}

	public IEnumerator TargetSearchYield (int targetSearchYieldTime) {

		// Waits the given seconds, then reopens the search collider only if the catapult is alive
		// and not biting; otherwise this run leaves it off.
		yield return new WaitForSeconds (targetSearchYieldTime);

		if(!catapultEvilScript.GetComponent<CatapultEvil>().destroyed && !catapultEvilScript.GetComponent<CatapultEvil>().proxyAttackActive){
			targetSearchCollider.enabled = true;
		}
		else{
			yield break;
		}
	}

	void OnTriggerEnter (Collider other) {
		
		if(other.tag == "GoodSlabs" || other.tag == "EvilSlabs"){
			
			// A unit uses the x of the most recently entered slab, so the distance reflects its
			// slab only if that slab entered first.
			slabXPos = other.transform.position.x;
			
		}
		
		if(other.tag == "Units" || other.tag == "ArcherGood"){
			
			if(!catapultEvilScript.GetComponent<CatapultEvil>().destroyed && !catapultEvilScript.GetComponent<CatapultEvil>().proxyAttackActive){
				
				distance = (slabXPos - evilSnakeCatapult.position.x);
				
				
				
				targetAcquired = true;
			}
		}
		
		
	}
}
