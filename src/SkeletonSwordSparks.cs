using UnityEngine;

public class SkeletonSwordSparks : MonoBehaviour {

	public GameObject sparkFX;
	public Transform fxPosition;

	// Use this for initialization
	void Start () {
	
	}

	//if shield tagged skeleton units are in range and in contact with the wall tagged "HitSparks", play sparks
	void OnTriggerStay (Collider other){
		RaycastHit ray;
		// The raycast result is only logged. The sparks always use fxPosition, and they spawn only
		// when the ray hits something.
		if (Physics.Raycast (transform.position, transform.forward, out ray)){
			// Sparks need a collider tagged "HitSparks".
			if(other.tag == "HitSparks"){
				Debug.Log("Point of contact: " + ray.point);
				// OnTriggerStay runs every physics step, so staying in contact keeps spawning
				// sparks.
				Instantiate(sparkFX, fxPosition.position, Quaternion.identity);		//the child transform ("SpawnPosInFrontBody") used for coordinates to show sparks
			}
		}
	}
	
	/// <summary>
	/// Spawns one burst on first contact. OnTriggerStay then adds more, so entry produces at least
	/// one extra spark.
	/// </summary>
	void OnTriggerEnter (Collider other){
		RaycastHit ray;
		if (Physics.Raycast (transform.position, transform.forward, out ray)){
			if(other.tag == "HitSparks"){
				Debug.Log("Point of contact: " + ray.point);
				Instantiate(sparkFX, fxPosition.position, Quaternion.identity);		//the child transform ("SpawnPosInFrontBody") used for coordinates to show sparks
			}
		}
	}
}
