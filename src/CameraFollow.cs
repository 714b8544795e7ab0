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

		// Uses the fixed timestep, not the frame time, so with the default 0.02 and damping 15 the
		// camera moves 30% of the gap each frame whatever the frame rate.
		thisTransform.position = Vector3.Lerp (thisTransform.position, position, Time.fixedDeltaTime * damping);

	}
}
