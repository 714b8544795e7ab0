/*
 * Shows the spell unlocked at the current level. Start sets the static flag, and Update waits for
 * it while the level is 2, 3 or 4, then puts that spell's icon and looping video on the panel and
 * writes its title. One match clears the flag, so the panel is filled once. At any other level the
 * flag stays set and the check repeats every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewSpells : MonoBehaviour
{

	public Sprite archerSpellIcon;
	public Sprite energyBallIcon;
	public Sprite catapultIcon;

	private Image spellIcons;
	private Text spellTitle;
	private Text spellDescription;
	public static bool setNewSpellIconActive;


	// movie textures code
	public MovieTexture archerVid;
	public MovieTexture energyBallVid;
	public MovieTexture catapultVid;

	public RawImage videoScreen;


	void Start ()
	{
		// The first three children must be an Image, a Text and a Text, in that order.
		spellIcons = transform.GetChild (0).GetComponent<Image> ();
		spellTitle = transform.GetChild (1).GetComponent<Text> ();
		spellDescription = transform.GetChild (2).GetComponent<Text> ();
		setNewSpellIconActive = true;
	}

	
	void Update ()
	{

		if (setNewSpellIconActive == true) {
			if (FightModeScript.level == 2) {

				spellIcons.sprite = archerSpellIcon;
				videoScreen.texture = archerVid;
				archerVid.loop = true;
				archerVid.Play ();
				setNewSpellIconActive = false;
				TextTitle ("Archer:");
			}

			if (FightModeScript.level == 3) {
				spellIcons.sprite = energyBallIcon;
				videoScreen.texture = energyBallVid;
				energyBallVid.loop = true;
				energyBallVid.Play ();
				setNewSpellIconActive = false;
				TextTitle ("Energy Ball:");
			}

			if (FightModeScript.level == 4) {
				spellIcons.sprite = catapultIcon;
				videoScreen.texture = catapultVid;
				catapultVid.loop = true;
				catapultVid.Play ();
				setNewSpellIconActive = false;
				TextTitle ("Catapult");
			}
		}

	}


	void TextTitle (string text)
	{
		spellTitle.text = "" + text;
	}

	void TextDescription (string text)
	{
		spellDescription.text = "" + text;
	}
}
