/*
 * Handles the pause menu buttons. ButtonDown and ButtonUp swap which of two child labels shows.
 * Restart closes the menu and raises Cinematic's static restart flag. Exit closes the menu, turns
 * off the cinematic dialogue and quits 0.25 s later.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PauseMenuButtons : MonoBehaviour {

	public GameObject menuButton;

	GameObject cinematicScript;

	Text textUp;
	Text textDown;

	void Start () 
	{
		textUp = transform.GetChild (0).gameObject.GetComponent<Text> ();
		textDown = transform.GetChild (1).gameObject.GetComponent<Text> ();

		cinematicScript = GameObject.Find ("CamAnimsUnity");
	}

	public void ButtonDown()
	{
		textUp.enabled = false;
		textDown.enabled = true;
	}

	public void ButtonUp()
	{
	    textUp.enabled = true;
		textDown.enabled = false;
	}

	public void RestartButton()
	{
		menuButton.GetComponent<MenuButton> ().toggleMenu ();
		Cinematic.restart = true;
	}

	public void ExitButton()
	{
		menuButton.GetComponent<MenuButton> ().toggleMenu ();
		cinematicScript.GetComponent<Cinematic> ().DialogueOff ();
		StartCoroutine (ExitScene ());
	}

	IEnumerator ExitScene()
	{
		yield return new WaitForSeconds (0.25f);
		Application.Quit ();
	}

}
