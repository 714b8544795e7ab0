/*
 * Serves as the enemy catapult's proximity trigger: a living blue knight entering asks the root
 * catapult to start its bite attack. While a knight stays inside, a dead knight cancels the attack
 * and the target lock, and a destroyed catapult lets the knight resume.
 */
using UnityEngine;

public class CatapultEvilProxyDT : MonoBehaviour {

	public CatapultEvil catapultEvilScript;

	void Awake () {
		
		catapultEvilScript = transform.root.GetComponent<CatapultEvil>();

	}

	void OnTriggerEnter (Collider other) {
	
		if(other.name == "Medieval Knight Blue(Clone)" && other.GetComponent<Knight>().knightDead == false){
			
			catapultEvilScript.proxyAttack = true;
			
		}

	}

	void OnTriggerStay (Collider other) {
		if(other.name == "Medieval Knight Blue(Clone)"){ 

			if(other.GetComponent<Knight>().knightDead == true){
				
				catapultEvilScript.catapultEvilTargetSearchScript.targetAcquired = false;
				catapultEvilScript.proxyAttack = false;
				catapultEvilScript.proxyAttackActive = false;
				
			}
		

			if(catapultEvilScript.destroyed == true){
				
				other.GetComponent<Knight>().blockSwitch = true;
				other.GetComponent<Knight>().conqueringInterrupted = false;
				
			}
		}
	}
}
