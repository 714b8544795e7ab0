/*
 * Moves a camera rig around a ring of eight animation positions on left and right swipes, ignoring
 * input while any clip on the rig is playing. Between swipes the counter swipedLeftCaseNum rests
 * on an even value from 0 to 14. A left swipe plays the next clip forward, and a right swipe plays
 * the previous one backwards. For the first and last steps, the static FightModeScript.level
 * chooses between the base clip and its _Lvl02 variant.
 */
using UnityEngine;

public class SwipeFunctions : MonoBehaviour {

	public int swipedLeftCaseNum = 0;
	public GameObject camAnims;
	Animation camAnims_Anim;
	bool hasSwipedRight;

	public bool hasSwipedUp;
	public bool hasSwipedDown;

	// Use this for initialization
	void Start () {

		camAnims_Anim = camAnims.GetComponent<Animation>();
	}

	public void SwipedLeft() {

		// Swipes that arrive while a clip is still playing are dropped, so the counter cannot run
		// ahead of the camera.
		if (!camAnims_Anim.isPlaying) {
			// The _Lvl02 clips are reset too, since SwipedRight may have left either variant at
			// speed -1.
			camAnims_Anim["GoodIsoR"].speed = 1;
			camAnims_Anim["GoodIsoR_Lvl02"].speed = 1;
			camAnims_Anim["GoodVertical"].speed = 1;
			camAnims_Anim["GoodIsoL"].speed = 1;
			camAnims_Anim["EvilMain"].speed = 1;
			camAnims_Anim["EvilIsoR"].speed = 1;
			camAnims_Anim["EvilVertical"].speed = 1;
			camAnims_Anim["EvilIsoL"].speed = 1;
			camAnims_Anim["GoodMain"].speed = 1;
			camAnims_Anim["GoodMain_Lvl02"].speed = 1;
			swipedLeftCaseNum = swipedLeftCaseNum + 1;
		
			switch (swipedLeftCaseNum) {
			case 1: 

				// Only levels 1 and 2 pick a clip; with any other level nothing plays here, yet
				// the counter still moves to 2.
				if(FightModeScript.level == 1)
				{
					camAnims.GetComponent<Animation>().Play("GoodIsoR");
				}
				if(FightModeScript.level == 2)
				{
					camAnims.GetComponent<Animation>().Play("GoodIsoR_Lvl02");
				}
				swipedLeftCaseNum = swipedLeftCaseNum + 1;
				break;
			case 2: 
				break;
			case 3:

				camAnims.GetComponent<Animation>().Play("GoodVertical");
				swipedLeftCaseNum = swipedLeftCaseNum + 1;
				break;
			case 4: 
				break;
			case 5:
				camAnims.GetComponent<Animation>().Play("GoodIsoL");
				swipedLeftCaseNum = swipedLeftCaseNum + 1;
				break;
			case 6: 
				break;
			case 7:
				camAnims.GetComponent<Animation>().Play("EvilMain");
				swipedLeftCaseNum = swipedLeftCaseNum + 1;
				break;
			case 8: 
				break;
			case 9:
				camAnims.GetComponent<Animation>().Play("EvilIsoR");
				swipedLeftCaseNum = swipedLeftCaseNum + 1;
				break;
			case 10: 
				break;
			case 11:
				camAnims.GetComponent<Animation>().Play("EvilVertical");
				swipedLeftCaseNum = swipedLeftCaseNum + 1;
				break;
			case 12: 
				break;
			case 13:
				camAnims.GetComponent<Animation>().Play("EvilIsoL");
				swipedLeftCaseNum = swipedLeftCaseNum + 1;
				break;
			case 14: 
				break;
			case 15:

				if(FightModeScript.level == 1)
				{
					camAnims.GetComponent<Animation>().Play("GoodMain");
				}
				if(FightModeScript.level == 2)
				{
					camAnims.GetComponent<Animation>().Play("GoodMain_Lvl02");
				}
				// A left swipe from 14 lands in this case, and the counter wraps to 0, completing
				// the ring.
				swipedLeftCaseNum = 0;
				break;
			case 16: 
				break;
			
			}
		}

	}

	public void SwipedRight() {

		if (!camAnims_Anim.isPlaying) {
			hasSwipedRight = true;
			if (hasSwipedRight) {
				// Position 2 is reached only through the first clip, so the variant for the
				// current level is played from its end at speed -1 and the counter drops to 0.
				if (swipedLeftCaseNum == 2) {
					if(FightModeScript.level == 1)
					{
						camAnims_Anim["GoodIsoR"].time = camAnims_Anim["GoodIsoR"].length;
						camAnims_Anim["GoodIsoR"].speed = -1;
						camAnims.GetComponent<Animation>().Play("GoodIsoR");
					}
					if(FightModeScript.level == 2)
					{
						camAnims_Anim["GoodIsoR_Lvl02"].time = camAnims_Anim["GoodIsoR_Lvl02"].length;
						camAnims_Anim["GoodIsoR_Lvl02"].speed = -1;
						camAnims.GetComponent<Animation>().Play("GoodIsoR_Lvl02");
					}

					swipedLeftCaseNum = 0;
					hasSwipedRight = false;
				}

				// Each of these blocks steps down by two, and they are tested in ascending order,
				// so the value each one writes is always below the blocks still to come.
				if (swipedLeftCaseNum == 4) {
					camAnims_Anim["GoodVertical"].time = camAnims_Anim["GoodVertical"].length;
					camAnims_Anim["GoodVertical"].speed = -1;
					camAnims.GetComponent<Animation>().Play("GoodVertical");
					swipedLeftCaseNum = 2;
					hasSwipedRight = false;
				}
			
				if (swipedLeftCaseNum == 6) {
					camAnims_Anim["GoodIsoL"].time = camAnims_Anim["GoodIsoL"].length;
					camAnims_Anim["GoodIsoL"].speed = -1;
					camAnims.GetComponent<Animation>().Play("GoodIsoL");
					swipedLeftCaseNum = 4;
					hasSwipedRight = false;
				}
			
				if (swipedLeftCaseNum == 8) {
					camAnims_Anim["EvilMain"].time = camAnims_Anim["EvilMain"].length;
					camAnims_Anim["EvilMain"].speed = -1;
					camAnims.GetComponent<Animation>().Play("EvilMain");
					swipedLeftCaseNum = 6;
					hasSwipedRight = false;
				}
			
				if (swipedLeftCaseNum == 10) {
					camAnims_Anim["EvilIsoR"].time = camAnims_Anim["EvilIsoR"].length;
					camAnims_Anim["EvilIsoR"].speed = -1;
					camAnims.GetComponent<Animation>().Play("EvilIsoR");
					swipedLeftCaseNum = 8;
					hasSwipedRight = false;
				}
			
				if (swipedLeftCaseNum == 12) {
					camAnims_Anim["EvilVertical"].time = camAnims_Anim["EvilVertical"].length;
					camAnims_Anim["EvilVertical"].speed = -1;
					camAnims.GetComponent<Animation>().Play("EvilVertical");
					swipedLeftCaseNum = 10;
					hasSwipedRight = false;
				}
			
				if (swipedLeftCaseNum == 14) {
					camAnims_Anim["EvilIsoL"].time = camAnims_Anim["EvilIsoL"].length;
					camAnims_Anim["EvilIsoL"].speed = -1;
					camAnims.GetComponent<Animation>().Play("EvilIsoL");
					swipedLeftCaseNum = 12;
					hasSwipedRight = false;
				}
			
				// hasSwipedRight is still true only if no earlier block ran; this keeps a move
				// from 2 to 0 from also triggering the wrap back to 14 in the same call.
				if (swipedLeftCaseNum == 0 && hasSwipedRight) {
					if(FightModeScript.level == 1)
					{	
						camAnims_Anim["GoodMain"].time = camAnims_Anim["GoodMain"].length;
						camAnims_Anim["GoodMain"].speed = -1;
						camAnims.GetComponent<Animation>().Play("GoodMain");
					}
					if(FightModeScript.level == 2)
					{	
						camAnims_Anim["GoodMain_Lvl02"].time = camAnims_Anim["GoodMain_Lvl02"].length;
						camAnims_Anim["GoodMain_Lvl02"].speed = -1;
						camAnims.GetComponent<Animation>().Play("GoodMain_Lvl02");
					}
					swipedLeftCaseNum = 14;
					hasSwipedRight = false;
				}		
			}
		}
	}


}
