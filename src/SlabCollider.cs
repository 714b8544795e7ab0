/*
 * Each board slab tracks through trigger callbacks whether a unit stands on it, whether an enemy
 * detector or a walking skeleton warrior is over it, and which spawn-row markers touch it. On
 * player slabs tagged "GoodSlabs", mouse callbacks show ghost previews on hover and hide them on
 * exit. A click writes the slab's parent position into SpawnUnitsScript.spawnPosition and sets its
 * tappedGrid flag, and SpawnUnitsScript.Update then spawns whatever spellNumber selects. Start
 * caches scene objects found by name, so the mouse callbacks depend on it having run. The collider
 * is disabled while the Appear or Sink animation plays.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SlabCollider : MonoBehaviour {

	private Animation slabAnims;
	/// <summary>
	/// A single flag rather than a count: a unit-tagged collider entering sets it, and any
	/// unit-tagged collider leaving clears it. With two units overlapping, the first one to leave
	/// clears it.
	/// </summary>
	public bool occupied;
	private GameObject spawnUnitsScript;
	Vector3 getPosition;
	public bool skelWarriorIsWalkingHere;
	/// <summary>
	/// Static, so it is shared by all slabs, and every slab's Start resets it to false.
	/// </summary>
	public static bool firstKnightSpawned;
	public bool knightEnemyDTonMe;
	bool checkIfKnightWalks;
	public bool knightIsWalkingOver;
	GameObject otherKnight;
    /// <summary>
    /// Static and shared by all slabs; cleared by the first valid tap on level 1.
    /// </summary>
    public static bool arrowActive = true;
	public GameObject fireBallGoodDamageRange;
	/// <summary>
	/// Rises on every trigger enter and falls on every exit whatever the tag, so it counts all
	/// overlapping colliders, not only units.
	/// </summary>
	public int count;
	private BoxCollider ctrlCollider;
	Transform hideGhostPosition;
	GameObject ghostPowerCrystal;
	GameObject ghostKnight;
	GameObject ghostArcher;
	GameObject ghostCatapult;
	private bool ghostOnBoard;
	public bool dontSpawnWarriorBehindStillUnits;
	//Slabs for spawning across the row
	public bool rowTop02;
	public bool rowTop01;
	public bool rowCenter;
	public bool rowBottom01;
	public bool rowBottom02;
	
	void Start () {
		firstKnightSpawned=false;
		// Cached once, so spawn and ghost positions use the parent's x and z as they were at
		// Start.
		getPosition = gameObject.transform.parent.gameObject.transform.position;
		spawnUnitsScript = GameObject.Find("SpawnUnitsScript");
		slabAnims = GetComponent<Animation>();
		ctrlCollider = GetComponent<BoxCollider>();
		hideGhostPosition = GameObject.Find("HiddenGhostPos").transform;
		ghostPowerCrystal = GameObject.Find("PowerCrystal_Ghost").gameObject;
		ghostKnight = GameObject.Find("Medieval KnightGhost").gameObject;
		ghostArcher = GameObject.Find("Archer Ghost").gameObject;
		ghostCatapult = GameObject.Find("Catapult_GoodGhost").gameObject;
	}
	
	void Update () {
		// Only slabs whose x lies in (-6.83, 6.83] toggle their collider; a slab at exactly -6.83
		// fails the strict lower bound and keeps its current collider state.
		if(transform.position.x>-6.83f && transform.position.x<=6.83f) {
			if(slabAnims.IsPlaying("Appear") || slabAnims.IsPlaying("Sink")) {
				ctrlCollider.enabled=false;
			}
			else{
				ctrlCollider.enabled=true;
			}
		}

		// Polls the knight's walking flag every frame only while its detector overlaps. After the
		// detector exits, polling stops and knightIsWalkingOver keeps its last value.
		if(otherKnight!=null)
		if(checkIfKnightWalks==true) {
			if(otherKnight.GetComponent<Knight>().walking==true) {
				knightIsWalkingOver=true;
			} 
			else {
				knightIsWalkingOver=false;
			}
		}
	}
	
	void OnTriggerEnter (Collider other) {
		count++;
		if(other.gameObject.tag=="ProjectileWizardGood") {
			// Spawned at this slab's own position, not at the projectile's.
			Instantiate(fireBallGoodDamageRange, transform.position, fireBallGoodDamageRange.transform.rotation);
		}
		if(other.gameObject.tag == "Units" || other.gameObject.tag=="ActiveKnight"|| other.gameObject.tag=="EvilUnits" || other.gameObject.tag=="ActiveSkeletonWarrior" ||
		   other.gameObject.tag=="ArcherGood" || other.gameObject.tag=="ArcherEvil") {
			occupied = true;
		}
		if(other.gameObject.tag=="ArrowGood" || other.gameObject.tag=="ArrowEvil") {
			other.gameObject.GetComponent<ArrowScript>().hitActive = true;
		}
		// The flag lasts three seconds through the coroutine. Each new entry starts another
		// coroutine, so the earliest one to finish clears the flag even if a later entry is more
		// recent.
		if(other.gameObject.tag=="EnemyDetectorGood") {
			knightEnemyDTonMe=true;
			StartCoroutine(maySpawnNextToKnight());
			otherKnight = other.GetComponent<EnemyDetector>().knightScript.gameObject;
			checkIfKnightWalks = true;
		}

		// Row flags are only ever set to true in this class; nothing here clears them.
		if(this.gameObject.tag=="EvilSlabs") {
			if(other.gameObject.tag=="RowTop02") {
				rowTop02=true;
			}
			if(other.gameObject.tag=="RowTop01") {
				rowTop01=true;
			}
			if(other.gameObject.tag=="RowCenter") {
				rowCenter=true;
			}
			if(other.gameObject.tag=="RowBottom01") {
				rowBottom01=true;
			}
			if(other.gameObject.tag=="RowBottom02") {
				rowBottom02=true;
			}
			//Don't allow a new warrior spawn if a ghost appears behind of a still active unit
			if(other.name=="dontSpawnWarriorHere") {
				dontSpawnWarriorBehindStillUnits = true;
			}
		}
	}

	IEnumerator maySpawnNextToKnight() {
		yield return new WaitForSeconds(3f);
		knightEnemyDTonMe = false;
	}

	void OnTriggerExit (Collider other) {
		count--;
		if(other.gameObject.tag == "Units" || other.gameObject.tag=="ActiveKnight"|| other.gameObject.tag=="EvilUnits" || other.gameObject.tag=="ActiveSkeletonWarrior" ||
		   other.gameObject.tag=="ArcherGood"|| other.gameObject.tag=="ArcherEvil") {
			occupied = false;
		}
		if(other.gameObject.tag=="EnemyDetectorGood") {
			checkIfKnightWalks = false;
		}
		if(this.gameObject.tag=="EvilSlabs") {
			if(other.name=="dontSpawnWarriorHere") {
				dontSpawnWarriorBehindStillUnits = false;
			}
		}
	}

	/// <summary>
	/// Runs every frame a collider overlaps, so a knight or skeleton that dies in place frees the
	/// slab without having to exit.
	/// </summary>
	void OnTriggerStay(Collider other) {
		if(other.name=="Medieval Knight Blue(Clone)" && other.gameObject!=null) {
			if(other.GetComponent<Knight>().knightDead==true) {
				occupied=false;
			}
		}
		if(other.name == "SkeletonWarrior(Clone)" && other.GetComponent<skeletonWarriorScript>().dead==true && other.gameObject!=null) {
			occupied=false;
		}
		// Recomputed each frame from whichever evil detector is staying. OnTriggerExit does not
		// reset it, so it keeps its last value after the detector leaves.
		if(other.gameObject.tag=="EnemyDetectorEvil") {
			//If skeleton warrior unit is walking, don't allow other spawns to this row
			if(other.gameObject!=null && other.gameObject.GetComponent<EnemyDetectorAI>().skeletonWarriorScript.GetComponent<skeletonWarriorScript>().walking==true && other.gameObject.GetComponent<EnemyDetectorAI>().skeletonWarriorScript.GetComponent<skeletonWarriorScript>().dead==false) {
				skelWarriorIsWalkingHere=true;
			}
			else {
				skelWarriorIsWalkingHere=false;
			}
		}
	}
	/// <summary>
	/// Moves all four ghosts to the hidden position, whichever one is active.
	/// </summary>
	void OnMouseExit() {
		if(this.gameObject.tag=="GoodSlabs") {
			ghostPowerCrystal.transform.position = hideGhostPosition.position;
			ghostKnight.transform.position = hideGhostPosition.position;
			ghostArcher.transform.position = hideGhostPosition.position;
			ghostCatapult.transform.position = hideGhostPosition.position;
		}
	}
	
	/// <summary>
	/// Ghosts are shown only on free player slabs while a spell is selected. The catapult ghost is
	/// offset by 0.22 in x to match the catapult spawn offset in SpawnUnitsScript.
	/// </summary>
	void OnMouseEnter () {
		if(occupied==false && this.gameObject.tag=="GoodSlabs") {
			if(spawnUnitsScript.GetComponent<SpawnUnitsScript>().genericSpellSelected==true) {
				if(SpawnUnitsScript.powerCrystalGhostActive) {
					ghostPowerCrystal.transform.position = new Vector3(getPosition.x, 0.142f, getPosition.z);
				}
				if(SpawnUnitsScript.knightGhostActive) {
					ghostKnight.transform.position = new Vector3(getPosition.x, 0.142f, getPosition.z);
				}
				if(SpawnUnitsScript.archerGhostActive) {
					ghostArcher.transform.position = new Vector3(getPosition.x, 0.142f, getPosition.z);
				}
				if(SpawnUnitsScript.catapultGhostActive) {
					ghostCatapult.transform.position = new Vector3(getPosition.x+0.22f, 0.142f, getPosition.z);
				}
			}
		}
	}
	
	/// <summary>
	/// A tap counts only on a free player slab, with a spell selected, while no live skeleton
	/// warrior is walking here.
	/// </summary>
	void OnMouseDown() {
		if(occupied==false && this.gameObject.tag=="GoodSlabs") {
			if(spawnUnitsScript.GetComponent<SpawnUnitsScript>().genericSpellSelected==true) {
				if(skelWarriorIsWalkingHere==false) {
					if(FightModeScript.level==1) {
                        arrowActive = false;
					}
					if(FightModeScript.level==1 && SpellButtonsUI.knightAvailable) {
						firstKnightSpawned = true;
					}
					slabAnims.Play("Tap");
					spawnUnitsScript.GetComponent<SpawnUnitsScript>().spawnPosition.x=getPosition.x;
					//Different height for the different levels
					if(FightModeScript.level<5) {
						spawnUnitsScript.GetComponent<SpawnUnitsScript>().spawnPosition.y=0.142f;
					}
					else{
						spawnUnitsScript.GetComponent<SpawnUnitsScript>().spawnPosition.y=0.175f;
					}
					spawnUnitsScript.GetComponent<SpawnUnitsScript>().spawnPosition.z=getPosition.z;
					//Don't clear spell selection when player tap the slab after tapping on enemy with the fireball spell. 
					//This way you can use up to 3 fireballs without have to select the spell over and over
					if(spawnUnitsScript.GetComponent<SpawnUnitsScript>().spell04Selected!=true) {
						spawnUnitsScript.GetComponent<SpawnUnitsScript>().clearSpellSelection();            
					}
					//Restore power crystal slab brightness after tap on an empty slab
					if(SpellButtonsUI.firstPowerCrystalSelected==true) {
						SpellButtonsUI.restoreSlabBrightnessActive=true;
						SpellButtonsUI.firstPowerCrystalSelected=false;
					}
					// Set last, after the selection is cleared. The spawn still happens because
					// SpawnUnitsScript switches on spellNumber, not on genericSpellSelected.
					spawnUnitsScript.GetComponent<SpawnUnitsScript>().tappedGrid=true;
					Cursors.setDefaultCursor=true;
				}	
			}
		}
	}
}
