/*
 * Sets the hardware cursor from static flags that other scripts share. Each frame a selected spell
 * or a left press shows the spell cursor and a release shows the default one, unless destroy mode
 * is on, which shows the destroy cursor with its hotspot at 16,16 until Cinematic reports victory
 * or defeat. A right click either clears the spell selection through SpawnUnitsScript and raises
 * rightClicked for one second, or leaves destroy mode through ClearDestroyButton.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Cursors : MonoBehaviour {
	public Texture2D cursorDefault;
	public Texture2D cursorSpellSelected;
	public Texture2D cursorDestroySpells;
	public CursorMode cursorMode = CursorMode.Auto;
	public Vector2 hotSpot;
	public Vector2 hotSpotDestroyCursor;

	public static bool spellSelected;
	public bool rightClicked;
	public static bool setDefaultCursor;
	public static bool destroyButtonActive;

	//Referencias
	public GameObject spawnUnitsScript;
	//Para cambiar el estado de la destroy button
	public GameObject destroyButtonGO;
	public GameObject destroySelectorSingleUnitGO;

	// Use this for initialization
	void Start () {
		hotSpot = new Vector2(0, 0);
		hotSpotDestroyCursor = new Vector2(16f, 16f);
		Cursor.SetCursor(cursorDefault, hotSpot, cursorMode);
	}

	// Update is called once per frame
	void Update () {
		// Later steps in this same Update can overwrite this, for example a left-button release
		// sets the default cursor.
		if (spellSelected) {
			Cursor.SetCursor(cursorSpellSelected, hotSpot, cursorMode);
		}
		if (!destroyButtonActive) {
			if (Input.GetMouseButtonDown(0)) {
				Cursor.SetCursor(cursorSpellSelected, hotSpot, cursorMode);
		    }
			if (Input.GetMouseButtonUp(0)) {
				Cursor.SetCursor(cursorDefault, hotSpot, cursorMode);
			}
		} else {
			// Once victory or defeat is set, destroy mode is dropped here, so the next frame falls
			// back to the left-button handling.
			if (!Cinematic.victory && !Cinematic.defeat) {
				Cursor.SetCursor(cursorDestroySpells, hotSpotDestroyCursor, cursorMode);
			} else {
				destroyButtonActive = false;
			}
		}

		if (Input.GetMouseButtonDown (1)) {
			if (!destroyButtonActive) {
				rightClicked = true;
				spawnUnitsScript.GetComponent<SpawnUnitsScript>().clearSpellSelection ();
				Cursor.SetCursor(cursorDefault, hotSpot, cursorMode);
				StartCoroutine (SetRightClickedFalse ());
			} else {
				ClearDestroyButton();
			}
		}

		// Checked last, so a request from elsewhere for the default cursor wins over any cursor
		// set earlier in this frame.
		if (setDefaultCursor) {
			Cursor.SetCursor(cursorDefault, hotSpot, cursorMode);
			setDefaultCursor = false;
		}
	}

	IEnumerator SetRightClickedFalse() {
		yield return new WaitForSeconds (1f);
		rightClicked = false;
	}

	public void ClearDestroyButton() {
		Cursor.SetCursor(cursorDefault, hotSpot, cursorMode);
		destroyButtonGO.GetComponent<Image>().enabled = true;
		// Moves the selector to a fixed position and shows the button image again, undoing what
		// ActivateDestroySpells in DestroySpellButton did.
		destroySelectorSingleUnitGO.transform.position = new Vector3(0f, -25f, 0f);
		destroyButtonActive = false;
	}
}
