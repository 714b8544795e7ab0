using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The pause menu's toggle, on the HUD menu button and behind Escape: it opens the menu with its
/// Restart and Exit buttons when closed, closes it when open, and stops time while it is open.
/// </summary>
public class MenuButton : MonoBehaviour {

	public Image menuBG;
	public GameObject restartButton;
	public GameObject exitButton;

	bool menuOpen;

	public void toggleMenu()
	{
		menuOpen = !menuOpen;
		menuBG.enabled = menuOpen;
		ShowButton(restartButton, menuOpen);
		ShowButton(exitButton, menuOpen);
		// Time stands still while the menu is open; closing it gives time back, which ExitButton's
		// scaled wait relies on.
		Time.timeScale = menuOpen ? 0 : 1;
	}

	void ShowButton(GameObject button, bool show)
	{
		button.GetComponent<Image>().enabled = show;
		// Child 0 is the normal label and child 1 the pressed one, as PauseMenuButtons reads them.
		button.transform.GetChild(0).GetComponent<Text>().enabled = show;
		button.transform.GetChild(1).GetComponent<Text>().enabled = false;
	}
}
