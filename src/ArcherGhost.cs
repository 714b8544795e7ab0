using UnityEngine;

/// <summary>
/// Placement preview for a new archer; it is parked at the hidden position while archer placement
/// is off or after a right click.
/// </summary>
public class ArcherGhost : MonoBehaviour {
    public Transform hiddenGhostPos;
    public GameObject cursorsScript;

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(SpawnUnitsScript.archerGhostActive == false || cursorsScript.GetComponent<Cursors>().rightClicked == true)
		{
			this.transform.position = hiddenGhostPos.position;
		}
	}
}
