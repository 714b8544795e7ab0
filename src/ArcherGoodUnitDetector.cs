/*
 * Drives a good archer's attack loop. An animated trigger volume sweeps for enemies, and on
 * contact it stops, gives the enemy to the archer's ProjectileSimulation as its target and sets
 * enemyDetected. Update turns that flag into one FireSequence coroutine. The coroutine plays the
 * two-part firing animation, spawns an arrow at the bow bone and hands it over for flight, then
 * restarts the sweep three seconds later. The ArcherGetsHit on the root object is checked before
 * and between these steps, so a dead archer stops shooting.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ArcherGoodUnitDetector : MonoBehaviour
{
    public GameObject archerGoodGO;
    public Transform dummyBoneArrow;
    public GameObject arrowBluePrefab;
    public bool enemyDetected;
    private Animation detectorAnim;
    private Animation archerAnims;
    private float fireUp01AnimLength;
    public GameObject spawnedArrow;
    private BoxCollider detectorCollider;
    public Transform arrowGoodTarget;
    private GameObject archerGetsHitScript;

    private void Awake()
    {
        detectorCollider = GetComponent<BoxCollider>();
        detectorAnim = GetComponent<Animation>();
        archerAnims = archerGoodGO.GetComponent<Animation>();
        fireUp01AnimLength = archerAnims["FireUp01"].length;
        // The root object is expected to carry ArcherGetsHit, whose archerDead flag is checked at
        // every step of the firing sequence.
        archerGetsHitScript = transform.root.gameObject;

    }
    private void Update()
    {
        if (enemyDetected && archerGetsHitScript.GetComponent<ArcherGetsHit>().archerDead == false)
        {
            StartCoroutine(FireSequence());
            // Cleared at once so each detection starts only one sequence.
            enemyDetected = false;
        }

    }

    IEnumerator FireSequence()
    {
        if(archerGetsHitScript.GetComponent<ArcherGetsHit>().archerDead == true)
        {
            yield break;
        }

        // If the archer is playing its take damage animation, the shot is skipped and the sweep
        // simply resumes.
        if(archerAnims.IsPlaying("take damage") == false)
        {
            archerAnims.Play("FireUp01");
            yield return new WaitForSeconds(fireUp01AnimLength);
            if (archerGetsHitScript.GetComponent<ArcherGetsHit>().archerDead == true)
            {
                yield break;
            }
            archerGoodGO.GetComponent<AudioSource>().Play();
            archerAnims.Play("FireUp02");
            archerAnims.PlayQueued("idle");
            spawnedArrow = Instantiate(arrowBluePrefab, dummyBoneArrow.position, arrowBluePrefab.transform.rotation);
            // The new arrow becomes the Projectile of ProjectileSimulation, which already holds
            // the Target set in OnTriggerEnter; startArrowCR is then raised for it.
            archerGoodGO.GetComponent<ProjectileSimulation>().Projectile = spawnedArrow.transform;
            archerGoodGO.GetComponent<ProjectileSimulation>().startArrowCR = true;

            yield return new WaitForSeconds(3);
            if (archerGetsHitScript.GetComponent<ArcherGetsHit>().archerDead == true)
            {
                yield break;
            }
            detectorCollider.enabled = true;
            detectorAnim.Play("ArcherGoodUnitDetector");

        }
        else
        {
            detectorCollider.enabled = true;
            detectorAnim.Play("ArcherGoodUnitDetector");
        }
   
    }


    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "EvilUnits" || other.gameObject.tag == "ActiveSkeletonWarrior" || other.gameObject.tag == "ArcherEvil")
        {
            arrowGoodTarget = other.gameObject.transform;
            archerGoodGO.GetComponent<ProjectileSimulation>().Target = arrowGoodTarget;
            detectorCollider.enabled = false;
            detectorAnim.Stop();
            enemyDetected = true;
        }
    }

}
