/*
 * Drives the wizard's idle animations. Fifteen seconds after start an idle cycle begins; from then
 * on, while the cinematic has ended and no victory is set, Idle01 is queued each frame and Idle02
 * plays whenever 20 seconds of idle time have built up.
 */
using UnityEngine;
using System.Collections;

public class WizardCollisions : MonoBehaviour {

	public GameObject wizardIntroTrigger;
	public GameObject camAnims;
	public bool activeIdleCycle = false;
	public float animTimer = 0;
	Animation wizardAnims;

	// Use this for initialization
	void Start () 
	{
		wizardAnims = GetComponent<Animation>();
		StartCoroutine(WizardIdle(15));		

	}
	
	// Update is called once per frame
	void Update () 
	{
		if (activeIdleCycle && !Cinematic.victory && Cinematic.cinematicEnded && 
		    !wizardAnims.IsPlaying("CastSpell") && !wizardAnims.IsPlaying("CastSpell02"))
		{
			// The timer counts only frames that pass the checks above, so time spent casting does
			// not count toward Idle02.
			animTimer = animTimer + Time.deltaTime;
			IdleAnims();
		}
	}

	IEnumerator WizardIdle(float wait) {
		yield return new WaitForSeconds(wait);
		activeIdleCycle = true;
	}

	void IdleAnims()
	{
		if(!Cinematic.victory && !Cinematic.playingVictoryCinematic && Cinematic.cinematicEnded)
		{
			//play idle anim
			GetComponent<Animation>().PlayQueued("Idle01");
			
			if(animTimer >= 20 && !wizardAnims.IsPlaying("CollectMana") && !wizardAnims.IsPlaying("VictoryFireball") && !wizardAnims.IsPlaying("VictoryLoop")
			   && !wizardAnims.IsPlaying("CastSpell") && !wizardAnims.IsPlaying("CastSpell02"))
			{
				GetComponent<Animation>().Play("Idle02");
				animTimer = 0;				
			}
		}
	}
}
