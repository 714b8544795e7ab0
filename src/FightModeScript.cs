/*
 * Watches static per-row final-slab flags and, once the rows the current level needs are all set
 * (center at level 1, three middle rows at level 2, all five from level 3), starts two coroutines.
 * countFinalSlabs waits 2.8 s, counts objects tagged GoodSlabs and EvilSlabs, raises the victory
 * or defeat cinematic and advances level on victory. waitForFinalRowFX clears the flags after 0.25
 * s and reopens the gate. levelSwitcher keeps Update from starting duplicate coroutines in
 * between.
 */
using UnityEngine;
using System.Collections;

public class FightModeScript : MonoBehaviour {
	public static bool top02FinalSlab, top01FinalSlab, centerFinalSlab, bottom01FinalSlab,bottom02FinalSlab;
	public GameObject top02RowFX, top01RowFX, centerRowFX, bottom01RowFX, bottom02RowFX;
	private GameObject[] goodSlabsConqueredGO;
	private GameObject[] evilSlabsConqueredGO;
	public static int level = 1, goodSlabsConquered, evilSlabsConquered, spawnedCoins;
	public static bool levelChange;
	/// <summary>
	/// Gate checked by every branch of Update; false from a trigger until waitForFinalRowFX
	/// finishes.
	/// </summary>
	private bool levelSwitcher = true;

	IEnumerator countFinalSlabs()
	{
		levelSwitcher = false;

		yield return new WaitForSeconds(2.8f);
		levelChange = true;

		goodSlabsConqueredGO = GameObject.FindGameObjectsWithTag("GoodSlabs");
		evilSlabsConqueredGO = GameObject.FindGameObjectsWithTag("EvilSlabs");
		goodSlabsConquered = goodSlabsConqueredGO.Length;
		evilSlabsConquered = evilSlabsConqueredGO.Length;


		if(level == 1)
		{
			// Level 1 needs exactly 8 conquered slabs, while later levels use at-least thresholds
			// of 16 and 24.
			if(goodSlabsConquered == 8)
			{
				SlabScript.aSlabAppears = 0;
				Cinematic.victory = true;
				Cinematic.playingVictoryCinematic = true;
				level = 2;
			}

			if(evilSlabsConquered == 8)
			{
				SlabScript.aSlabAppears = 0;
				Cinematic.defeat = true;
				Cinematic.playingVictoryCinematic = true;
			}

			levelChange = false;
		}


		if(level == 2)
		{
			if(goodSlabsConquered >= 16)
			{
				Cinematic.victory = true;
				Cinematic.playingVictoryCinematic = true;
				level = 3;
			}

			if(evilSlabsConquered >= 16)
			{
				Cinematic.defeat = true;
				Cinematic.playingVictoryCinematic = true;
			}
			levelChange = false;
		}


		// If level entered this coroutine as 1 or 2, an earlier block has already set levelChange
		// false, so a level just raised to 3 is not judged in the same pass.
		if (level >= 3 && levelChange == true)
		{
			if(goodSlabsConquered >= 24)
			{
				Cinematic.victory = true;
				Cinematic.playingVictoryCinematic = true;
				level++;
			}

			if(evilSlabsConquered >= 24)
			{
				Cinematic.defeat = true;
				Cinematic.playingVictoryCinematic = true;
			}
			levelChange = false;
		}

		print("Level = " + level);
		
	}
	
	IEnumerator WaitTimeForSkeletonHasDied()
	{
		yield return new WaitForSeconds(3f);
	}


	IEnumerator waitForFinalRowFX()
	{
		levelSwitcher = false;
		yield return new WaitForSeconds(0.25f);
		
		//Reset booleans
		top02FinalSlab = false; top01FinalSlab = false; centerFinalSlab = false; bottom01FinalSlab = false; bottom02FinalSlab = false;
		
		// Reopening the gate only after the flags are cleared stops Update from retriggering on
		// the same flags.
		levelSwitcher = true;
	}

	void Update ()
	{
		if(level == 1 && centerFinalSlab == true && levelSwitcher == true)
		{
			centerRowFX.GetComponent<ConqueredRowFX>().defineSlabs = true;
			StartCoroutine(countFinalSlabs());
			StartCoroutine(waitForFinalRowFX());
		}


		if(level == 2 && 
		   top01FinalSlab == true && 
		   centerFinalSlab == true && 
		   bottom01FinalSlab == true && 
		   levelSwitcher == true)
		{
			Debug.Log("Level = " + level);
			StartCoroutine(countFinalSlabs());
			StartCoroutine(waitForFinalRowFX());
		}

		if(level >= 3 && 
		   top02FinalSlab == true && 
		   top01FinalSlab == true && 
		   centerFinalSlab == true && 
		   bottom01FinalSlab == true && 
		   bottom02FinalSlab == true && 
		   levelSwitcher == true)
		{
			Debug.Log("Level = " + level);
			StartCoroutine(countFinalSlabs());
			StartCoroutine(waitForFinalRowFX());
		}
	}
}
