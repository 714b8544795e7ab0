using UnityEngine;

/// <summary>
/// Trigger on the knight's side that tracks the slab ahead and whatever enemy, crystal, catapult or
/// archer stands on it, and sets the knight's wait and attack flags from that.
/// </summary>
public class EnemyDetector : MonoBehaviour {

	public bool occupied;
	public bool skeletonWarrior; // check for skeleton enemy
	public GameObject knightScript; // reference to mainCharacter script
	public GameObject skeletonScript; // reference to enemy script
	public bool setKnightGO=true; 

	public bool attackPowerCrystal;
	public bool attackEvilArcher;
	public bool attackEvilCatapult;
	public bool setActiveKnightCheck=true;
	private GameObject skeletonArcher;
	public GameObject nextSlabGO;

	// Update is called once per frame
	void Update () {
		// Stops the archer attack once the archer recorded at trigger entry has no health left;
		// the null check covers an archer never met or already destroyed.
		if (attackEvilArcher&&skeletonArcher!=null&&skeletonArcher.GetComponent<ArcherSkeletonGetsHit>().archerHealth<=0) {
			attackEvilArcher = false;
		}
	}
void OnTriggerEnter(Collider other){
		if (other.tag == "EnemyDetectorEvil") {
			// The evil detector's own skeleton is taken, so skeletonScript can be set here before
			// the skeleton itself enters the trigger.
			skeletonScript = other.gameObject.GetComponent<EnemyDetectorAI> ().skeletonWarriorScript.gameObject;
		}

		if (other.tag == "EvilUnits") {
			if (other.name == "PowerCrystal_Evil(Clone)") {
				// A small still counter is set before the attack flag so the knight halts in front
				// of the target.
				knightScript.GetComponent<Knight> ().timeStillCounter = .1f;
				attackPowerCrystal = true;
			}

			if (other.name == "EvilSnakeCatapult(Clone)") {
				knightScript.GetComponent<Knight> ().timeStillCounter = .1f;
				knightScript.GetComponent<Knight> ().swordColliderCtrl.enabled = true;
				attackEvilCatapult = true;
			}
		}

		if (other.tag == "ArcherEvil") {
			knightScript.GetComponent<Knight> ().swordColliderCtrl.enabled = true;
			skeletonArcher = other.gameObject;
			// An archer that is already dead is recorded but not attacked.
			if (!skeletonArcher.GetComponent<ArcherSkeletonGetsHit> ().archerDead) {
				attackEvilArcher = true;
			}
		}
    }


    void OnTriggerExit(Collider other) {		
		// Units are matched by clone name, so renaming a prefab silently breaks these checks.
		if (other.name == "Medieval Knight Blue(Clone)") {
			//when skeleton walk away from the slab, allow main character to move forward
			knightScript.GetComponent<Knight> ().waitForKnightInFrontToExitSlab = false;
		}
			
		if (other.name == "SkeletonWarrior(Clone)") { // if enemy detector has left the slab, unset
			skeletonWarrior = false;
		}
	
    }

	/// <summary>
	/// Stay runs every physics step, so these flags are rewritten continuously rather than latched.
	/// </summary>
	void OnTriggerStay(Collider other){

		if (other.name == "Medieval Knight Blue(Clone)") {
			if (!other.GetComponent<Knight> ().knightDead) {
				//when skeleton still in frontof the slab, prevent main character to walk forward
				knightScript.GetComponent<Knight> ().waitForKnightInFrontToExitSlab = true;
			} else {
				// A dead knight in front must not block this one forever.
				knightScript.GetComponent<Knight> ().waitForKnightInFrontToExitSlab = false;
			}
		}

		if (other.name == "SkeletonWarrior(Clone)") {
			// Exact float equality means the enemy is handled only once the knight has fully
			// reached its target x; while still moving it is ignored.
			if (!knightScript.GetComponent<Knight> ().knightDead && knightScript.transform.position.x==knightScript.GetComponent<Knight>().target.x) { //if detect enemy
				skeletonScript = other.gameObject; // get the enemy script from the slab
				skeletonScript.GetComponent<skeletonWarriorScript> ().skeletonHasAttacked = false;
				skeletonWarrior = true; // update variable
				knightScript.GetComponent<Knight> ().resetActiveKnightTag = true;
			
				other.gameObject.layer=LayerMask.NameToLayer("Default"); // make character to appear on top the object (it does't work on uGui)
			

				// The knight is handed to the enemy's detector only once per enemy; setKnightGO is
				// never set back to true in this class.
				if (setKnightGO) { //pass knight as param once when we met a new enemy
					skeletonScript.GetComponent<skeletonWarriorScript> ().enemyDetectionScript.GetComponent<EnemyDetectorAI> ().knightGO = knightScript.gameObject;
					setKnightGO = false;
				}

				if (other.GetComponent<skeletonWarriorScript> ().dead) {
					knightScript.GetComponent<Knight> ().blockSwitch = true; // if enemy dead, block switch so we can't activate it now
					skeletonScript.GetComponent<skeletonWarriorScript> ().fightingKnightActive = false;
				}
			}
		}

		if (other.tag == "EvilSlabs" || other.tag == "GoodSlabs") {
			nextSlabGO = other.gameObject;
			if (other.gameObject.GetComponent<SlabCollider>().occupied) {
				occupied = true;
			} else {
				occupied = false;
				// A free slab clears the wait flag here even if the knight-in-front check set it
				// earlier in the same step.
				knightScript.GetComponent<Knight> ().waitForKnightInFrontToExitSlab = false; // set false to allow execution of walk instructions (activate both switches)
			}
		}
	}

}
