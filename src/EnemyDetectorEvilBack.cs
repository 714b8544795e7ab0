/*
 * Trigger zone tied to parentSkeleton: once that skeleton is dead, any SkeletonWarrior clone
 * staying inside has its wait and walk-coroutine flags cleared every physics step.
 */
using UnityEngine;
using System.Collections;

public class EnemyDetectorEvilBack : MonoBehaviour {

	public GameObject parentSkeleton;
	private bool deactivateRechecking;
	private bool recheckOnce = true;

	void OnTriggerStay(Collider other){
		if(other.name=="SkeletonWarrior(Clone)"&&parentSkeleton.GetComponent<skeletonWarriorScript>().dead&&other.gameObject!=null){
			other.gameObject.GetComponent<skeletonWarriorScript>().waitForSkeletonInFrontToExitSlab = false;
			other.gameObject.GetComponent<skeletonWarriorScript>().walkCoroutineActive = false;
		}
	}

	IEnumerator hold(float time){
		yield return new WaitForSeconds(time);
		deactivateRechecking = true;
	}
}
