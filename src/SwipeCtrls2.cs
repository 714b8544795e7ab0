using UnityEngine;

/// <summary>
/// Turns finished touches into left or right swipe calls on SwipeCtrls.
/// </summary>
public class SwipeCtrls2 : MonoBehaviour
{
	Vector3 fp = new Vector3();//first touch position
	Vector3 lp = new Vector3();//last touch position
	public float dragDistance = 0;  //minimum distance for a swipe to be registered
	public GameObject swipeCtrlScript;

	void Update ()
	{
		foreach (Touch touch in Input.touches) 
		{
			if (touch.phase == TouchPhase.Began) 
			{
				fp = touch.position;
				lp = touch.position;
			}
			if (touch.phase == TouchPhase.Moved) 
			{
				lp = touch.position;
			}
			if (touch.phase == TouchPhase.Ended) 
			{
				// Below dragDistance in both axes the touch counts as a tap and is ignored; with
				// the default 0 any movement counts.
				if(Mathf.Abs (lp.x - fp.x) > dragDistance || Mathf.Abs (lp.y - fp.y) > dragDistance)
				{
					// Mostly vertical swipes are dropped.
					if(Mathf.Abs (lp.x - fp.x) > Mathf.Abs (lp.y - fp.y))
					{//if the horizontal movement is greater than the vertical movement...

						if(lp.x > fp.x) swipeCtrlScript.GetComponent<SwipeCtrls>().SwipedRight();//Right swipe

							else swipeCtrlScript.GetComponent<SwipeCtrls>().SwipedLeft();//Left swipe

					}
				}
			}
		}
	}
}
