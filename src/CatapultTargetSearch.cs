/*
 * Flags CatapultGood to fire when a unit tagged EvilUnits or ArcherEvil enters, keeping the latest
 * such unit as the target CatapultLaunch aims at.
 */
using UnityEngine;

public class CatapultTargetSearch : MonoBehaviour 
{
	public GameObject catapultScript;
	public Transform target;
	public bool initiateLaunch;

	void OnTriggerEnter(Collider other) 
	{
		if (other.tag == "EvilUnits" || other.tag == "ArcherEvil")
		{
			if (!catapultScript.GetComponent<CatapultGood>().destroyed)
			{
				target = other.gameObject.transform;
				catapultScript.GetComponent<CatapultGood>().targetAcquired = true;
			}
		}
	}

}
