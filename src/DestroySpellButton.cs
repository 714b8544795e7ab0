/*
 * Turns destroy mode on or off through the static Cursors.destroyButtonActive flag, hiding the
 * button image while it is on; the X key activates it like the button, but only once
 * Cinematic.cinematicEnded is true.
 */
using UnityEngine;
using UnityEngine.UI;

public class DestroySpellButton : MonoBehaviour {
	private Image buttonInactiveIM;
	public GameObject spawnUnitsScriptGO;

	// Use this for initialization
	void Start () {
		buttonInactiveIM = GetComponent<Image>();
	}
	
	// Update is called once per frame
	void Update () {
		KeyboardShortcut();
	}

	public void ActivateDestroySpells() {
		Cursors.destroyButtonActive = true;
		buttonInactiveIM.enabled = false;
		// An active spell selection is cleared so spell mode and destroy mode are not on at the
		// same time.
		if (Cursors.spellSelected) {
			spawnUnitsScriptGO.GetComponent<SpawnUnitsScript>().clearSpellSelection();
		}
	}

	public void DeactivateDestroySpells() {
		Cursors.destroyButtonActive = false;
		buttonInactiveIM.enabled = true;
	}

	private void KeyboardShortcut() {
		if (Input.GetKeyDown ("x") && Cinematic.cinematicEnded) {
			ActivateDestroySpells();
		}
	}
}
