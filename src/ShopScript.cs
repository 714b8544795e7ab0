/*
 * Runs a shop screen whose coin balance lives in the static SpawnUnitsScript.coinsCollected. Each
 * frame, Update shows that balance while shopScreenActive is true and recolours every buy button
 * red or green, depending on whether the balance covers its price of 5 or 10. The Buy methods,
 * called from UI buttons, check the same prices, play a sound, deduct coins and raise a static
 * per-item count. ShowShopUI, HideShopUI and OkShopButton toggle the shop's Image and Text
 * components. The explainer methods move one shared dialogue box next to an item, fade it in or
 * out and set its text.
 */
using UnityEngine;
using UnityEngine.UI;	//this is required for UI controllers such as Toggles

public class ShopScript : MonoBehaviour {

	/// <summary>
	/// Show/HideShopUI enable and disable all of these together; Update also replaces the sprites
	/// of the eight buy-button images.
	/// </summary>
	public Image shopBG_UI, teslaTower_BuyButtonUI, fireArrows_BuyButtonUI, healingPotion_BuyButtonUI, freezingAmmo_BuyButtonUI, 
		berzerker_BuyButtonUI, bootsOfHermes_BuyButtonUI, shieldOfHeracles_BuyButtonUI, rageOfThor_BuyButtonUI, okButtonShopUI;
	public Text coinTextUI;
	/// <summary>
	/// The 5 and 10 sprites match the two prices; the Red set is used while the balance is below
	/// that price.
	/// </summary>
	public Sprite buyButton5_Red, buyButton10_Red, buyButton5_Green, buyButton10_Green;
	/// <summary>
	/// Static, so it is shared by every ShopScript and outlives a scene reload; ShowShopUI sets it
	/// and OkShopButton clears it.
	/// </summary>
	public static bool shopScreenActive = true;

	/// <summary>
	/// Static purchase counts, shared by every instance; the Buy methods here only increment them
	/// and never reset them.
	/// </summary>
	public static int teslaTowersBought = 0, fireArrowsBought = 0, healingPotionsBought = 0, freezingAmmoBought = 0, 
	berzerkersBought = 0, bootsOfHermesBought = 0, shieldOfHeraclesBought = 0, rageOfThorsBought = 0;

	/// <summary>
	/// Both sources are looked up by GameObject name in Start, so the Buy methods need Start to
	/// have run first.
	/// </summary>
	AudioSource unavailableSFX, coinSFX;

	public GameObject explainDialogueBG;
	Animation explainDialogueAnim;
	public Text explainText;

	// Use this for initialization
	void Start () {
		// GameObject.Find returns null when no active object has that name, and the GetComponent
		// call on it then throws.
		unavailableSFX = GameObject.Find("UnavailableSFX").GetComponent<AudioSource>();
		explainDialogueAnim = explainDialogueBG.GetComponent<Animation>();
		coinSFX = GameObject.Find("CoinSFX_GO").GetComponent<AudioSource>();

		// Every time Start runs, this overwrites the balance with 15, which buys three 5-coin
		// items, or one 10-coin and one 5-coin item.
		SpawnUnitsScript.coinsCollected = 15;	//TEST Coins  LEAVE IN FOR DEMO

	}
	
	// Update is called once per frame
	void Update () {
		// Only the coin text depends on the flag; the button recolouring below runs every frame
		// even after the shop is closed.
		if (shopScreenActive){
			coinTextUI.text = "" + SpawnUnitsScript.coinsCollected;	//assigns UI text to coinsCollected number, which the prior script increments
		}
		//----if NOT enough $, make button red------
		if (SpawnUnitsScript.coinsCollected < 5){
			// Six items cost 5 coins. Below that price their buttons use ColorTint, so highlight
			// and press tint the red sprite instead of swapping in the button's sprite-state
			// images.
			teslaTower_BuyButtonUI.gameObject.GetComponent<Button>().transition = Selectable.Transition.ColorTint;
			fireArrows_BuyButtonUI.gameObject.GetComponent<Button>().transition = Selectable.Transition.ColorTint;
			healingPotion_BuyButtonUI.gameObject.GetComponent<Button>().transition = Selectable.Transition.ColorTint;
			berzerker_BuyButtonUI.gameObject.GetComponent<Button>().transition = Selectable.Transition.ColorTint;
			bootsOfHermes_BuyButtonUI.gameObject.GetComponent<Button>().transition = Selectable.Transition.ColorTint;
			shieldOfHeracles_BuyButtonUI.gameObject.GetComponent<Button>().transition = Selectable.Transition.ColorTint;

			teslaTower_BuyButtonUI.sprite = buyButton5_Red;
			fireArrows_BuyButtonUI.sprite = buyButton5_Red;
			healingPotion_BuyButtonUI.sprite = buyButton5_Red;
			berzerker_BuyButtonUI.sprite = buyButton5_Red;
			bootsOfHermes_BuyButtonUI.sprite = buyButton5_Red;
			shieldOfHeracles_BuyButtonUI.sprite = buyButton5_Red;
		}
		else{
			// At 5 or more coins the same six buttons go back to SpriteSwap and the green 5-coin
			// sprite.
			teslaTower_BuyButtonUI.gameObject.GetComponent<Button>().transition = Selectable.Transition.SpriteSwap;
			fireArrows_BuyButtonUI.gameObject.GetComponent<Button>().transition = Selectable.Transition.SpriteSwap;
			healingPotion_BuyButtonUI.gameObject.GetComponent<Button>().transition = Selectable.Transition.SpriteSwap;
			berzerker_BuyButtonUI.gameObject.GetComponent<Button>().transition = Selectable.Transition.SpriteSwap;
			bootsOfHermes_BuyButtonUI.gameObject.GetComponent<Button>().transition = Selectable.Transition.SpriteSwap;
			shieldOfHeracles_BuyButtonUI.gameObject.GetComponent<Button>().transition = Selectable.Transition.SpriteSwap;

			teslaTower_BuyButtonUI.sprite = buyButton5_Green;
			fireArrows_BuyButtonUI.sprite = buyButton5_Green;
			healingPotion_BuyButtonUI.sprite = buyButton5_Green;
			berzerker_BuyButtonUI.sprite = buyButton5_Green;
			bootsOfHermes_BuyButtonUI.sprite = buyButton5_Green;
			shieldOfHeracles_BuyButtonUI.sprite = buyButton5_Green;
		}

		// The two 10-coin items are checked separately. With 7 coins, for example, the six 5-coin
		// buttons turn green while these two stay red.
		if (SpawnUnitsScript.coinsCollected < 10){
			freezingAmmo_BuyButtonUI.gameObject.GetComponent<Button>().transition = Selectable.Transition.ColorTint;
			rageOfThor_BuyButtonUI.gameObject.GetComponent<Button>().transition = Selectable.Transition.ColorTint;
			freezingAmmo_BuyButtonUI.sprite = buyButton10_Red;
			rageOfThor_BuyButtonUI.sprite = buyButton10_Red;
		}
		else {
			freezingAmmo_BuyButtonUI.gameObject.GetComponent<Button>().transition = Selectable.Transition.SpriteSwap;
			rageOfThor_BuyButtonUI.gameObject.GetComponent<Button>().transition = Selectable.Transition.SpriteSwap;
			freezingAmmo_BuyButtonUI.sprite = buyButton10_Green;
			rageOfThor_BuyButtonUI.sprite = buyButton10_Green;
		}		
	}

	//****BUTTON FUNCTIONS********************************************************
	public void ShowShopUI(){
		// Setting the shared flag makes Update resume refreshing the coin text.
		shopScreenActive = true;
		shopBG_UI.enabled = true;
		teslaTower_BuyButtonUI.enabled = true;
		fireArrows_BuyButtonUI.enabled = true;
		healingPotion_BuyButtonUI.enabled = true;
		freezingAmmo_BuyButtonUI.enabled = true;
		berzerker_BuyButtonUI.enabled = true;
		bootsOfHermes_BuyButtonUI.enabled = true;
		shieldOfHeracles_BuyButtonUI.enabled = true;
		rageOfThor_BuyButtonUI.enabled = true;
		coinTextUI.enabled = true;
		okButtonShopUI.enabled = true;
	}

	/// <summary>
	/// This only disables components and leaves shopScreenActive unchanged; OkShopButton clears the
	/// flag and then calls this.
	/// </summary>
	public void HideShopUI(){
		shopBG_UI.enabled = false;
		teslaTower_BuyButtonUI.enabled = false;
		fireArrows_BuyButtonUI.enabled = false;
		healingPotion_BuyButtonUI.enabled = false;
		freezingAmmo_BuyButtonUI.enabled = false;
		berzerker_BuyButtonUI.enabled = false;
		bootsOfHermes_BuyButtonUI.enabled = false;
		shieldOfHeracles_BuyButtonUI.enabled = false;
		rageOfThor_BuyButtonUI.enabled = false;
		coinTextUI.enabled = false;
		okButtonShopUI.enabled = false;
	}

	/// <summary>
	/// This is the only place explainText is written.
	/// </summary>
	private void enterExplainerText (string newText){
		explainText.text = newText;
	}

	/// <summary>
	/// The check uses a strict less-than, so an exact balance is enough. With 5 coins, the coin
	/// sound plays, the balance drops to 0 and the count goes to 1; with 4 coins, only the
	/// unavailable sound plays and nothing changes. Because of this check, no purchase makes the
	/// balance negative.
	/// </summary>
	public void BuyTeslaTower (){		//attached to UI button
		if (SpawnUnitsScript.coinsCollected < 5){
			unavailableSFX.Play();
		}
		else{
			coinSFX.Play();
			SpawnUnitsScript.coinsCollected -= 5;
			teslaTowersBought++;
		}
	}

	/// <summary>
	/// Same flow as BuyTeslaTower, at 5 coins.
	/// </summary>
	public void BuyFireArrows (){		//attached to UI button
		if (SpawnUnitsScript.coinsCollected < 5){
			unavailableSFX.Play();
		}
		else{
			coinSFX.Play();
			SpawnUnitsScript.coinsCollected -= 5;
			fireArrowsBought++;
		}
	}

	public void BuyHealingPotion (){		//attached to UI button
		if (SpawnUnitsScript.coinsCollected < 5){
			unavailableSFX.Play();
		}
		else{
			coinSFX.Play();
			SpawnUnitsScript.coinsCollected -= 5;
			healingPotionsBought++;
		}
	}

	/// <summary>
	/// Same flow at the 10-coin price. With 12 coins, one purchase leaves 2, and Update then shows
	/// every button red.
	/// </summary>
	public void BuyFreezingAmmo (){		//attached to UI button
		if (SpawnUnitsScript.coinsCollected < 10){
			unavailableSFX.Play();
		}
		else{
			coinSFX.Play();
			SpawnUnitsScript.coinsCollected -= 10;
			freezingAmmoBought++;
		}
	}

	public void BuyBerzerker (){		//attached to UI button
		if (SpawnUnitsScript.coinsCollected < 5){
			unavailableSFX.Play();
		}
		else{
			coinSFX.Play();
			SpawnUnitsScript.coinsCollected -= 5;
			berzerkersBought++;
		}
	}

	public void BuyBootsOfHermes (){		//attached to UI button
		if (SpawnUnitsScript.coinsCollected < 5){
			unavailableSFX.Play();
		}
		else{
			coinSFX.Play();
			SpawnUnitsScript.coinsCollected -= 5;
			bootsOfHermesBought++;
		}
	}

	public void BuyShieldOfHeracles (){		//attached to UI button
		if (SpawnUnitsScript.coinsCollected < 5){
			unavailableSFX.Play();
		}
		else{
			coinSFX.Play();
			SpawnUnitsScript.coinsCollected -= 5;
			shieldOfHeraclesBought++;
		}
	}

	/// <summary>
	/// Same flow at 10 coins, matching the 10-coin sprites Update gives this button.
	/// </summary>
	public void BuyRageOfThor (){		//attached to UI button
		if (SpawnUnitsScript.coinsCollected < 10){
			unavailableSFX.Play();
		}
		else{
			coinSFX.Play();
			SpawnUnitsScript.coinsCollected -= 10;
			rageOfThorsBought++;
		}
	}

	public void OkShopButton(){
		// The flag is cleared before hiding, so from the next frame Update stops writing
		// coinTextUI.
		shopScreenActive = false;
		HideShopUI();
	}

	//-----Shop explainer text functions ---------------
	public void ExplainPopUpOff (){
		enterExplainerText("");		//empty dialogue box
		// The dialogue Image enabled by the pop-up methods is left enabled here; only the fade-out
		// animation hides it.
		explainDialogueAnim.Play("explainerBG_FadeOut");
	}
	public void teslaTowerExplainPopUpOn (){
		// Positions place the box beside each item's row. The four left-column items use x 140 and
		// the four right-column items use x -150, with y stepping 126, 20, -86, -192, about 106
		// apart.
		explainDialogueBG.GetComponent<RectTransform>().anchoredPosition = new Vector2(140, 126);
		explainDialogueBG.GetComponent<Image>().enabled = true;
		// The fade-in starts and the text is set in the same call, so the box shows the new text
		// from its first visible frame.
		explainDialogueAnim.Play("explainerBG_FadeIn");
		enterExplainerText("Cast on 4 adjacent Power Crystals.  Auto-collects mana.  Zaps nearby enemies.");
	}
	public void fireArrowsExplainPopUpOn (){
		explainDialogueBG.GetComponent<RectTransform>().anchoredPosition = new Vector2(140, 20);
		explainDialogueBG.GetComponent<Image>().enabled = true;
		explainDialogueAnim.Play("explainerBG_FadeIn");
		enterExplainerText("Archers use fire arrows to deal more damage.");
	}
	public void healingPotionExplainPopUpOn (){
		explainDialogueBG.GetComponent<RectTransform>().anchoredPosition = new Vector2(140, -86);
		explainDialogueBG.GetComponent<Image>().enabled = true;
		explainDialogueAnim.Play("explainerBG_FadeIn");
		enterExplainerText("Restores unit to full health.");
	}
	public void freezingAmmoExplainPopUpOn (){
		explainDialogueBG.GetComponent<RectTransform>().anchoredPosition = new Vector2(140, -192);
		explainDialogueBG.GetComponent<Image>().enabled = true;
		explainDialogueAnim.Play("explainerBG_FadeIn");
		enterExplainerText("Catapults fire ammunition that freezes enemies.");
	}
	public void berzerkerExplainPopUpOn (){
		// The right-column pop-ups follow the same order: move, enable the Image, fade in, then
		// set the text.
		explainDialogueBG.GetComponent<RectTransform>().anchoredPosition = new Vector2(-150, 126);
		explainDialogueBG.GetComponent<Image>().enabled = true;
		explainDialogueAnim.Play("explainerBG_FadeIn");
		enterExplainerText("One-hit kills for foot soldiers.");
	}
	public void bootsOfHermesExplainPopUpOn (){
		explainDialogueBG.GetComponent<RectTransform>().anchoredPosition = new Vector2(-150, 20);
		explainDialogueBG.GetComponent<Image>().enabled = true;
		explainDialogueAnim.Play("explainerBG_FadeIn");
		enterExplainerText("Increased speed for Knights.");
	}
	public void shieldExplainPopUpOn (){
		explainDialogueBG.GetComponent<RectTransform>().anchoredPosition = new Vector2(-150, -86);
		explainDialogueBG.GetComponent<Image>().enabled = true;
		explainDialogueAnim.Play("explainerBG_FadeIn");
		enterExplainerText("Units become temporarily invulnerable to damage.");
	}
	public void rageOfThorExplainPopUpOn (){
		// The last row, at y -192, holds the second 10-coin item.
		explainDialogueBG.GetComponent<RectTransform>().anchoredPosition = new Vector2(-150, -192);
		explainDialogueBG.GetComponent<Image>().enabled = true;
		explainDialogueAnim.Play("explainerBG_FadeIn");
		enterExplainerText("Viking Dwarf's hammer blast deals damage to all surrounding enemies.");
	}
}
