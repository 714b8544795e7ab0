/*
 * Handles the friendly catapult's rock when its trigger touches something. Against enemy-tagged
 * objects it flags the hit to the launch script, plays the impact sound and effect, and applies
 * damage and hit animations chosen by the struck object's instance name. Against the ground it
 * does the same without damage, unless the root catapult is spawning. Switching the collider off
 * after a hit means one rock deals damage once.
 */
using UnityEngine;

public class CatapultAmmoCollider : MonoBehaviour {

	public GameObject launchScript;

	AudioSource rockHitsSFX;
	AudioSource UnitHitMoanSFX;
	AudioSource hit03SFX;
	AudioSource Die01SFX;

	CatapultGood catapultScript;

	public BoxCollider thisCollider;

	public GameObject rockExplodesFX;

	public BoxCollider targetSearchCollider;

	int randomHitCase;

	void Start () {
		rockHitsSFX = GameObject.Find ("CatapultRockHitsSFX").GetComponent<AudioSource>();
		UnitHitMoanSFX = GameObject.Find ("UnitHitMoanSFX").GetComponent<AudioSource>();
		Die01SFX = GameObject.Find ("Die01SFX").GetComponent<AudioSource>();
		hit03SFX = GameObject.Find ("Hit03SFX").GetComponent<AudioSource>();

		catapultScript = transform.root.GetComponent<CatapultGood>();

	}

	void RandomHitSFX () {
		
		// Integer Range excludes its maximum, so this draws 1, 2 or 3, one for each sound case
		// below.
		randomHitCase = UnityEngine.Random.Range(1,4);
		
		switch (randomHitCase) {
			
		case 1:
			UnitHitMoanSFX.Play();
			break;
		case 2:
			hit03SFX.Play();
			break;
		case 3:
			Die01SFX.Play();
			break;
		}
	}

	void OnTriggerEnter (Collider other){

		// Each enemy branch matches on the clone's instance name, so an enemy with any other name
		// gets only the sound, effect and collider shutdown, not damage.
		if (other.gameObject.tag  == "EvilUnits" ||	other.tag == "ArcherEvil") {

			launchScript.GetComponent<CatapultLaunch>().hitTarget = true;

			rockHitsSFX.Play();

			Instantiate (rockExplodesFX, transform.position, Quaternion.identity);

			if(other.name == "SkeletonWarrior(Clone)"){

				RandomHitSFX();

				other.GetComponent<skeletonWarriorScript>().ReduceHealth(0.5f);

				// This is checked after the 0.5 damage: a warrior at full fill 1.0 drops to
				// exactly 0.5 and still plays the hit reaction, while a second rock takes it to 0.
				if(other.GetComponent<skeletonWarriorScript>().unitHealthFill.fillAmount >= 0.5f){

					other.GetComponent<Animation>().Play("GetHit01");

					if(other.GetComponent<skeletonWarriorScript>().isConquering == true){
						other.GetComponent<Animation>().PlayQueued("BlockA");
						other.GetComponent<Animation>().PlayQueued("BlockLoop");
					}
				}

				// Once the warrior's fill reaches 0, the catapult leaves its proximity attack and
				// its search collider comes back on, so it can pick a new target.
				if(other.GetComponent<skeletonWarriorScript>().unitHealthFill.fillAmount <= 0.0f){

					// reset CatapultGood proxy active var
					catapultScript.GetComponent<CatapultGood>().proximityAttackActive = false;

					targetSearchCollider.enabled = true;

				}


			}

			if(other.name == "SkeletonArcher(Clone)"){

				RandomHitSFX();

				other.GetComponent<ArcherSkeletonGetsHit>().ReduceHealth(0.5f);

				if(other.GetComponent<ArcherSkeletonGetsHit>().unitHealthFill.fillAmount >= 0.5f){
					
					other.GetComponent<Animation>().Play("GetHit");
					
				}
			}

			if(other.name == "PowerCrystal_Evil(Clone)"){

				other.GetComponent<PowerCrystal>().ReduceHealth(0.34f);
				
			}

			if(other.name == "EvilSnakeCatapult(Clone)"){
				
				other.GetComponent<CatapultEvil>().RandomHitAnimation();
				
				other.GetComponent<CatapultEvil>().ReduceHealth(0.34f);
				
			}

			thisCollider.enabled = false;

			
		}

		if (other.gameObject.tag == "Ground"){

			if(catapultScript.spawningActive == false){

			thisCollider.enabled = false;

			launchScript.GetComponent<CatapultLaunch>().hitTarget = true;

			rockHitsSFX.Play();

			Instantiate (rockExplodesFX, transform.position, Quaternion.identity);

			}


		}
	}
	
}
