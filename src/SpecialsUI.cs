/*
 * Keeps a row of eight special-item icons in step with the shop's purchase counters and moves a
 * selector frame onto the icon the player picks. Every frame Update writes each static count from
 * ShopScript into its Text label, hides the selector while the right mouse button is held, and
 * then calls SpecialsAvailable. SpecialsAvailable turns each count into a private availability
 * flag and copies that flag onto the icon's Button. The public selection handlers read only those
 * flags and ShopScript.shopScreenActive, so a pick is judged by the state from the most recent
 * Update.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpecialsUI : MonoBehaviour {

	public Image teslaTowerIcon;
	public Image berzerkerIcon;
	public Image fireArrowsIcon;
	public Image bootsIcon;
	public Image healingPotionIcon;
	public Image shieldIcon;
	public Image freezingAmmoIcon;
	public Image rageOfThorIcon;
	public Image specialsBar;
	public Image selectorUI;

	public Text teslaTowerCountText;
	public Text berzerkerCountText;
	public Text fireArrowsCountText;
	public Text bootsOfHermesCountText;
	public Text healingPotionsCountText;
	public Text shieldCountText;
	public Text freezingAmmoCountText;
	public Text rageOfThorCountText;


	/// <summary>
	/// Found by scene object name in Start; every selection handler plays it.
	/// </summary>
	AudioSource selectSpellSFX;

	/// <summary>
	/// Per-item flags written only by SpecialsAvailable; false until the first Update runs.
	/// </summary>
	bool teslaTowerIconAvailable = false;
	bool berzerkerIconAvailable = false;
	bool fireArrowsAvailable = false;
	bool bootsAvailable = false;
	bool healingPotionAvailable = false;
	bool shieldAvailable = false;
	bool freezingAmmoAvailable = false;
	bool rageOfThorsAvailable = false;


	void Start ()
	{
		// Needs a scene object named SelectSpellSFX that has an AudioSource; if Find returns null,
		// the GetComponent call throws.
		selectSpellSFX = GameObject.Find ("SelectSpellSFX").GetComponent<AudioSource> ();
	}

	
	void Update () 
	{
		// Concatenating with an empty string turns the int into text, so a count of 0 is shown as
		// "0" rather than a blank label.
		teslaTowerCountText.text = "" + ShopScript.teslaTowersBought;
		berzerkerCountText.text = "" + ShopScript.berzerkersBought;
		fireArrowsCountText.text = "" + ShopScript.fireArrowsBought;
		bootsOfHermesCountText.text = "" + ShopScript.bootsOfHermesBought;
		healingPotionsCountText.text = "" + ShopScript.healingPotionsBought;
		shieldCountText.text = "" + ShopScript.shieldOfHeraclesBought;
		freezingAmmoCountText.text = "" + ShopScript.freezingAmmoBought;
		rageOfThorCountText.text = "" + ShopScript.rageOfThorsBought;




		// GetMouseButton(1) is true on every frame the right button is held, so the selector stays
		// hidden while it is held. It appears again only when a handler re-enables it.
		if (Input.GetMouseButton (1)) 
		{
			selectorUI.enabled = false;
		}

		// Runs after the labels are written, so the flags and interactable states match the counts
		// just shown.
		SpecialsAvailable();
	}


	/// <summary>
	/// Each item follows the same rule: a count of at least 1 makes its flag true and its Button
	/// interactable, and 0 or less disables both. For example, teslaTowersBought = 2 enables the
	/// tesla icon, and a later value of 0 disables it on the next frame. The icon's GameObject must
	/// also carry a Button, because GetComponent&lt;Button&gt; is looked up on every call.
	/// </summary>
	private void SpecialsAvailable()
	{
		if (ShopScript.teslaTowersBought >= 1) 
		{
			teslaTowerIconAvailable = true;
			teslaTowerIcon.GetComponent<Button> ().interactable = true;

		} 
		else 
		{
			teslaTowerIconAvailable = false;
			teslaTowerIcon.GetComponent<Button> ().interactable = false;
		}
			
		if (ShopScript.berzerkersBought >= 1) 
		{
			berzerkerIconAvailable = true;
			berzerkerIcon.GetComponent<Button> ().interactable = true;
		} 
		else 
		{
			berzerkerIconAvailable = false;
			berzerkerIcon.GetComponent<Button> ().interactable = false;
		}

		if (ShopScript.fireArrowsBought >= 1) 
		{
			fireArrowsAvailable = true;
			fireArrowsIcon.GetComponent<Button> ().interactable = true;
		} 
		else 
		{
			fireArrowsAvailable = false;
			fireArrowsIcon.GetComponent<Button> ().interactable = false;
		}

		if (ShopScript.bootsOfHermesBought >= 1) 
		{
			bootsAvailable = true;
			bootsIcon.GetComponent<Button> ().interactable = true;
		}
		else 
		{
			bootsAvailable = false;
			bootsIcon.GetComponent<Button> ().interactable = false;
		}

		if (ShopScript.healingPotionsBought >= 1) 
		{
			healingPotionAvailable = true;
			healingPotionIcon.GetComponent<Button> ().interactable = true;
		} 
		else 
		{
			healingPotionAvailable = false;
			healingPotionIcon.GetComponent<Button> ().interactable = false;
		}

		if (ShopScript.shieldOfHeraclesBought >= 1) 
		{
			shieldAvailable = true;
			shieldIcon.GetComponent<Button> ().interactable = true;
		} 
		else 
		{
			shieldAvailable = false;
			shieldIcon.GetComponent<Button> ().interactable = false;
		}

		if (ShopScript.freezingAmmoBought >= 1) 
		{
			freezingAmmoAvailable = true;
			freezingAmmoIcon.GetComponent<Button> ().interactable = true;
		} 
		else 
		{
			freezingAmmoAvailable = false;
			freezingAmmoIcon.GetComponent<Button> ().interactable = false;
		}

		if (ShopScript.rageOfThorsBought >= 1) 
		{
			rageOfThorsAvailable = true;
			rageOfThorIcon.GetComponent<Button> ().interactable = true;
		}
		else
		{
			rageOfThorsAvailable = false;
			rageOfThorIcon.GetComponent<Button> ().interactable = false;
		}

	}



	public void HideSpecialsUI()
	{
	}



	/// <summary>
	/// Does nothing while the shop screen is open or the item is unavailable. Otherwise it shows
	/// the selector at the tesla icon's fixed position and plays the select sound.
	/// </summary>
	public void TeslaTower()
	{
		if (!ShopScript.shopScreenActive && teslaTowerIconAvailable) 
		{
			selectorUI.enabled = true;
			selectorUI.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-266.0f, -330.5f);
			selectSpellSFX.Play ();
		}
	}


	public void Berzerker()
	{
		if (!ShopScript.shopScreenActive && berzerkerIconAvailable) 
		{
			selectorUI.enabled = true;
			// All selector positions share y = -330.5. The x steps are about 75 to 77 units, from
			// -266 for the tesla icon to 265.7 for the last icon, so these values must follow any
			// change to the icon layout.
			selectorUI.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-191.0f, -330.5f);
			selectSpellSFX.Play ();
		}
	}


	public void FireArrows()
	{
		if (!ShopScript.shopScreenActive && fireArrowsAvailable) 
		{
			selectorUI.enabled = true;
			selectorUI.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-114.6f, -330.5f);
			selectSpellSFX.Play ();
		}
	}


	public void BootsOfHermes()
	{
		if (!ShopScript.shopScreenActive && bootsAvailable) 
		{
			selectorUI.enabled = true;
			selectorUI.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-38.0f, -330.5f);
			selectSpellSFX.Play ();
		}
	}


	public void HealingPotion()
	{
		if (!ShopScript.shopScreenActive && healingPotionAvailable) 
		{
			selectorUI.enabled = true;
			selectorUI.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (37.5f, -330.5f);
			selectSpellSFX.Play ();
		}
	}


	public void Shield()
	{
		if (!ShopScript.shopScreenActive && shieldAvailable) 
		{
			selectorUI.enabled = true;
			selectorUI.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (113.7f, -330.5f);
			selectSpellSFX.Play ();
		}
	}


	public void FreezingAmmo()
	{
		if (!ShopScript.shopScreenActive && freezingAmmoAvailable) 
		{
			selectorUI.enabled = true;
			selectorUI.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (190.0f, -330.5f);
			selectSpellSFX.Play ();
		}
	}


	public void RageOfThor()
	{
		if (!ShopScript.shopScreenActive && rageOfThorsAvailable) 
		{
			selectorUI.enabled = true;
			// Rightmost slot of the row. The selector is only ever hidden by the right mouse
			// button, so it stays here until another handler moves it.
			selectorUI.GetComponent<RectTransform> ().anchoredPosition = new Vector2(265.7f, -330.5f);
			selectSpellSFX.Play ();
		}
	}


}
