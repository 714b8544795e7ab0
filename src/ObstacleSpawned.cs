using UnityEngine;

/// <summary>
/// Removes an obstacle once it falls more than 70 units behind the camera while the game is
/// running.
/// </summary>
public class ObstacleSpawned : MonoBehaviour {

	//Cam position and player pos
	GameObject camGO;
	GameObject gameManager;
	MainsScript mainScript;

	// Use this for initialization
	void Start () {
		camGO = GameObject.Find ("MainCamGO");
		gameManager = GameObject.Find ("GameManager");
		mainScript = gameManager.GetComponent<MainsScript> ();
	}

	// Update is called once per frame
	void Update () {
		// Obstacles are kept while paused or after game over.
		if (mainScript.gameState == GameState.GameRunning) {
			if (transform.position.x + 70 < camGO.transform.position.x) {
				Destroy (gameObject);
			}
		}
	}
}
