using UnityEngine;

public class WaterScript : MonoBehaviour {

	public float scrollSpeed = 0.5f;
	// Update is called once per frame
	void Update () {
		// The offset grows without bound; with scrollSpeed 0.5 it reaches 30 after 60 seconds,
		// relying on the texture wrapping.
		float offset = Time.time * scrollSpeed;
		// Reading material creates a per-renderer material instance, so other water objects are
		// unaffected.
		GetComponent<Renderer>().material.mainTextureOffset = new Vector2(offset, 0);
	}
}
