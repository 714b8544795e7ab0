/*
 * Plays particle effects on the slabs lying inside one row's trigger when FightModeScript raises
 * that row's final-slab flag. Start works out which of five rows this is from the GameObject name,
 * and Update arms slab collection once per row by setting defineSlabs and clearing switcher.
 * OnTriggerStay then gathers colliders tagged EvilSlabs or GoodSlabs until at least 8 are listed,
 * Update replays the particle systems on each listed slab, and one second later OnTriggerStay
 * starts removing slabs from the list again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ConqueredRowFX : MonoBehaviour {

	public bool defineSlabs;

	GameObject[] evilSlabs;
	GameObject[] goodSlabs;
	List<Collider> slabList;
	bool slabsDefined;
	bool clearList;
	bool thisIsRowTop02;
	bool thisIsRowTop01;
	bool thisIsRowCenter;
	bool thisIsRowBottom01;
	bool thisIsRowBottom02;

		//En infinito nos aseguramos que siempre el switcher cambie
	public GameObject emergencySlab;
	public bool emergencySkeleton;

	//Para finitoto, lo mismo con top02 y su switcher y todo
	List<GameObject> top02EvilSlabs;
	int top02SlabAmount;
	//Y para todos los demás...
	List<GameObject> top01EvilSlabs;
	List<GameObject> centerEvilSlabs;
	List<GameObject> bottom01EvilSlabs;
	List<GameObject> bottom02EvilSlabs;

	/// <summary>
	/// Public and true by default; each row arms slab collection at most once, until something sets
	/// this back to true.
	/// </summary>
	public bool switcher = true;

	// Use this for initialization
	void Start () {
		slabList = new List<Collider> ();
		top02EvilSlabs = new List<GameObject> ();

		//Saber qué fila es esta
		if (gameObject.name == "Top02") {
			thisIsRowTop02 = true;
		}
		if (gameObject.name == "Top01") {
			thisIsRowTop01 = true;
		}
		if (gameObject.name == "Center") {
			thisIsRowCenter = true;
		}
		if (gameObject.name == "Bottom01") {
			thisIsRowBottom01 = true;
		}
		if (gameObject.name == "Bottom02") {
			thisIsRowBottom02 = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
		//Definir filas
		if (FightModeScript.top02FinalSlab && thisIsRowTop02 && switcher) {
			defineSlabs = true;
			switcher = false;
		}
		if (FightModeScript.top01FinalSlab && thisIsRowTop01 && switcher) {
			defineSlabs = true;
			switcher = false;
		}
		if (FightModeScript.centerFinalSlab && thisIsRowCenter && switcher) {
			defineSlabs = true;
			switcher = false;
		}
		if (FightModeScript.bottom01FinalSlab && thisIsRowBottom01 && switcher) {
			defineSlabs = true;
			switcher = false;
		}
		if (FightModeScript.bottom02FinalSlab && thisIsRowBottom02 && switcher) {
			defineSlabs = true;
			switcher = false;
		}
		//Empezar partículas, limpiar lista, etc.
		if (slabsDefined) {
			// Children 2 through 5 of each slab's root are expected to hold ParticleSystems; time
			// is reset to 0 so an effect that already played runs again from its start.
			foreach (Collider slab in slabList) {
				slab.transform.root.GetChild (2).GetComponent<ParticleSystem> ().time = 0;
				slab.transform.root.GetChild (2).GetComponent<ParticleSystem> ().Play ();
				slab.transform.root.GetChild (3).GetComponent<ParticleSystem> ().time = 0;
				slab.transform.root.GetChild (3).GetComponent<ParticleSystem> ().Play ();
				slab.transform.root.GetChild (4).GetComponent<ParticleSystem> ().time = 0;
				slab.transform.root.GetChild (4).GetComponent<ParticleSystem> ().Play ();
				slab.transform.root.GetChild (5).GetComponent<ParticleSystem> ().time = 0;
				slab.transform.root.GetChild (5).GetComponent<ParticleSystem> ().Play ();
				// A ClearList coroutine starts for each slab in the list; slabsDefined turns false
				// on the first pass, but the loop still visits every slab.
				StartCoroutine (ClearList ());
				slabsDefined = false;
			}
		}
	}

	/// <summary>
	/// After one second, turns on the removal branch of OnTriggerStay.
	/// </summary>
	IEnumerator ClearList() {
		yield return new WaitForSeconds (1);
		clearList = true;
	}

	/// <summary>
	/// Runs for each collider staying in the trigger on each physics step, so the list fills over
	/// several calls; the Contains check keeps a slab from being listed twice.
	/// </summary>
	void OnTriggerStay(Collider other) {
		if (defineSlabs) {
			if (other.gameObject.tag == "EvilSlabs" || other.gameObject.tag == "GoodSlabs") {
				if (!slabList.Contains (other)) {
					slabList.Add (other);
				}
			}
			// This test sits outside the tag check, so once 8 slabs are listed, the next stay call
			// from any collider ends collection.
			if (slabList.Count >= 8) {
				slabsDefined = true;
				defineSlabs = false;
			}
		}
		if (clearList) {
			if (other.gameObject.tag == "EvilSlabs" || other.gameObject.tag == "GoodSlabs") {
				if (slabList.Contains (other)) {
					slabList.Remove (other);
				}
				// Each slab is removed on its next stay report, and clearList turns off only when
				// the list is empty.
				if (slabList.Count <= 0) {
					clearList = false;
				}
			}
		}
	}
}
