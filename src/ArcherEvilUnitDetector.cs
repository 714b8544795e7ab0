/*
 * Waits for a good-side unit to enter its trigger, aims the archer's ProjectileSimulation at it
 * and fires. OnTriggerEnter stores the target, disables the collider and sets enemyDetected;
 * Update turns that flag into one FireSequence run, which plays Fire01, spawns an arrow, hands it
 * to ProjectileSimulation, then re-arms the detector after three seconds. The archerDead flag on
 * the root's ArcherSkeletonGetsHit is rechecked after each wait to end the cycle.
 */
using UnityEngine;
using System.Collections;

public class ArcherEvilUnitDetector : MonoBehaviour {

	public GameObject archerEvilGO;
	public Transform spawnArrowPos;
	public GameObject arrowPrefab;
	
	public bool enemyDetected;
	
	Animation detectorAnim;
	Animation archerAnims;
	
	float fire01AnimLength;
	public GameObject spawnedArrow;
	
	BoxCollider detectorCollider;
	public Transform arrowEvilTarget;
	GameObject ArcherSkeletonGetsHitScript;
	
	void Awake () {
		detectorCollider = GetComponent<BoxCollider>();
		detectorAnim = GetComponent<Animation>();
		
		archerAnims = archerEvilGO.GetComponent<Animation>();
		// Cached so FireSequence releases the arrow only once Fire01 has fully played.
		fire01AnimLength = archerAnims["Fire01"].length;
		
		// only used for the function not to call the sequence after archer wizard gets killed
		ArcherSkeletonGetsHitScript = transform.root.gameObject;
		
	}
	
	void Update () {
		if(enemyDetected && ArcherSkeletonGetsHitScript.GetComponent<ArcherSkeletonGetsHit>().archerDead == false){
			// Clearing the flag at once lets one detection start one sequence.
			StartCoroutine(FireSequence());
			enemyDetected = false;
		}
	}
	
	IEnumerator FireSequence (){
		
		if(ArcherSkeletonGetsHitScript.GetComponent<ArcherSkeletonGetsHit>().archerDead){
			yield break;
			}
		
		if(!archerAnims.IsPlaying("GetHit")){
		// play firing seqeunce
			archerAnims.Play("Fire01");
			
			yield return new WaitForSeconds(fire01AnimLength);
			
			// Rechecked because the archer may die during the wait.
			if(ArcherSkeletonGetsHitScript.GetComponent<ArcherSkeletonGetsHit>().archerDead){
				yield break;
				}
		
			archerAnims.Play("Fire02");
			archerAnims.PlayQueued("Idle");
			// The arrow keeps the prefab's rotation, not the spawn point's.
			spawnedArrow = Instantiate(arrowPrefab, spawnArrowPos.position, arrowPrefab.transform.rotation);
			archerEvilGO.GetComponent<ProjectileSimulation>().Projectile = spawnedArrow.transform;
			archerEvilGO.GetComponent<ProjectileSimulation>().startArrowCR = true;
			
		
			//wait three seconds before turning on the detector
			yield return new WaitForSeconds(3f);
			
			if(ArcherSkeletonGetsHitScript.GetComponent<ArcherSkeletonGetsHit>().archerDead){
				yield break;
				}
		
			//play detector anim
			detectorCollider.enabled = true;
			detectorAnim.Play("ArcherGoodUnitDetector");
		}
		else{
			// While GetHit plays, no shot is fired; the detector is re-armed at once.
			detectorCollider.enabled = true;
			detectorAnim.Play("ArcherGoodUnitDetector");	
			}
	}
	
	void OnTriggerEnter ( Collider other ) {	
		 // The catapult is matched by instance name, the other units by tag.
		 if ( other.gameObject.tag == "Units" ||	other.gameObject.tag == "ActiveKnight" || other.gameObject.tag == "ArcherGood" || other.name == "Catapult_Good(Clone)"){  
		
			arrowEvilTarget = other.gameObject.transform;
			archerEvilGO.GetComponent<ProjectileSimulation>().Target = arrowEvilTarget;
		 
		 	// With the collider off, no further unit can replace the target until FireSequence
		 	// turns it back on.
		 	detectorCollider.enabled = false;
			detectorAnim.Stop();
		
			enemyDetected = true;
			}
	}

}
