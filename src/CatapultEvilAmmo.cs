/*
 * Handles the enemy catapult's acid projectile: on touching friendly units or any slab it spawns
 * an acid blast, queues the hidden animation, and damages the struck object chosen by instance
 * name. Its impact sound plays at most once every three seconds.
 */
using UnityEngine;
using System.Collections;

public class CatapultEvilAmmo : MonoBehaviour {

	public GameObject acidBlastPrefab;
	Animation anims;

	AudioSource ammoHitSFX;
	bool hasPlayedSound;

	void Awake () {

		anims = GetComponent<Animation>();
		ammoHitSFX = GameObject.Find ("EvilCatapultAmmoHitSFX").GetComponent<AudioSource>();

	}

	/// <summary>
	/// Plays the impact sound and clears the flag 3 seconds later; the caller sets the flag, so
	/// hits within that window stay silent.
	/// </summary>
	IEnumerator ResetPlayedSound () {
		ammoHitSFX.Play();
		yield return new WaitForSeconds(3);
		hasPlayedSound = false;
	}

	void OnTriggerEnter (Collider other) {

		if(other.tag == "Units" || other.tag == "GoodSlabs" || other.tag == "EvilSlabs" || other.tag == "ArcherGood"){

			if(hasPlayedSound == false){
				StartCoroutine(ResetPlayedSound());
				hasPlayedSound = true;
			}

			Instantiate(acidBlastPrefab, transform.position, Quaternion.identity);
		
			anims.PlayQueued ("EvilCatapultAmmoHidden");

			if(other.name == "Medieval Knight Blue(Clone)"){
				
				other.GetComponent<Knight>().ReduceHealth(0.5f);
				
			}
			if(other.name == "Archer Blue(Clone)"){
				
				other.GetComponent<ArcherGetsHit>().ReduceHealth(0.5f);
			 
				 
				
			}
			if(other.name == "PowerCystal_Good(Clone)"){
				
				other.GetComponent<PowerCrystal>().ReduceHealth(0.34f);
				
			}
			
			if(other.name == "Catapult_Good(Clone)"){
				
				other.GetComponent<CatapultGood>().ReduceHealth(0.34f);
				
			}
			
			
		
		}
	}

	void Update () {
	
	}
}
