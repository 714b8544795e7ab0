using UnityEngine;

/// <summary>
/// Placement preview of a catapult. It is moved to a hidden spot when placement ends or a right
/// click cancels it.
/// </summary>
public class CatapultGhost : MonoBehaviour {

	public Transform hiddenGhostPos;

	public GameObject cursorsScript;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if(SpawnUnitsScript.catapultGhostActive == false || cursorsScript.GetComponent<Cursors>().rightClicked == true){
			transform.position = hiddenGhostPos.position;

		}
	}
}
