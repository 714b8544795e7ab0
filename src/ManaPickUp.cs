using UnityEngine;

/// <summary>
/// Mana dropped by a power crystal on its timer or by a removed unit. The player collects a pickup
/// by clicking it; one dropped by an evil crystal goes to the evil wizard by itself.
/// </summary>
public class ManaPickUp : MonoBehaviour {

	public int manaValue = 50;
	public static bool firstManaCollected;

	bool evilPickUp;
	SpawnUnitsScript spawnUnitsScript;
	Cinematic cinematic;

	void Awake () {
		spawnUnitsScript = GameObject.Find("SpawnUnitsScript").GetComponent<SpawnUnitsScript>();
		cinematic = GameObject.Find("CamAnimsUnity").GetComponent<Cinematic>();
	}

	void Start () {
		// PowerCrystal raises evilManaSpawned right after an evil crystal spawns its pickup, so
		// the flag still stands when that pickup starts.
		if (SpawnUnitsScript.evilManaSpawned) {
			evilPickUp = true;
			SpawnUnitsScript.evilManaSpawned = false;
			SpawnUnitsScript.pickUpManaEvil = true;
		}
	}

	void Update () {
		if (evilPickUp) {
			SpawnUnitsScript.evilMana += manaValue;
			cinematic.evilWizard.GetComponent<Animation>().Play("CollectMana");
			SpawnUnitsScript.pickUpManaEvil = false;
			evilPickUp = false;
			Destroy(gameObject);
		}
	}

	void OnMouseDown () {
		if (!evilPickUp) {
			SpawnUnitsScript.mana += manaValue;
			// SpawnUnitsScript refreshes "ManaText" on its next Update.
			spawnUnitsScript.updateMana = true;
			spawnUnitsScript.wizardGood.GetComponent<Animation>().Play("CollectMana");
			firstManaCollected = true;
			Destroy(gameObject);
		}
	}
}
