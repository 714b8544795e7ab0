/*
 * Steps a camera rig around a fixed ring of eight animation clips in response to swipes, which
 * SwipeCtrls2 reports by calling these public methods. Between swipes the counter
 * swipedLeftCaseNum rests on an even value from 0 to 14. A left swipe plays the next clip forward,
 * and a right swipe plays the clip that led to the current position backwards and lowers the
 * counter by two.
 */
using UnityEngine;

public class SwipeCtrls : MonoBehaviour
{
	//variables
	Touch initialTouch = new Touch();
	float distance = 0;
	bool hasSwiped = false;
	public int swipedLeftCaseNum = 0;
	public GameObject camAnims;
	Animation camAnims_Anim;
	bool hasSwipedRight;


	//swipe feature
	void Start() {

		camAnims_Anim = camAnims.GetComponent<Animation>();
		//DEBUG
		Debug.Log ("Welcome, debugger :/");
	}

	void fixedUpdate () 
	{
	}

	public void SwipedLeft() {
		// SwipedRight may have left clips at speed -1, so every speed is reset to 1 and the next
		// clip plays forward.
		camAnims_Anim["GoodIsoR"].speed = 1;
		camAnims_Anim["GoodVertical"].speed = 1;
		camAnims_Anim["GoodIsoL"].speed = 1;
		camAnims_Anim["EvilMain"].speed = 1;
		camAnims_Anim["EvilIsoR"].speed = 1;
		camAnims_Anim["EvilVertical"].speed = 1;
		camAnims_Anim["EvilIsoL"].speed = 1;
		camAnims_Anim["GoodMain"].speed = 1;
		// The increment followed by the switch maps an even resting value to the next odd case:
		// for example 2 becomes 3, which plays GoodVertical and moves on to 4.
		swipedLeftCaseNum = swipedLeftCaseNum + 1;

		switch (swipedLeftCaseNum) {
		case 1: 
			camAnims.GetComponent<Animation>().Play("GoodIsoR");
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
			camAnims.GetComponent<Animation>().Play("GoodMain");
			// Wrapping to 0 closes the ring, so a left swipe from 14 plays GoodMain and returns to
			// the start.
			swipedLeftCaseNum = 0;
			break;
		case 16: 
			break;

		}

	}

	public void SwipedRight() {
		hasSwipedRight = true;
		if (hasSwipedRight) {
			if (swipedLeftCaseNum == 2) {
				// Setting the clip to its end with speed -1 plays it backwards, undoing the clip
				// that brought the camera to position 2.
				camAnims_Anim["GoodIsoR"].time = camAnims_Anim["GoodIsoR"].length;
				camAnims_Anim["GoodIsoR"].speed = -1;
				camAnims.GetComponent<Animation>().Play("GoodIsoR");
				swipedLeftCaseNum = 0;
				hasSwipedRight = false;
			}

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

			// The checks run in ascending order and each one lowers the counter, so a later check
			// could match the new value; clearing hasSwipedRight prevents that here. For example,
			// from 2 the first block sets 0, and without the flag test this block would then also
			// run, playing GoodMain backwards and jumping to 14.
			if (swipedLeftCaseNum == 0 && hasSwipedRight) {
				camAnims_Anim["GoodMain"].time = camAnims_Anim["GoodMain"].length;
				camAnims_Anim["GoodMain"].speed = -1;
				camAnims.GetComponent<Animation>().Play("GoodMain");
				swipedLeftCaseNum = 14;
				hasSwipedRight = false;
			}




		}



	}

}
