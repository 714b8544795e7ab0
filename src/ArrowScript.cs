/*
 * Handles a flying arrow's sound and removal. Awake takes three AudioSources by their order and
 * starts a six-second timeout that destroys the arrow if nothing hits it. It also schedules a
 * random flight sound. When a target sets hitActive, Update hides the mesh, plays the impact
 * sound, spawns the hit effect and destroys the arrow two seconds later.
 */
using UnityEngine;
using System.Collections;

public class ArrowScript : MonoBehaviour {

	public GameObject hitFX;
	public bool hitActive;
	private MeshRenderer arrowMesh;
	private Transform spawnHitFX;
    private AudioSource[] audioSources;
    private AudioSource arrowFlies01, arrowImpact, swing02SFX;
    private int randomArrowFlightSFX;

    // Use this for initialization
    void Awake () {
        // The order of the AudioSource components on the object sets their roles: flight, impact,
        // then swing.
        audioSources = GetComponents<AudioSource>();
        arrowFlies01 = audioSources[0];
        arrowImpact = audioSources[1];
        swing02SFX = audioSources[2];

        arrowMesh = transform.GetChild(0).GetComponent<MeshRenderer>();
		spawnHitFX = transform.GetChild(1).transform;
        StartCoroutine(destroyIfIdle());
        StartCoroutine(arrowFlightSound());
    }

    // Update is called once per frame
    void Update () {
		if(hitActive == true)
		{
			StartCoroutine(destroyGO());
			hitActive = false;
		}
	}
	IEnumerator destroyGO()
	{
		arrowImpact.Play();
		arrowMesh.enabled = false;
		Instantiate(hitFX, spawnHitFX.position, Quaternion.identity);
		yield return new WaitForSeconds(2);
		Destroy(gameObject);
	}
    IEnumerator destroyIfIdle()
    {
        yield return new WaitForSeconds(6);
        Destroy(gameObject);
    }
    IEnumerator arrowFlightSound()
    {
        yield return new WaitForSeconds(0.1f);
        // Integer Random.Range leaves out its upper bound, so this gives 1 or 2 and picks one of
        // the two flight sounds with equal odds.
        randomArrowFlightSFX = Random.Range(1, 3);
        switch (randomArrowFlightSFX)
        {
            case 1:
                arrowFlies01.Play();
                break;
            case 2:
                swing02SFX.Play();
                break;
            default:
                break;
        }
    }
}
