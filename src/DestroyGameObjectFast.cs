/*
 * Destroys its GameObject 0.1 seconds after Awake starts the coroutine.
 */
using UnityEngine;
using System.Collections;

public class DestroyGameObjectFast : MonoBehaviour
{

	// Use this for initialization
	void Awake()
	{
		StartCoroutine(DestroyMe());
	}


	IEnumerator DestroyMe()
	{
		yield return new WaitForSeconds(0.1f);
		Destroy(gameObject);
	}
}
