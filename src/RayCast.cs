using UnityEngine;

public class RayCast : MonoBehaviour {
	
	public GameObject hitFX;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Casts from the camera through the cursor every frame, so holding the pointer on an enemy
		// spawns a new hitFX each frame.
		Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, 100)){
			if (hit.collider != null){
				// Only colliders tagged "EvilUnits" within 100 units get an effect.
				if (hit.collider.tag == "EvilUnits"){
					Instantiate(hitFX, hit.point, Quaternion.identity);
				}
			}
		}
	}
}
