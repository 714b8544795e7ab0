/*
 * Relays timed cues to other scene objects: it plays clips on the camera and evil wizard, toggles
 * the blue wizard's magic-ball particles, and bumps static state on SlabScript and Cinematic. The
 * assigned GameObject fields must be set, or the cues using them throw.
 */
using UnityEngine;

public class AnimEventsDummyScript : MonoBehaviour {
	
	public  GameObject CamAnims;
	public	GameObject magicBallFX_BlueWiz;
	public	GameObject slabScript;
	public	GameObject evilWizard;
	
	void Start () {
		// Emission starts off, so the magic ball shows only between the On and Off cues.
		magicBallFX_BlueWiz.GetComponent<ParticleSystem>().enableEmission = false;
	}
	
	void Shot03(){
		//Controls the camera animations
		CamAnims.GetComponent<Animation>().Play("Take03");
	}
	
	void DeployEvilBlocks(){
		// Static counter; each call adds one.
		SlabScript.aSlabAppears++;	
	}

	void MagicBallOn_BlueWiz () {
		// turns on magicball FX of BlueWizard
		magicBallFX_BlueWiz.GetComponent<ParticleSystem>().enableEmission = true;
	}

	void MagicBallOff_BlueWiz () {
		// turns off magicball FX of BlueWizard
		magicBallFX_BlueWiz.GetComponent<ParticleSystem>().enableEmission = false;	
	}
	
	void evilWizDeploysGridAnim(){
		evilWizard.GetComponent<Animation>().Play("DeployGrid");
	}
	
	void CinematicEnded(){
		Cinematic.cinematicEnded = true;
	}
}
