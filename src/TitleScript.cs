using UnityEngine;
using System.Collections;

/// <summary>
/// Restarts the title animation from frame zero every four seconds.
/// </summary>
public class TitleScript : MonoBehaviour {

	public Animator anims;
	bool repeatAnim;

	// Use this for initialization
	void Start () 
	{
		anims = GetComponent<Animator>();
		repeatAnim = true;
	}
	
	// Update is called once per frame
	void Update () {
		if (repeatAnim)
		{
			StartCoroutine (IdleWait());
			// Cleared at once so only one coroutine runs per cycle; the coroutine sets it again
			// after the wait.
			repeatAnim = false;
		}
	}

	IEnumerator IdleWait()
	{
		anims.Play ("TitleSeq01", -1, 0f);
		yield return new WaitForSeconds(4);
		repeatAnim = true;
	}
}
