/*
 * Watches the trigger zone in front of one skeleton warrior and turns what it overlaps into flags
 * on that skeleton's skeletonWarriorScript and on itself. Enter and stay callbacks recognise the
 * knight, the next slab, another skeleton and good units by tag or clone name. The knight is
 * fought only while its x equals its Knight.target.x. knightGO is filled here from the trigger or
 * by EnemyDetector, and Update reads it each frame.
 */
using UnityEngine;
using System.Collections;

public class EnemyDetectorAI : MonoBehaviour {

	/// <summary>
	/// Set when any Units-tagged collider enters; cleared only in OnTriggerStay when a staying good
	/// power crystal is destroyed or a good archer is dead.
	/// </summary>
	public bool occupied;
	/// <summary>
	/// Mirrors SlabCollider.occupied of the slab in the trigger and is rewritten every physics step
	/// while that slab overlaps.
	/// </summary>
	public bool nextSlaboccupied;
	/// <summary>
	/// Holds a GameObject, not a component: every use fetches skeletonWarriorScript from it, so it
	/// must be assigned before any trigger or Update runs.
	/// </summary>
	public GameObject skeletonWarriorScript; // reference to enemy script
	public GameObject knightGO; // reference to mainCharacter script

	public GameObject enemyDetectorGood;

	public bool attackPowerCrystal;
	public bool attackArcher;
	public bool attackCatapult;
	public bool activateKnightAttacks;
	private GameObject skeletonArcherGO;
	public GameObject nextSlabGO;

	// Update is called once per frame
	void Update () {
		// Until a knight has been met, attacks stay off; the non-null branch never resets
		// activateKnightAttacks.
		if (knightGO != null) {
			if (skeletonWarriorScript.GetComponent<skeletonWarriorScript> ().dead) {
				// Runs every frame while a knight is known, so it keeps undoing the true that
				// EnemyDetector writes in its OnTriggerStay.
				knightGO.GetComponent<Knight>().enemyDetectorScript.GetComponent<EnemyDetector>().skeletonWarrior=false; // skip MainCharacter slab death animation
			}
		} else {
			activateKnightAttacks = false;
		}
	}

	void OnTriggerEnter(Collider other){

		if (other.tag == "Units") {
			occupied=true;
		}

		if (other.name == "Medieval Knight Blue(Clone)") {
			knightGO = other.gameObject; //get the current knight GO from the slab
			// On entry the skeleton's own isConquering gates the fight; OnTriggerStay checks the
			// knight's isConquering instead.
			if (!skeletonWarriorScript.GetComponent<skeletonWarriorScript> ().dead && !skeletonWarriorScript.GetComponent<skeletonWarriorScript> ().isConquering) {
				
				// Exact float equality: a knight still sliding toward target fails here and is
				// picked up by OnTriggerStay once it arrives.
				if(knightGO.transform.position.x==knightGO.GetComponent<Knight>().target.x){
					activateKnightAttacks = true;
					//only act when we are not conquering and knight is on slab
					skeletonWarriorScript.GetComponent<skeletonWarriorScript> ().fightingKnightActive = true;
					skeletonWarriorScript.GetComponent<skeletonWarriorScript> ().walkCoroutineActive = false;
				}
			
			}
		}

		// Matched by exact clone name, so only instances of that prefab count.
		if (other.name == "PowerCystal_Good(Clone)" && !skeletonWarriorScript.GetComponent<skeletonWarriorScript> ().dead) {
			attackPowerCrystal = true;
		}

		if (other.gameObject.tag == "ArcherGood" && !skeletonWarriorScript.GetComponent<skeletonWarriorScript> ().dead) {
			attackArcher = true;
		}

		// Also needs an intact catapult; the destroyed case is reset in OnTriggerStay.
		if (other.name == "Catapult_Good(Clone)" && !skeletonWarriorScript.GetComponent<skeletonWarriorScript> ().dead && !other.GetComponent<CatapultGood>().destroyed) {
			attackCatapult = true;
		}
	}

	void OnTriggerExit(Collider other){

		if (other.name == "SkeletonWarrior(Clone)") {		
			// Releases the hold that OnTriggerStay places while a living skeleton stands ahead.
			skeletonWarriorScript.GetComponent<skeletonWarriorScript>().waitForSkeletonInFrontToExitSlab = false;
		}
	}

	void OnTriggerStay(Collider other){

		// Only a living skeleton ahead sets the wait; a dead one leaves the flag unchanged here.
		if (other.name == "SkeletonWarrior(Clone)" && other.gameObject != null && !other.GetComponent<skeletonWarriorScript> ().dead) {		
			skeletonWarriorScript.GetComponent<skeletonWarriorScript>().waitForSkeletonInFrontToExitSlab = true;
		}

		if (other.tag == "GoodSlabs" ||other.tag=="EvilSlabs") {
			nextSlabGO = other.gameObject;
			if (other.gameObject.GetComponent<SlabCollider>().occupied) {
				nextSlaboccupied = true;
				} else {
				nextSlaboccupied = false;
			}
		}

		if (other.tag == "EnemyColliderGood") {
			enemyDetectorGood = other.gameObject;
		}

		if (other.name == "Medieval Knight Blue(Clone)") {
			knightGO = other.gameObject; //get the current knight GO from the slab
			// Attacks need a living skeleton and a knight that is not conquering; the skeleton's
			// own isConquering only gates fightingKnightActive below.
			if (!skeletonWarriorScript.GetComponent<skeletonWarriorScript> ().dead && !knightGO.GetComponent<Knight>().isConquering){
				
				if(knightGO.transform.position.x==knightGO.GetComponent<Knight>().target.x){//only act when we are on slab
					activateKnightAttacks = true;
					if (!skeletonWarriorScript.GetComponent<skeletonWarriorScript> ().isConquering) {
						//only start fighting knight if we are not conquering = on a slab
						skeletonWarriorScript.GetComponent<skeletonWarriorScript> ().fightingKnightActive = true;
					}
					skeletonWarriorScript.GetComponent<skeletonWarriorScript> ().walkCoroutineActive = false;
				}
				
			}
			// Attack clearance depends only on a living skeleton and the knight being at its
			// target x, not on either side conquering.
			if(!skeletonWarriorScript.GetComponent<skeletonWarriorScript>().dead){
				if(knightGO.transform.position.x==knightGO.GetComponent<Knight>().target.x){
				skeletonWarriorScript.GetComponent<skeletonWarriorScript>().skeletonClearToAttack=true;
				}
			}
			// A dead knight left in the zone makes the skeleton conquer the slab.
			if (knightGO != null && knightGO.GetComponent<Knight> ().knightDead) {
				skeletonWarriorScript.GetComponent<skeletonWarriorScript> ().conquerSlab = true;
			}
		}
			
		if (other.name == "PowerCystal_Good(Clone)" && other.GetComponent<PowerCrystal>().destroyed) {
			occupied = false;
		}

		if (other.gameObject.tag == "ArcherGood" && other.GetComponent<ArcherGetsHit>().archerDead) {
			occupied = false;
		}

		// Turning off the catapult's BoxCollider also stops OnTriggerEnter from raising
		// attackCatapult again.
		if (other.name == "Catapult_Good(Clone)" && !skeletonWarriorScript.GetComponent<skeletonWarriorScript> ().dead && other.GetComponent<CatapultGood>().destroyed) {
			attackCatapult = false;
			other.GetComponent<BoxCollider>().enabled=false; // deactivate hit collider when slab is turned neutral
		}

		// While a dead evil archer overlaps, the skeleton's walk, walk request and attack
		// clearance are cleared on every physics step.
		if (other.gameObject.tag == "ArcherEvil") {
			skeletonArcherGO = other.gameObject;
			if (skeletonArcherGO != null && skeletonArcherGO.GetComponent<ArcherSkeletonGetsHit> ().archerDead) {
				skeletonWarriorScript.GetComponent<skeletonWarriorScript> ().walkCoroutineActive = false;
				skeletonWarriorScript.GetComponent<skeletonWarriorScript> ().gettingAskedPermissionToWalk = false;
				skeletonWarriorScript.GetComponent<skeletonWarriorScript> ().skeletonClearToAttack = false;
			}
		}

		if (other.name == "PowerCrystal_Evil(Clone)" && other.gameObject.GetComponent<PowerCrystal> ().evilPowerCrystalDestroyed) {
			skeletonWarriorScript.GetComponent<skeletonWarriorScript> ().walkCoroutineActive = false;
		}

		if (other.name == "Catapult_Good(Clone)" && !skeletonWarriorScript.GetComponent<skeletonWarriorScript> ().dead && other.GetComponent<CatapultGood>().destroyed) {
			attackCatapult = false;

		}
	}

/// <summary>
/// Waits 1.5 seconds and ends with no further effect.
/// </summary>
IEnumerator unitAutoKilled(){
		yield return new WaitForSeconds(1.5f);

	}
}
