/*
 * Runs the start menu: the play button hides the menu buttons and shows a name-entry panel. The
 * panel's OK button saves the typed name, starts the opening cinematic, shows the skip button and
 * hides the menu canvas. The name is kept in static fields and in PlayerPrefs under the key
 * "Name", where other code can read it.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class StartScreen : MonoBehaviour {

	//input username
	public Text nameText;
	public static string nameString;
	public static bool enteredName;
	public AudioSource menuButtonsSFX;
	AudioSource buttonDownSFX;

	public Animation camShakeAnim;
	public Animation cinematicAnims;

	public Text inputText;
	public Image inputField;
	public Image inputScreenBG;
	public RectTransform inputFieldPos;
	public Image okButton;
	public Text versionText;
	public Image playButton;
	public Image exitButton;
	public Image skipButton;

	Canvas startMenuCanvas;

	void Awake() {
		// Resets the time scale on load because WaitForSeconds uses scaled time, and at zero the
		// transition coroutine would never resume.
		Time.timeScale = 1;

	}

	// Use this for initialization
	void Start () {
		startMenuCanvas = GetComponent<Canvas>();
		buttonDownSFX = GameObject.Find ("ButtonDownSFX_GO").GetComponent<AudioSource>();

	}

	public void PlayButton()
	{
		buttonDownSFX.Play ();
		ShowInputScreen();
		
	}	

	void HideInputScreen() {

		inputScreenBG.enabled = false;
		okButton.enabled = false;
		inputField.enabled = false;
		inputText.enabled = false;
	}

	void ShowInputScreen() {

		versionText.enabled = false;
		playButton.enabled = false;
		exitButton.enabled = false;

		inputFieldPos.localPosition = new Vector3(27.3f, -2.07f, 0);
	
		inputScreenBG.enabled = true;
		okButton.enabled = true;
		inputField.enabled = true;
		inputText.enabled = true;
	}

	public void ExitButton()
	{
		Application.Quit();
	}
	
	public void nameEnteredOKButton()
	{
		menuButtonsSFX.Play();
		nameString = nameText.text.ToString();
		PlayerPrefs.SetString("Name", nameString);
		enteredName = true;
		// Started before the canvas is switched off; disabling only the Canvas component does not
		// stop a coroutine running on this behaviour.
		StartCoroutine (startGameTransition ());
		HideInputScreen ();
		skipButton.enabled = true;
		startMenuCanvas.enabled = false;
	}

	IEnumerator startGameTransition() {
		yield return new WaitForSeconds(0f);

		//play first part of the cinematic
		cinematicAnims.Play("Take00");

	}
}
