/*
 * Switches the catapult into proximity attack when a living skeleton warrior enters this trigger,
 * storing it as the target.
 */
using UnityEngine;

public class CatapultProxyDT : MonoBehaviour 
{
	public GameObject catapultScript;
	public Transform target;
	public Collider targetSearch;

	void OnTriggerEnter(Collider other) 
	{
		if (other.name == "SkeletonWarrior(Clone)")
		{
			if (!other.GetComponent<skeletonWarriorScript>().dead)
			{
				target = other.transform;
				catapultScript.GetComponent<CatapultGood>().proximityAttackActive = true;
				targetSearch.enabled = false; //disable attack/proxy box from detecting targets
			}
		}
	}

}
