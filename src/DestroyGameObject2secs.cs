/*
 * Destroys its GameObject four seconds after Awake starts the coroutine.
 */
using UnityEngine;
using System.Collections;

public class DestroyGameObject2secs : MonoBehaviour
{
	// Use this for initialization
	void Awake()
	{
		StartCoroutine(destroyGO());
	}

	IEnumerator destroyGO()
	{
		yield return new WaitForSeconds(4.0f);
		Destroy(gameObject);
	}
}
