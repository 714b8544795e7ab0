using UnityEngine;
using System.Collections;

/// <summary>
/// Turns off its light after 0.1 seconds, then destroys the whole root object 2 seconds later.
/// </summary>
public class DestroyGameObject : MonoBehaviour {

	float time;
	GameObject myParent;

	// Use this for initialization
	void Awake () {
		// The root is cached in Awake, so reparenting later does not change what gets destroyed.
		myParent = transform.root.gameObject;
		StartCoroutine (destroyParentAndMe (0.1f));
	}

	IEnumerator destroyParentAndMe(float time) {
		yield return new WaitForSeconds (time);
		//Desactivamos el componente Light para apagar la luz
		GetComponent<Light>().enabled = false;
		yield return new WaitForSeconds (2);
		//Comprobamos que exista el objeto antes de destruirlo (no sería necesario)
		if (myParent != null) {
			Destroy(myParent);
		}
	}
}
