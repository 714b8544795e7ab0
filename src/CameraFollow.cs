using UnityEngine;


/// <summary>
/// Follows the player from an offset in the player's local space, held at ground height.
/// </summary>
public class CameraFollow : MonoBehaviour {

	public Transform player;
	public float xDist = 5;
	public float height = 5;
	public float distanceFromPlayer = 10;
	public float damping = 15;

	private Transform thisTransform;

	// Use this for initialization
	void Start () {
		thisTransform = gameObject.transform;
	}

	// Update is called once per frame
	void Update () {
		Vector3 position = player.TransformPoint(xDist, height, -distanceFromPlayer);
		// Forcing y to 0 overrides the height offset, so the camera stays on the ground plane.
		position.y = 0;

		// Scaled by the frame time, so with damping 15 the camera closes the gap at about the same
		// speed whatever the frame rate (30% of it in a 0.02 s frame).
		thisTransform.position = Vector3.Lerp (thisTransform.position, position, Time.deltaTime * damping);

	}
}
