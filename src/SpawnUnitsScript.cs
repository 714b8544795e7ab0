/*
 * Holds the player's spell selection and mana, and turns slab taps and enemy taps into spawns and
 * fireballs. SlabCollider fills spawnPosition and raises tappedGrid. Update then switches on
 * spellNumber to charge mana, play a random cast animation, instantiate the unit and reset the
 * selection. An enemy tap raises the static tappedEnemy; with spellNumber 4 this launches a
 * fireball that Update moves each frame until it reaches its target or fireBallGoodCollision is
 * raised. Update also mirrors the selection flags onto the slot highlight images and the cursor
 * state.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpawnUnitsScript : MonoBehaviour {

	public Vector3 spawnPosition;
	public int spellNumber;
	public bool genericSpellSelected;
	public bool spell01Selected;	
	public bool spell02Selected;
	public bool spell03Selected;
	public bool spell04Selected;
	public bool spell05Selected;
	public bool spell06Selected;
	public bool tappedGrid;
	bool moveFireBallSpell;
	/// <summary>
	/// Costs deducted in Update: power crystal 50, knight and archer 100, catapult 150, fireball
	/// 200. Example: starting at 50, one power crystal leaves 0.
	/// </summary>
	public static int mana = 50;
	public static int evilMana = 50;
	public static bool powerCrystalGhostActive;
	public static bool knightGhostActive;
	public static bool archerGhostActive;
	public static bool catapultGhostActive;
	public static bool tappedEnemy;
	public GameObject wizardGood;
	Animation wizardAnims;
	int randomAnim;
	public static bool fireBallSelected;
	GameObject energyBallClone;
	public Image slot01Selected;
	public Image slot02Selected;
	public Image slot03Selected;
	public Image slot04Selected;
	public Image slot05Selected;
	public GameObject enemyDetector;
	public GameObject powerCrystalUnit;
	public GameObject knightUnit;
	public GameObject archerUnit;
	public GameObject catapultUnit;
	public GameObject explosionPrefab;
	public static Vector3 enemyPositionFireballAttack;
	public Transform wizardStaff;
	public static bool fireBallGoodCollision;
	public static Vector3 fireBallGoodcollisionPoint;
	public Text evilManaRef;
	public GameObject energyBallPrefab;
	public static bool chargePowerCrystalUI;
	public static bool chargeKnightUI;
	public static bool chargeArcherUI;
	public static bool chargeEnergyBallUI;
	public static bool chargeCatapultUI;
	public static int score;
	public static Text scoreDisplay;
	public static int coinsCollected;
	public static bool evilManaSpawned;
	public static bool pickUpManaEvil;
	public static Text manaDisplayUI;
	public AudioSource spawnGoodUnits;
	public AudioSource spawnPowerCrystalSFX;
	public AudioSource castSpellSFX;
	public static int spawnedPowerCrystalsGood;
	//Update mana spawn, since OnTriggerENter wasn't reliable sometimes
	public bool updateMana;

	void Start () {
		scoreDisplay = GameObject.Find("ScoreUI").GetComponent<Text>();
		wizardAnims = wizardGood.GetComponent<Animation>();
		manaDisplayUI = GameObject.Find("ManaText").GetComponent<Text>();
		manaDisplayUI.text = "" + mana;
	}
	
	void Update () {
		if(genericSpellSelected==true) {
			Cursors.spellSelected=true;
		}
		else {
			Cursors.spellSelected=false;
		}
		if(moveFireBallSpell==true) {
			if(energyBallClone!=null) {
				// Moves at 16 units per second, so a target 8 units away is reached in about 0.5
				// s. MoveTowards lands exactly on the target once within the frame's step, which
				// lets the equality test below succeed.
				energyBallClone.transform.position = Vector3.MoveTowards(energyBallClone.transform.position, enemyPositionFireballAttack, 16f * Time.deltaTime);
				if(energyBallClone.transform.position==enemyPositionFireballAttack) {
					Instantiate(explosionPrefab, energyBallClone.transform.position, explosionPrefab.transform.rotation);
					Destroy(energyBallClone);
					fireBallGoodCollision=false;
					moveFireBallSpell=false;
				}
				// An explosion from an earlier collision is placed at the reported contact point,
				// not at the ball's current position.
				if(fireBallGoodCollision==true) {
					Instantiate(explosionPrefab, fireBallGoodcollisionPoint, explosionPrefab.transform.rotation);
					Destroy(energyBallClone);
					fireBallGoodCollision=false;
					moveFireBallSpell=false;
				}
			}
		}
		//Show which spell was selected
		if(spell01Selected==false) {
			slot01Selected.enabled=false;
		}
		else{
			if(Cinematic.playingVictoryCinematic==false) {
				slot01Selected.enabled=true;
			}
		}
		if(spell02Selected==false) {
			slot02Selected.enabled=false;
		}
		else{
			if(Cinematic.playingVictoryCinematic==false) {
				slot02Selected.enabled=true;
			}
		}
		if(spell03Selected==false) {
			slot03Selected.enabled=false;
		}
		else{
			if(Cinematic.playingVictoryCinematic==false) {
				slot03Selected.enabled=true;
			}
		}
		if(spell04Selected==false) {
			slot04Selected.enabled=false;
		}
		else{
			if(Cinematic.playingVictoryCinematic==false) {
				slot04Selected.enabled=true;
			}
		}
		if(spell05Selected==false) {
			slot05Selected.enabled=false;
		}
		else{
			if(Cinematic.playingVictoryCinematic==false) {
				slot05Selected.enabled=true;
			}
		}
		if(updateMana==true) {
			manaDisplayUI.text = "" + mana;	
			updateMana=false;
		}
		// tappedGrid is cleared only inside cases 1, 2, 3 and 5. For any other spellNumber it
		// stays raised and is checked again every frame.
		if(tappedGrid==true) {
			switch (spellNumber) {
			//Spawn power crystal 
			case 1:
				spawnPowerCrystalSFX.Play();
				randomSpawnAnim();
				mana-=50;
				manaDisplayUI.text = "" + mana;
				Instantiate(powerCrystalUnit, spawnPosition, powerCrystalUnit.transform.rotation);
				//Cancel selection after spawning one unit
				spellNumber=0;
				chargePowerCrystalUI=true;
				spawnedPowerCrystalsGood++;
				powerCrystalGhostActive=false;
				tappedGrid=false;
				break;
			case 2:
				spawnGoodUnits.Play();
				randomSpawnAnim();
				mana-=100;
				manaDisplayUI.text = "" + mana;
				Instantiate(knightUnit, spawnPosition, knightUnit.transform.rotation);
				//Cancel selection after spawning one unit
				spellNumber=0;
				chargeKnightUI=true;
				knightGhostActive=false;
				tappedGrid=false;
				break;
			//Archer
			case 3:
				spawnGoodUnits.Play();
				randomSpawnAnim();
				mana-=100;
				manaDisplayUI.text = "" + mana;
				Instantiate(archerUnit, spawnPosition, archerUnit.transform.rotation);
				//Cancel selection after spawning one unit
				spellNumber=0;
				chargeArcherUI=true;
				archerGhostActive=false;
				tappedGrid=false;
				break;
            //Catapult
			case 5:
				spawnGoodUnits.Play();
				randomSpawnAnim();
				mana-=150;
				manaDisplayUI.text = "" + mana;
				//Catapult is bigger, so spawn him a bit to the right
				Instantiate(catapultUnit, new Vector3(spawnPosition.x+0.22f, spawnPosition.y, spawnPosition.z), catapultUnit.transform.rotation);
				//Cancel selection after spawning one unit
				spellNumber=0;
				chargeCatapultUI=true;
				catapultGhostActive=false;
				tappedGrid=false;
				break;
			case 6:
				break;
			default:
				break;
			}	
		}
		// Like tappedGrid, tappedEnemy is cleared only by its matching case 4 and otherwise stays
		// raised.
		if(tappedEnemy==true) {
			switch (spellNumber) {
			//Fireball
			case 4:
				mana-=200;
				manaDisplayUI.text = "" + mana;
				wizardAnims.Play("Fireball");
				wizardAnims.PlayQueued("Idle01");
				// Starts at the wizard staff. Update then takes over its movement because
				// moveFireBallSpell is set.
				energyBallClone=Instantiate(energyBallPrefab, wizardStaff.position, energyBallPrefab.transform.rotation);
				moveFireBallSpell=true;
				//Cancel selection after casting the spell
				spellNumber=0;
				clearSpellSelection();
				chargeEnergyBallUI=true;
				tappedEnemy=false;
				break;
			default:
				break;
			}	
		}
	}

	/// <summary>
	/// Resets only the selection flags. spellNumber and the ghost flags are left untouched, so a
	/// pending tappedGrid still spawns by spellNumber.
	/// </summary>
	public void clearSpellSelection() {
		spell01Selected = false;
		spell02Selected = false;
		spell03Selected = false;
		spell04Selected = false;
		spell05Selected = false;
		spell06Selected = false;
		genericSpellSelected = false;
	}

	void randomSpawnAnim() {
		// The integer Range excludes its upper bound, so randomAnim is 1 or 2 and both cast
		// animations are equally likely.
		randomAnim=Random.Range (1, 3);
		switch (randomAnim){
		case 1:
			wizardAnims.Play("CastSpell");
			break;
		case 2:
			wizardAnims.Play("CastSpell02");
			break;
		}
	}
}
