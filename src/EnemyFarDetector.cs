/*
 * Sits under the knight and relays a walk request to a skeleton warrior in range. OnTriggerStay
 * asks unless the knight is conquering, and Update copies the request onto that skeleton every
 * frame.
 */
using UnityEngine;
public class EnemyFarDetector : MonoBehaviour {

	public bool notAllowedToWalk;
	public bool askingPermissionToWalk;
	private GameObject knightGO;
	private GameObject skeletonWarriorGO;

	void Awake(){
		// The hierarchy root is taken as the knight.
		knightGO = this.transform.root.gameObject;
	}

	void Update(){
		if (skeletonWarriorGO != null) {
			skeletonWarriorGO.GetComponent<skeletonWarriorScript> ().gettingAskedPermissionToWalk = askingPermissionToWalk;   
		}
	}

	void OnTriggerStay(Collider other){
		if(other.name=="SkeletonWarrior(Clone)"){
			skeletonWarriorGO = other.gameObject;
			if(!knightGO.GetComponent<Knight>().isConquering){ // if main knight is not conquering
				askingPermissionToWalk = true;
			}else{
				askingPermissionToWalk=false;
			}
			if(skeletonWarriorGO != null && !skeletonWarriorGO.GetComponent<skeletonWarriorScript>().walking){ // if soldier standing still give him permission to walk
				notAllowedToWalk=false;
			}else{
				notAllowedToWalk=true;
			}
		}
	}

	void OnTriggerExit(Collider other){
		if (other.name == "SkeletonWarrior(Clone)") {
			// skeletonWarriorGO is kept, so Update keeps writing false to that skeleton after it
			// leaves.
			notAllowedToWalk = false;
			askingPermissionToWalk = false;
		}
	}
}
