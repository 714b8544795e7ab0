using UnityEngine;

public class powerCrystalGhost : MonoBehaviour {
	
	public Transform hiddenGhostPos;
	public GameObject cursorsScript;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		// Parks the ghost at a hidden spot whenever placement is inactive or a right click cancels
		// it.
		if(!SpawnUnitsScript.powerCrystalGhostActive || cursorsScript.GetComponent<Cursors>().rightClicked)
		{
			transform.position = hiddenGhostPos.position;
		}
	}
}
