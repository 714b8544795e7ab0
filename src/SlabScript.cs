/*
 * Builds the board column by column, driven by the static step counter aSlabAppears. Each odd step
 * plays a sound, instantiates one column of slabs, usually plays SlabAppeared18f, and advances to
 * the next even step. The even step idles until AnimComplete, called from the animation's last
 * frame, sets animComplete; Update then moves the counter on to the next odd step. Steps 1 to 7
 * build player columns at x -6.83 to -0.98, step 8 waits for the cinematic, and steps 9 to 15
 * build enemy columns at x 6.82 to 0.97.
 */
using UnityEngine;

public class SlabScript : MonoBehaviour {
	
	//Used for updating which slab has to appear
	public static int aSlabAppears;
	public static bool animComplete = false;
	public GameObject slabGood01;
	public GameObject slabGood02;
	public GameObject slabEvil01;
	public GameObject slabEvil02;
	public GameObject camAnims;
	public GameObject evilWizard;
	//Used in other scripts
	public static bool evilBlocksDeployed;
	public AudioSource spawnSlabSFX;
	public AudioSource spawnSlabSFX02;
	
	void Start () {
	}
	
	void Update () {
		//Update the slab counter after each animation
		if(animComplete == true) {
			aSlabAppears++;
			animComplete=false;
		}
		switch (aSlabAppears) {
		// Level 1 builds only the z=0 row; level 2 adds z=±2.03 and level 3 or higher adds
		// z=±4.06. Example: on level 2 this step makes three slabs, then the counter becomes 2.
		case 1:
			spawnSlabSFX.Play();
			// Prefabs alternate 01/02 along both x and z, so neighbouring slabs always use
			// different prefabs.
			Instantiate(slabGood01, new Vector3(-6.83f, 0, 0), Quaternion.identity);
			GetComponent<Animation>().Play("SlabAppeared18f");
			if(FightModeScript.level>1) {
				Instantiate(slabGood02, new Vector3(-6.83f, 0, 2.03f), Quaternion.identity);
				Instantiate(slabGood02, new Vector3(-6.83f, 0, -2.03f), Quaternion.identity);
			}
			if(FightModeScript.level>2) {
				Instantiate(slabGood01, new Vector3(-6.83f, 0, 4.06f), Quaternion.identity);
				Instantiate(slabGood01, new Vector3(-6.83f, 0, -4.06f), Quaternion.identity);
			}
			aSlabAppears++;
			break;
		case 2:
			//Wait until slabAppears sound is finished
			break;
		case 3:
			spawnSlabSFX.Play();
			Instantiate(slabGood02, new Vector3(-4.88f, 0, 0), Quaternion.identity);
			GetComponent<Animation>().Play("SlabAppeared18f");
			if(FightModeScript.level>1) {
				Instantiate(slabGood01, new Vector3(-4.88f, 0, 2.03f), Quaternion.identity);
				Instantiate(slabGood01, new Vector3(-4.88f, 0, -2.03f), Quaternion.identity);
			}
			if(FightModeScript.level>2) {
				Instantiate(slabGood02, new Vector3(-4.88f, 0, 4.06f), Quaternion.identity);
				Instantiate(slabGood02, new Vector3(-4.88f, 0, -4.06f), Quaternion.identity);
			}
			aSlabAppears++;
			break;
		case 4:
			break;
		case 5:
			spawnSlabSFX.Play();
			Instantiate(slabGood01, new Vector3(-2.93f, 0, 0), Quaternion.identity);
			GetComponent<Animation>().Play("SlabAppeared18f");
			if(FightModeScript.level>1) {
				Instantiate(slabGood02, new Vector3(-2.93f, 0, 2.03f), Quaternion.identity);
				Instantiate(slabGood02, new Vector3(-2.93f, 0, -2.03f), Quaternion.identity);
			}
			if(FightModeScript.level>2) {
				Instantiate(slabGood01, new Vector3(-2.93f, 0, 4.06f), Quaternion.identity);
				Instantiate(slabGood01, new Vector3(-2.93f, 0, -4.06f), Quaternion.identity);
			}
			aSlabAppears++;
			break;
		case 6:
			break;
		case 7:
			spawnSlabSFX.Play();
			// This step does not play SlabAppeared18f, so leaving step 8 depends on its own
			// cinematic condition rather than on this column's animation.
			Instantiate(slabGood02, new Vector3(-0.98f, 0, 0), Quaternion.identity);
			if(FightModeScript.level>1) {
				Instantiate(slabGood01, new Vector3(-0.98f, 0, 2.03f), Quaternion.identity);
				Instantiate(slabGood01, new Vector3(-0.98f, 0, -2.03f), Quaternion.identity);
			}
			if(FightModeScript.level>2) {
				Instantiate(slabGood02, new Vector3(-0.98f, 0, 4.06f), Quaternion.identity);
				Instantiate(slabGood02, new Vector3(-0.98f, 0, -4.06f), Quaternion.identity);
			}
			aSlabAppears++;
			break;
		case 8:
			// While the skip button is set, this runs every frame of step 8 and replays
			// CastSpell02 unless Cinematic.moveEvilWizard is true.
			if(camAnims.GetComponent<Cinematic>().skipButton==true) {
                if (Cinematic.moveEvilWizard==false) {
					evilWizard.GetComponent<Animation>().Play("CastSpell02");
				}
				evilWizard.GetComponent<EvilWizard>().startIdles=true;
			}
			// Step 8 advances only while evilBlocksDeployed is still false; once it is true, this
			// step would never move on.
			if(Cinematic.cinematicEnded==true && evilBlocksDeployed==false) {
				aSlabAppears++;
			}
			break;
		case 9:
			spawnSlabSFX02.Play();
			Instantiate(slabEvil01, new Vector3(6.82f, 0, 0), Quaternion.identity);
			GetComponent<Animation>().Play("SlabAppeared18f");
			if(FightModeScript.level>1) {
				Instantiate(slabEvil02, new Vector3(6.82f, 0, 2.03f), Quaternion.identity);
				Instantiate(slabEvil02, new Vector3(6.82f, 0, -2.03f), Quaternion.identity);
			}
			if(FightModeScript.level>2) {
				Instantiate(slabEvil01, new Vector3(6.82f, 0, 4.06f), Quaternion.identity);
				Instantiate(slabEvil01, new Vector3(6.82f, 0, -4.06f), Quaternion.identity);
			}	
			aSlabAppears++;
			break;
		case 10:
			break;
		case 11:
			spawnSlabSFX.Play();
			Instantiate(slabEvil02, new Vector3(4.87f, 0, 0), Quaternion.identity);
			GetComponent<Animation>().Play("SlabAppeared18f");
			if(FightModeScript.level>1) {
				Instantiate(slabEvil01, new Vector3(4.87f, 0, 2.03f), Quaternion.identity);
				Instantiate(slabEvil01, new Vector3(4.87f, 0, -2.03f), Quaternion.identity);
			}
			if(FightModeScript.level>2) {
				Instantiate(slabEvil02, new Vector3(4.87f, 0, 4.06f), Quaternion.identity);
				Instantiate(slabEvil02, new Vector3(4.87f, 0, -4.06f), Quaternion.identity);
			}
			aSlabAppears++;
			break;
		case 12:
			break;
		case 13:
			spawnSlabSFX.Play();
			Instantiate(slabEvil01, new Vector3(2.92f, 0, 0), Quaternion.identity);
			GetComponent<Animation>().Play("SlabAppeared18f");
			if(FightModeScript.level>1) {
				Instantiate(slabEvil02, new Vector3(2.92f, 0, 2.03f), Quaternion.identity);
				Instantiate(slabEvil02, new Vector3(2.92f, 0, -2.03f), Quaternion.identity);
			}
			if(FightModeScript.level>2) {
				Instantiate(slabEvil01, new Vector3(2.92f, 0, 4.06f), Quaternion.identity);
				Instantiate(slabEvil01, new Vector3(2.92f, 0, -4.06f), Quaternion.identity);
			}
			aSlabAppears++;
			break;
		case 14:
			break;
		case 15:
			spawnSlabSFX.Play();
			Instantiate(slabEvil02, new Vector3(0.97f, 0, 0), Quaternion.identity);
			GetComponent<Animation>().Play("SlabAppeared18f");
			if(FightModeScript.level>1) {
				Instantiate(slabEvil01, new Vector3(0.97f, 0, 2.03f), Quaternion.identity);
				Instantiate(slabEvil01, new Vector3(0.97f, 0, -2.03f), Quaternion.identity);
			}
			if(FightModeScript.level>2) {
				Instantiate(slabEvil02, new Vector3(0.97f, 0, 4.06f), Quaternion.identity);
				Instantiate(slabEvil02, new Vector3(0.97f, 0, -4.06f), Quaternion.identity);
			}
			//Update the counter here,so the function which uses this boolean variable will resume only
			//after the block's were deployed
			evilBlocksDeployed=true;
			aSlabAppears++;
			break;
		// Final resting step: nothing here moves the counter past 16 unless animComplete is set
		// again.
		case 16:
			break;
		}
	}
	//Called in the last frame of the animation
	public void AnimComplete () {
		animComplete = true;
	}
}
