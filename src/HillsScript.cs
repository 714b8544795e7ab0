/*
 * Leapfrogs two hills: when one becomes visible, the other is moved to its x at y 0 and z 50.
 */
using UnityEngine;

public class HillsScript : MonoBehaviour {

	private GameObject mountain1;
	private GameObject mountain2;

	private Vector3 spawnHillPos;

	void Start () {
		mountain1 = GameObject.Find ("Mountain1");
		mountain2 = GameObject.Find ("Mountain2");
	}
	
	void Update () {
	}

	void OnBecameVisible(){
		spawnHillPos = transform.position;
		spawnHillPos.z = 50;
		spawnHillPos.y = 0;
		if (transform.parent.name == "Mountain1") {
			mountain2.transform.position = spawnHillPos;
		
		} else {
			mountain1.transform.position = spawnHillPos;

		}


	}
}
