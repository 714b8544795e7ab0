/*
 * Runs on each spell slot button and links a slot to the unit-spawning logic through static flags
 * and a SpawnUnitsScript component. Start works out which slot this object is and grabs two child
 * images: child 0 is the selection highlight and child 1 is the cooldown overlay. Every frame
 * Update checks the number-key shortcuts, turns off the slab highlights if a static request asks
 * for it, then greys or lights the button from the current mana and the slot's charge flag and
 * drains the overlay while it recharges. A click or key reaches a slotNN handler, which maps the
 * slot to a spell ID through SpellSelection and passes it to SpellSelect. SpellSelect sets one
 * spell and ghost flag and clears the others. While the victory cinematic plays, both Update and
 * SpellSelect clear the selection instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpellButtonsUI : MonoBehaviour 
{
	AudioSource selectSpell;


	public Sprite knight;
	public bool deployed;


	/// <summary>
	/// Two tints swapped on the button's own Image: one while mana is short or the slot is
	/// recharging, the other when it can be cast.
	/// </summary>
	public Color buttonCharging;
	public Color buttonAvailable;

	/// <summary>
	/// Object that carries the SpawnUnitsScript component; SpellSelect writes its selection fields
	/// and calls clearSpellSelection on it.
	/// </summary>
	public GameObject spawnUnitsScript;
	/// <summary>
	/// Set in Start to the MainCamera object, which must carry the Cursors component used to cancel
	/// destroy mode.
	/// </summary>
	GameObject cursorScript;

	public GameObject slot01Button;
	public GameObject slot02Button;
	public GameObject slot03Button;
	public GameObject slot04Button;
	public GameObject slot05Button;
	public GameObject slot06Button;


	private Image spellCounterUI;
	private Image spellSelectedUI;


	/// <summary>
	/// Cooldown overlay drain rates as fill per second, for a fill that runs from 1 down to 0. The
	/// power crystal takes 1 / 0.1 = 10 s and the knight 1 / 0.08 = 12.5 s. Archer and catapult use
	/// literal 0.05 (20 s) and the energy ball 0.03 (about 33 s).
	/// </summary>
	float powerCrystalChargeSpeed = 0.1f;
	float knightChargeSpeed = 0.08f;


	Texture2D sourceImageName;


	/// <summary>
	/// Slot index that decides the branch Update runs and which number key this instance answers
	/// to. Start sets it only on levels up to 3; the slotNN handlers set it on every click.
	/// </summary>
	public int thisSlot;

	/// <summary>
	/// Per-instance latch, so the first slot02 call raises the static knightTipST and later calls
	/// do not.
	/// </summary>
	public bool knightTip = true;
	public static bool knightTipST;
	private bool firstKnightPrivate = true;
	public static bool knightAvailable;

	private bool firstPowerCrystalSlabHighlight = true;

	/// <summary>
	/// Static request read by every instance's Update. The first instance to see it plays
	/// SlabHighlightOff on all GoodSlabs objects and clears it, so the reset runs once per request.
	/// </summary>
	public static bool restoreSlabBrightnessActive;

	public static bool firstPowerCrystalSelected;
	public bool firstPowerCrystalDeployed;

	/// <summary>
	/// Static and shared by all instances; filled again by FindGameObjectsWithTag each time it is
	/// used, so it holds the slabs found most recently.
	/// </summary>
	public static GameObject[] goodSlabsGO;


	void Start ()
	{
		cursorScript = GameObject.Find ("MainCamera").gameObject;
		selectSpell = GameObject.Find("SelectSpellSFX").GetComponent<AudioSource>();

		// The name match covers Slot01 to Slot05 only; any other object, or any level above 3,
		// keeps the thisSlot value set in the inspector.
		if (FightModeScript.level <= 3)
		{
			if (name == "Slot01")
			{
				thisSlot = 1;
			}

			if (name == "Slot02")
			{
				thisSlot = 2;
			}
			
			if (name == "Slot03")
			{
				thisSlot = 3;
			}
			
			if (name == "Slot04")
			{
				thisSlot = 4;
			}
			
			if (name == "Slot05")
			{
				thisSlot = 5;
			}
		}

		// Starting tints for the first two slot buttons. Update replaces each slot's own tint from
		// the first frame on.
		slot01Button.GetComponent<Image> ().color = buttonAvailable;
		slot02Button.GetComponent<Image> ().color = buttonCharging;

		// Depends on child order: index 0 must be the selection image and index 1 the fill-type
		// overlay image.
		spellSelectedUI = gameObject.transform.GetChild (0).gameObject.GetComponent<Image> ();
		spellCounterUI = gameObject.transform.GetChild (1).gameObject.GetComponent<Image> ();

	}
	
	void Update () 
	{
			// Handled before the slot logic, so a shortcut pressed this frame updates the
			// selection before the button is recoloured.
			PCshortcuts();

		if (restoreSlabBrightnessActive)
		{
			goodSlabsGO = GameObject.FindGameObjectsWithTag ("GoodSlabs");
			for (var i = 0; i < goodSlabsGO.Length; i++)
			{
				goodSlabsGO[i].GetComponent<Animation>().Play("SlabHighlightOff");
			}
			restoreSlabBrightnessActive = false;
		}

		// The switch below applies the same pattern to every slot. The button is lit only when
		// mana is at or above the slot's cost and its charge flag is off. While the flag is on,
		// the overlay is shown and drained with MoveTowards, which stops at exactly 0, so the == 0
		// test does match.
		if (!Cinematic.playingVictoryCinematic)
		{
			switch (thisSlot)
			{
				case 1:
						// The power crystal costs 50. The overlay is hidden and reset to 1 only
						// once fill has reached 0 and mana is back to 50. If mana is still short,
						// the empty overlay stays on screen and the button stays greyed.
						if (SpawnUnitsScript.mana >= 50 && !SpawnUnitsScript.chargePowerCrystalUI)
						{
							GetComponent<Image>().color = buttonAvailable;	
						}
						else
						{
							GetComponent<Image>().color = buttonCharging;	
						}
						
						if (SpawnUnitsScript.chargePowerCrystalUI)
						{
							spellCounterUI.enabled = true;
							
							spellCounterUI.fillAmount = Mathf.MoveTowards (spellCounterUI.fillAmount, 0, powerCrystalChargeSpeed * Time.deltaTime);
							
							GetComponent<Image>().color = buttonCharging;	
							
							if (spellCounterUI.fillAmount == 0 && SpawnUnitsScript.mana >= 50)
							{
								spellCounterUI.enabled = false;
								spellCounterUI.fillAmount = 1;
								SpawnUnitsScript.chargePowerCrystalUI = false;	
							}
						}
				break;
				
				case 2:
						if (SpawnUnitsScript.mana >= 100 && !SpawnUnitsScript.chargeKnightUI)
						{
							// Raises the static knightAvailable once per instance on level 1, the
							// first time the knight becomes affordable (mana at least 100) while
							// not recharging.
							if (FightModeScript.level == 1 && firstKnightPrivate)
							{
								knightAvailable = true;
								firstKnightPrivate = false;
							}

							GetComponent<Image>().color = buttonAvailable;	
						}
						else
						{
							GetComponent<Image>().color = buttonCharging;	
						}
						
						if (SpawnUnitsScript.chargeKnightUI)
						{
							spellCounterUI.enabled = true;
							
							spellCounterUI.fillAmount = Mathf.MoveTowards (spellCounterUI.fillAmount, 0, knightChargeSpeed * Time.deltaTime);
							
							GetComponent<Image>().color = buttonCharging;	
							
							// Same rule as the crystal, but with the knight's cost of 100 and its
							// 12.5 s drain.
							if (spellCounterUI.fillAmount == 0 && SpawnUnitsScript.mana >= 100)
							{
								spellCounterUI.enabled = false;
								spellCounterUI.fillAmount = 1;
								SpawnUnitsScript.chargeKnightUI = false;	
							}
						}
				break;
				
				case 3:
						if (SpawnUnitsScript.mana >= 100 && !SpawnUnitsScript.chargeArcherUI)
						{
							GetComponent<Image>().color = buttonAvailable;	
						}
						else
						{
							GetComponent<Image>().color = buttonCharging;	
						}
						
						if (SpawnUnitsScript.chargeArcherUI)
						{
							spellCounterUI.enabled = true;
							
							spellCounterUI.fillAmount = Mathf.MoveTowards (spellCounterUI.fillAmount, 0, 0.05f * Time.deltaTime);
							
							GetComponent<Image>().color = buttonCharging;	
							
							if (spellCounterUI.fillAmount == 0 && SpawnUnitsScript.mana >= 100)
							{
								spellCounterUI.enabled = false;
								spellCounterUI.fillAmount = 1;
								SpawnUnitsScript.chargeArcherUI = false;	
							}
						}
				break;
				
				case 4:
						// The energy ball costs 200 and drains at 0.03, about 33 s. Unlike the
						// other slots, its reset needs only the fill to reach 0, with no mana
						// check.
						if (SpawnUnitsScript.mana >= 200 && !SpawnUnitsScript.chargeEnergyBallUI)
						{
							GetComponent<Image>().color = buttonAvailable;	
						}
						else
						{
							GetComponent<Image>().color = buttonCharging;	
						}
						
						if (SpawnUnitsScript.chargeEnergyBallUI)
						{
							spellCounterUI.enabled = true;
							
							spellCounterUI.fillAmount = Mathf.MoveTowards (spellCounterUI.fillAmount, 0, 0.03f * Time.deltaTime);
							
							GetComponent<Image>().color = buttonCharging;	
							
							if (spellCounterUI.fillAmount == 0)
							{
								spellCounterUI.enabled = false;
								spellCounterUI.fillAmount = 1;
								SpawnUnitsScript.chargeEnergyBallUI = false;	
							}
						}
				break;
				
				case 5:
						// The catapult costs 150, drains at 0.05 (20 s), and needs 150 mana before
						// its overlay resets.
						if (SpawnUnitsScript.mana >= 150 && !SpawnUnitsScript.chargeCatapultUI)
						{
							GetComponent<Image>().color = buttonAvailable;	
						}
						else
						{
							GetComponent<Image>().color = buttonCharging;	
						}
						
						if (SpawnUnitsScript.chargeCatapultUI)
						{
							spellCounterUI.enabled = true;
							
							spellCounterUI.fillAmount = Mathf.MoveTowards (spellCounterUI.fillAmount, 0, 0.05f * Time.deltaTime);
							
							GetComponent<Image>().color = buttonCharging;	
							
							if (spellCounterUI.fillAmount == 0 && SpawnUnitsScript.mana >= 150)
							{
								spellCounterUI.enabled = false;
								spellCounterUI.fillAmount = 1;
								SpawnUnitsScript.chargeCatapultUI = false;	
							}
						}
				break;
			}
		}
		else
		{
			// Runs every frame while the victory cinematic plays: it hides both child images,
			// empties the overlay and clears the selection on the spawner.
			spellCounterUI.enabled = false;
			spellSelectedUI.enabled = false;
			spellCounterUI.fillAmount = 0;
			spawnUnitsScript.GetComponent<SpawnUnitsScript>().clearSpellSelection();		
		}
	}
	
	/// <summary>
	/// chosenSpell is a spell ID taken from SpellSelection, not a slot number. Each case uses the
	/// same cost and charge test as Update, so a click on a greyed button does nothing. A passing
	/// case sets exactly one spellNNSelected field and at most one ghost flag.
	/// </summary>
	public void SpellSelect(int chosenSpell)
	{
		if (!Cinematic.playingVictoryCinematic)
		{
			switch(chosenSpell)
			{
				case 1:
					if (SpawnUnitsScript.mana >= 50 && !SpawnUnitsScript.chargePowerCrystalUI)
					{
						selectSpell.Play();
						
						spawnUnitsScript.GetComponent<SpawnUnitsScript>().spell01Selected = true;
						spawnUnitsScript.GetComponent<SpawnUnitsScript>().spell02Selected = false;
						spawnUnitsScript.GetComponent<SpawnUnitsScript>().spell03Selected = false;
						spawnUnitsScript.GetComponent<SpawnUnitsScript>().spell04Selected = false;
						spawnUnitsScript.GetComponent<SpawnUnitsScript>().spell05Selected = false;
						spawnUnitsScript.GetComponent<SpawnUnitsScript>().spell06Selected = false;
						
						SpawnUnitsScript.fireBallSelected = false;
						spawnUnitsScript.GetComponent<SpawnUnitsScript>().genericSpellSelected = true;
						spawnUnitsScript.GetComponent<SpawnUnitsScript>().spellNumber = 1;
						SpawnUnitsScript.powerCrystalGhostActive = true;

						SpawnUnitsScript.knightGhostActive = false;
						SpawnUnitsScript.archerGhostActive = false;
						SpawnUnitsScript.catapultGhostActive = false;

						// Runs only on level 1 and only on this instance's first accepted crystal
						// pick: it plays SlabHighlight on every object tagged GoodSlabs. The
						// matching off animation comes from the restoreSlabBrightnessActive
						// request in Update.
						if (firstPowerCrystalSlabHighlight && FightModeScript.level == 1)
						{
							goodSlabsGO = GameObject.FindGameObjectsWithTag ("GoodSlabs");
							for (var i = 0; i < goodSlabsGO.Length; i++)
							{
								goodSlabsGO[i].GetComponent<Animation>().Play("SlabHighlight");
							}
							firstPowerCrystalSlabHighlight = false;
						}

						chosenSpell = 0;
					}
				break;
				
				case 2:
					if (SpawnUnitsScript.mana >= 100 && !SpawnUnitsScript.chargeKnightUI)
					{
						selectSpell.Play();
						
						spawnUnitsScript.GetComponent<SpawnUnitsScript>().spell01Selected = false;
						spawnUnitsScript.GetComponent<SpawnUnitsScript>().spell02Selected = true;
						spawnUnitsScript.GetComponent<SpawnUnitsScript>().spell03Selected = false;
						spawnUnitsScript.GetComponent<SpawnUnitsScript>().spell04Selected = false;
						spawnUnitsScript.GetComponent<SpawnUnitsScript>().spell05Selected = false;
						spawnUnitsScript.GetComponent<SpawnUnitsScript>().spell06Selected = false;
						
						SpawnUnitsScript.fireBallSelected = false;
						spawnUnitsScript.GetComponent<SpawnUnitsScript>().genericSpellSelected = true;
						spawnUnitsScript.GetComponent<SpawnUnitsScript>().spellNumber = 2;

						SpawnUnitsScript.powerCrystalGhostActive = false;
						SpawnUnitsScript.knightGhostActive = true;
						SpawnUnitsScript.archerGhostActive = false;
						SpawnUnitsScript.catapultGhostActive = false;

						chosenSpell = 0;
					}
				break;
				
				case 3:
					if (SpawnUnitsScript.mana >= 100 && !SpawnUnitsScript.chargeArcherUI)
					{
						selectSpell.Play();
						
						spawnUnitsScript.GetComponent<SpawnUnitsScript>().spell01Selected = false;
						spawnUnitsScript.GetComponent<SpawnUnitsScript>().spell02Selected = false;
						spawnUnitsScript.GetComponent<SpawnUnitsScript>().spell03Selected = true;
						spawnUnitsScript.GetComponent<SpawnUnitsScript>().spell04Selected = false;
						spawnUnitsScript.GetComponent<SpawnUnitsScript>().spell05Selected = false;
						spawnUnitsScript.GetComponent<SpawnUnitsScript>().spell06Selected = false;
						
						SpawnUnitsScript.fireBallSelected = false;
						spawnUnitsScript.GetComponent<SpawnUnitsScript>().genericSpellSelected = true;
						spawnUnitsScript.GetComponent<SpawnUnitsScript>().spellNumber = 3;

						SpawnUnitsScript.powerCrystalGhostActive = false;
						SpawnUnitsScript.knightGhostActive = false;
						SpawnUnitsScript.archerGhostActive = true;
						SpawnUnitsScript.catapultGhostActive = false;
						
						chosenSpell = 0;
					}
				break;
				
				case 4:
					if (SpawnUnitsScript.mana >= 200 && !SpawnUnitsScript.chargeEnergyBallUI)
					{
						selectSpell.Play();
						
						spawnUnitsScript.GetComponent<SpawnUnitsScript>().spell01Selected = false;
						spawnUnitsScript.GetComponent<SpawnUnitsScript>().spell02Selected = false;
						spawnUnitsScript.GetComponent<SpawnUnitsScript>().spell03Selected = false;
						spawnUnitsScript.GetComponent<SpawnUnitsScript>().spell04Selected = true;
						spawnUnitsScript.GetComponent<SpawnUnitsScript>().spell05Selected = false;
						spawnUnitsScript.GetComponent<SpawnUnitsScript>().spell06Selected = false;
						
						// ID 4 is the only one that sets fireBallSelected to true and turns every
						// ghost flag off. It leaves genericSpellSelected as it was rather than
						// setting it.
						SpawnUnitsScript.fireBallSelected = true;
						spawnUnitsScript.GetComponent<SpawnUnitsScript>().spellNumber = 4;

						SpawnUnitsScript.powerCrystalGhostActive = false;
						SpawnUnitsScript.knightGhostActive = false;
						SpawnUnitsScript.archerGhostActive = false;
						SpawnUnitsScript.catapultGhostActive = false;
						
						chosenSpell = 0;
					}
				break;
				
				case 5:
					if (SpawnUnitsScript.mana >= 150 && !SpawnUnitsScript.chargeCatapultUI)
					{
						selectSpell.Play();
						
						spawnUnitsScript.GetComponent<SpawnUnitsScript>().spell01Selected = false;
						spawnUnitsScript.GetComponent<SpawnUnitsScript>().spell02Selected = false;
						spawnUnitsScript.GetComponent<SpawnUnitsScript>().spell03Selected = false;
						spawnUnitsScript.GetComponent<SpawnUnitsScript>().spell04Selected = false;
						spawnUnitsScript.GetComponent<SpawnUnitsScript>().spell05Selected = true;
						spawnUnitsScript.GetComponent<SpawnUnitsScript>().spell06Selected = false;
						
						SpawnUnitsScript.fireBallSelected = false;
						spawnUnitsScript.GetComponent<SpawnUnitsScript>().genericSpellSelected = true;
						spawnUnitsScript.GetComponent<SpawnUnitsScript>().spellNumber = 5;
						SpawnUnitsScript.powerCrystalGhostActive = false;
						
						SpawnUnitsScript.knightGhostActive = false;
						SpawnUnitsScript.archerGhostActive = false;
						SpawnUnitsScript.catapultGhostActive = true;
						chosenSpell = 0;
					}
				break;
			}
		}
		else
		{
			spawnUnitsScript.GetComponent<SpawnUnitsScript>().clearSpellSelection();		
		}
		
	}

	/// <summary>
	/// If destroy mode is active, it is cleared through Cursors first and the same selection
	/// follows. So both branches select the spell mapped to slot 1 and set thisSlot to 1.
	/// </summary>
	public void slot01()
	{
		if(!Cursors.destroyButtonActive)
		{
			SpellSelect(SpellSelection.slot01Selection);
			thisSlot = 1;
		}
		else
		{
			cursorScript.GetComponent<Cursors>().ClearDestroyButton();
			SpellSelect(SpellSelection.slot01Selection);
			thisSlot = 1;
		}

		// Set on level 1 whether or not SpellSelect accepted the pick.
		if (FightModeScript.level == 1)
		{
			firstPowerCrystalSelected = true;
		}
	}
		
	public void slot02()
	{
		if(!Cursors.destroyButtonActive)
		{
			SpellSelect(SpellSelection.slot02Selection);
			thisSlot = 2;
		}
		else
		{
			cursorScript.GetComponent<Cursors>().ClearDestroyButton();
			SpellSelect(SpellSelection.slot02Selection);
			thisSlot = 2;
		}

		// Raised on the first call even if the knight could not be afforded at that moment.
		if (knightTip)
		{
			knightTipST = true;
			knightTip = false;
		}


	}
	
	public void slot03()
	{
		if(!Cursors.destroyButtonActive)
		{
			SpellSelect(SpellSelection.slot03Selection);
			thisSlot = 3;
		}
		else
		{
			cursorScript.GetComponent<Cursors>().ClearDestroyButton();
			SpellSelect(SpellSelection.slot03Selection);
			thisSlot = 3;
		}
	}
	
	public void slot04()
	{
		if(!Cursors.destroyButtonActive)
		{
			SpellSelect(SpellSelection.slot04Selection);
			thisSlot = 4;
		}
		else
		{
			cursorScript.GetComponent<Cursors>().ClearDestroyButton();
			SpellSelect(SpellSelection.slot04Selection);
			thisSlot = 4;
		}
	}
	
	public void slot05()
	{
		if(!Cursors.destroyButtonActive)
		{
			SpellSelect(SpellSelection.slot05Selection);
			thisSlot = 5;
		}
		else
		{
			cursorScript.GetComponent<Cursors>().ClearDestroyButton();
			SpellSelect(SpellSelection.slot05Selection);
			thisSlot = 5;
		}
	}
	
	public void slot06()
	{
		if(!Cursors.destroyButtonActive)
		{
		}
	}

	/// <summary>
	/// Only from level 2 up. GetKeyDown is true only on the frame the key goes down. Each key fires
	/// only on the instance whose thisSlot matches, so with one instance per slot, pressing "3"
	/// selects through the slot-3 button alone.
	/// </summary>
	void PCshortcuts ()
	{
		if(FightModeScript.level >= 2)
		{
			if (Input.GetKeyDown("1") && thisSlot == 1)
			{
				slot01();
			}
			
			if (Input.GetKeyDown("2") && thisSlot == 2)
			{
				slot02();
			}
			
			if (Input.GetKeyDown("3") && thisSlot == 3)
			{
				slot03();
			}
			
			if (Input.GetKeyDown("4") && thisSlot == 4)
			{
				slot04();
			}
			
			if (Input.GetKeyDown("5") && thisSlot == 5)
			{
				slot05();
			}
			
			if (Input.GetKeyDown("6") && thisSlot == 6)
			{
				slot06();
			}
		}
	}
}
