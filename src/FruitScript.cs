using UnityEngine;

/// <summary>
/// A fruit of the runner level. The hero's tap sends CanFruitMove with a speed; from then on the
/// fruit moves up at that speed, and it is removed once it leaves the view.
/// </summary>
public class FruitScript : MonoBehaviour {

	public float moveSpeed;

	void Update () {
		transform.position += Vector3.up * moveSpeed * Time.deltaTime;
	}

	void CanFruitMove (float speed) {
		moveSpeed = speed;
	}

	void OnBecameInvisible () {
		Destroy (gameObject);
	}
}
