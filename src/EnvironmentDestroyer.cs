/*
 * Destroys the parent object once it has been on screen and then leaves view.
 */
using UnityEngine;

public class EnvironmentDestroyer : MonoBehaviour {

	public bool isVisible;

	void Start(){
	
	}

	void OnBecameVisible(){
		if (!isVisible) {
			isVisible = true;
		}
	}

	void OnBecameInvisible(){
		if (isVisible) {
			Destroy (transform.parent.gameObject);
		}
	}

}
