using UnityEngine;

public class NextEnvironmentPicker : MonoBehaviour {

	public GameObject gapGO;
	public GameObject noGapGO;

	public bool isGap;
	public bool isbridge;
	public bool isLoopable;

	GenerateScript generateScript;

	public bool isVisible;

	public bool isObstacle;

	Vector3 spawnPos;

	// Use this for initialization
	void Start () {
		generateScript = GameObject.Find ("GameManager").GetComponent<GenerateScript> ();

		// Gaps are only possible while lastPFIdx is below 3; from then on the next piece always
		// joins without a gap.
		if (generateScript.lastPFIdx < 3) {//terrain is loopable until index 2 because of score
			// Random.value above 0.4 gives about a 60% chance of a gap.
			if (Random.value > 0.4f) {
				gapGO.SetActive (true);
				noGapGO.SetActive (false);
				isGap=true;
				spawnPos = gapGO.transform.position; // get position for the next generation

			} else {
				noGapGO.SetActive (true);
				gapGO.SetActive (false);
				spawnPos = noGapGO.transform.position; // get position for the next generation
			}
		} else {
			noGapGO.SetActive (true);
			gapGO.SetActive (false);
			spawnPos = noGapGO.transform.position; // get position for the next generation
		}
		// Objects are placed after the gap choice, so they know whether this piece has a gap.
		SpawnObjects (transform.position);
	}

	void SpawnObjects(Vector3 _pos){
		// The int overload returns 6 to 9 inclusive; 10 is never picked.
		float randomNr = Random.Range (6, 10);
		generateScript.GenerateObjectsinWorld (_pos,randomNr,isbridge,isGap,isLoopable,isObstacle); 
	}
	void OnBecameVisible(){
		// The next piece is built only the first time this one becomes visible.
		if (!isVisible) {
			if (!isGap && !isLoopable) {
				generateScript.GenerateBridge (spawnPos);
			}else{
				generateScript.PlatformGenerate (spawnPos,isGap); //function accomodates both Boss island instanciation and normal platform
			}
			isVisible = true;
		}
	}
}
