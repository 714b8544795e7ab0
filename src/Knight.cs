// This script controlls the knights walking and attacking the skeleton warriors

using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Xft;


/// <summary>
/// Drives one knight unit across a grid of slabs: it steps forward one slab at a time, stops on
/// enemy slabs to fill a conquering bar, fights skeletons, archers, catapults and crystals, and
/// dies or is removed with effects. Update is the hub; it reads flags that the trigger callbacks
/// set (slabStandingOn, conquerSlab, the charger row flags) and flags on the attached EnemyDetector
/// and EnemyFarDetector components. Conquering runs through Charger each frame until the bar is
/// full, then Update spawns a good slab in the enemy slab's place. Death paths (knightDeathByArrow,
/// fireball hit, OnMouseDown) clear flags on the skeleton and the slabs so other units can move
/// again before this object is destroyed.
/// </summary>
public class Knight : MonoBehaviour
{


	/// <summary>
	/// Units per second for MoveTowards; one 1.95 step at 1.5 takes about 1.3 seconds.
	/// </summary>
	public float speed = 1.5f;
	private float camSpeed = 10.0f;
	private Animation anims;
	/// <summary>
	/// Destination of the current step; only x changes, growing by 1.95 per step from the spawn
	/// position set in Awake.
	/// </summary>
	public Vector3 target;
	public bool walking = false;
	/// <summary>
	/// The knight's own BoxCollider; it is re-enabled when a step ends or a slab is conquered, and
	/// disabled on death while a skeleton is engaged.
	/// </summary>
	public BoxCollider ctrlCollider;
	public bool evilSlabAhead = false;
	/// <summary>
	/// Set when the knight enters an enemy slab; while true and the knight has reached target,
	/// Update calls Charger every frame.
	/// </summary>
	public bool conquerSlab = false;
	/// <summary>
	/// Once true, Charger only tears down the bar; this class never sets it back to false.
	/// </summary>
	public bool conqueringInterrupted = false;
	/// <summary>
	/// Makes Charger play the Defend animation a single time, then clears itself.
	/// </summary>
	public bool blockSwitch = false;
	private bool fightingSkeletonActive;
	public GameObject enemyFarDetector;
	/// <summary>
	/// At most one of these five row flags turns true per knight, because OnTriggerStay clears
	/// setRowActive on the first row tag it sees.
	/// </summary>
	public bool chargerTop02Active = false;
	public bool chargerTop01Active = false;
	public bool chargerCenterActive = false;
	public bool chargerBottom01Active = false;
	public bool chargerBottom02Active = false;
	/// <summary>
	/// Gate so the row flag is picked only once, from the first row trigger touched.
	/// </summary>
	private bool setRowActive = true;
	private bool checkCollision = true;
	public Image ConqueringChargerUI;
	public Image ConqueringChargerBar;
	public UnityEngine.UI.Text percentage;
	private float percentageF;
	private int percentageInt;
	private Transform chargerSpawnPos;
	public GameObject spawnSlab01GO;
	public GameObject spawnSlab02GO;
	public bool slabGood01;
	public bool slabGood02;
	/// <summary>
	/// Raised by Charger when the bar fills and consumed later in the same Update, which spawns the
	/// replacement slab.
	/// </summary>
	public bool hasConqueredSlab;
	private Transform evilSlabPos;
	private GameObject slabToDestroy;
	private bool sinkEvilSlab;
	public GameObject enemyDetectorScript;
	private Transform gameCam;
	private Transform camPosition;
	private Transform lookAtPos;
	private Transform camPositionEvil;
	private Transform lookAtPosEvil;
	public GameObject slabStandingOn;
	private GameObject enemyDetectorEvil;
	public bool resetActiveKnightTag;
	public bool initializeCamPositions;
	public bool knightDead;
	public bool skeletonCausesDamage;
	private bool knightGetsHit;
	/// <summary>
	/// True while the bar is charging; it blocks walking, attacks and arrow damage.
	/// </summary>
	public bool isConquering;
	private int randomAttack;
	private float waitForAnim;
	/// <summary>
	/// Animation lengths cached in Awake so knightAttacks can wait exactly one swing.
	/// </summary>
	private float attack01Length;
	private float attack02Length;
	private float attack03Length;
	public bool attacking;
	private float conqueredSlabLength;
	public BoxCollider swordColliderCtrl;
	/// <summary>
	/// 1.0 is full health and maps straight onto the health bar's fillAmount; any path that takes
	/// it to 0 or below kills the knight.
	/// </summary>
	public float knightHealth = 1.0f;
	/// <summary>
	/// Cleared at the start of knightAttacks and set again after its wait, so only one attack cycle
	/// runs at a time.
	/// </summary>
	private bool restartAttack = true;
	private GameObject[] goodUnitsWhichMayBlockaFight;
	private GameObject[] evilUnitsWhichMayBlockaFight;


	// =======================
	// FX VARIABLES
	// =======================

	public Image unitHealthBG;
	public Image unitHealthFill;

	public Transform deathFXPos;
	public GameObject deathFXPref;

	public GameObject fireBallEvilDamageRange;

	public GameObject soulFX;

	public bool hitByEnergyBall;

	public XWeaponTrail weaponTrailFX;
	public GameObject coinPref;
	public GameObject manaPickupPref;
	public GameObject conqueredRowFX;
	private AudioSource rewardSFX;

	// =======================
	// AUDIOSOURCE VARIABLES
	// =======================

	// random sword SFX
	private int randomSwordSFX;
	private int randomHitVSFX;
	private int randomSwingVSFX;
	private int randomClickMeVSFX;
	private int randomConquerSlabVSFX;
	
	private AudioSource swordHit01SFX;
	private AudioSource swordHit02SFX;
	private AudioSource swordHit03SFX;
	private AudioSource swordHit04SFX;
	private AudioSource swordHit05SFX;
	
	// other SFX

	private AudioSource fallSFX;
	
	// voice SFX

	private AudioSource advanceVSFX;
	private AudioSource yesMyLordVSFX;
	private AudioSource forTheLightVSFX;
	private AudioSource understoodVSFX;
	private AudioSource vileCreatureVSFX;
	private AudioSource swing01VSFX;
	private AudioSource swing02VSFX;
	private AudioSource death01VSFX;
	private AudioSource death02VSFX;
	private AudioSource hit01VSFX;
	private AudioSource hit02VSFX;
	private AudioSource vanishSFX;

	private AudioSource conquerSlabSFX;

	private AudioSource conqueredVSFX;
	private AudioSource conqueredForTheLightVSFX;
	private AudioSource yesVSFX;
	


	
	public GameObject evilCatapultProxyDTGO;


	// variable that guarantees with the Update() function that the knight is placed correctly on the slab
	public float timeStillCounter;

	// these variables guarantee with the Update() function that the knight is placed correctly on the slab
	// (at the row trigger and Update() funcitons)
	private float xPosMe;
	private float xPosSlab;

	// contains the slab frames/sections
	private Transform slabStandingOnParent;
	/// <summary>
	/// While true, Update holds timeStillCounter at 0, so the knight cannot start its next step.
	/// </summary>
	public bool waitForKnightInFrontToExitSlab;

	// this variable fixes the error when the player quickly click several times in the button produces an error in the script
	private GameObject destroySelectorSingleUnitGO;



	// -----------------
	// the randomAttackTimeDelay variable is created to let the skeleton attack in a more random sequence
	// -----------------
	
	private int randomAttackTimeDelay;



	void Start()
	{
		// Sounds are looked up by child position under child 20, so reordering those children
		// changes which clip each field plays.
		swordHit01SFX = transform.GetChild(20).transform.GetChild(0).GetComponent<AudioSource>();
		swordHit02SFX = transform.GetChild(20).transform.GetChild(1).GetComponent<AudioSource>();
		swordHit03SFX = transform.GetChild(20).transform.GetChild(2).GetComponent<AudioSource>();
		swordHit04SFX = transform.GetChild(20).transform.GetChild(3).GetComponent<AudioSource>();
		swordHit05SFX = transform.GetChild(20).transform.GetChild(4).GetComponent<AudioSource>();
		
		fallSFX = transform.GetChild(20).transform.GetChild(5).GetComponent<AudioSource>();

		advanceVSFX = transform.GetChild(20).transform.GetChild(6).GetComponent<AudioSource>();
		yesMyLordVSFX = transform.GetChild(20).transform.GetChild(7).GetComponent<AudioSource>();
		forTheLightVSFX = transform.GetChild(20).transform.GetChild(8).GetComponent<AudioSource>();
		understoodVSFX = transform.GetChild(20).transform.GetChild(9).GetComponent<AudioSource>();
		vileCreatureVSFX = transform.GetChild(20).transform.GetChild(10).GetComponent<AudioSource>();
		swing01VSFX = transform.GetChild(20).transform.GetChild(11).GetComponent<AudioSource>();
		swing02VSFX = transform.GetChild(20).transform.GetChild(12).GetComponent<AudioSource>();
		death01VSFX = transform.GetChild(20).transform.GetChild(13).GetComponent<AudioSource>();
		death02VSFX = transform.GetChild(20).transform.GetChild(14).GetComponent<AudioSource>();
		hit01VSFX = transform.GetChild(20).transform.GetChild(15).GetComponent<AudioSource>();
		hit02VSFX = transform.GetChild(20).transform.GetChild(16).GetComponent<AudioSource>();
		conqueredVSFX = transform.GetChild(20).transform.GetChild(18).GetComponent<AudioSource>();
		conqueredForTheLightVSFX = transform.GetChild(20).transform.GetChild(19).GetComponent<AudioSource>();
		yesVSFX = transform.GetChild(20).transform.GetChild(20).GetComponent<AudioSource>();

		// These global sound objects are found by name, so each must exist in the scene when the
		// knight starts.
		rewardSFX = GameObject.Find("RewardSFX").GetComponent<AudioSource>();

		vanishSFX = GameObject.Find("UnitVanishGlobalSFX").GetComponent<AudioSource>();

		conquerSlabSFX = GameObject.Find("conquerSlabSFX").GetComponent<AudioSource>();

		// Child 21 holds the EnemyFarDetector that Update checks before every step.
		enemyFarDetector = transform.GetChild(21).gameObject;

		// Shared marker that the mouse handlers move under this knight in destroy mode.
		destroySelectorSingleUnitGO = GameObject.Find("DestroySelector_SingleUnit").gameObject;
	}
	


	void Awake()
	{
		// Starting target equals the current position, so the knight stays put until Update grants
		// the first step.
		target = this.transform.position;

		initializeCamPositions = true;
		gameCam = GameObject.Find ("CamAnimsUnity").transform;

		ctrlCollider = GetComponent<BoxCollider> ();

		anims = GetComponent<Animation>();
		// Update skips walking while ConqueredSlab plays, so this spawn animation holds the knight
		// still until Idle takes over.
		anims.Play ("ConqueredSlab");
		anims.PlayQueued ("Idle");

		chargerSpawnPos = transform.GetChild(0);

		attack01Length = anims ["Attack 01"].length;
		attack02Length = anims ["Attack 02"].length;
		attack03Length = anims ["Attack 03"].length;
		conqueredSlabLength = anims ["ConqueredSlab"].length;
	}




	/// <summary>
	/// Subtracts damage, mirrors it on the health bar and lets knightDeathByArrow decide whether
	/// the knight dies; once dead, further damage is ignored.
	/// </summary>
	public void ReduceHealth(float damage)
	{
		if (!knightDead) 
		{
			knightHealth -= damage;
			unitHealthFill.fillAmount = knightHealth;
			
			knightDeathByArrow ();
		}
	}





	
	private void RandomClickMeVSFX()
	{
		// Range(1, 5) yields 1 to 4, so a voice line plays three times in four and value 4 stays
		// silent.
		randomClickMeVSFX = UnityEngine.Random.Range (1, 5);
		switch (randomClickMeVSFX) 
		{
		case 1:
			yesMyLordVSFX.Play();
			break;
		case 2:
			understoodVSFX.Play();
			break;
		case 3:
			advanceVSFX.Play();
			break;
		default:
			break;
		}
	}



	private void RandomConquerVSFX()
	{
		// Range(1, 5) yields 1 to 4 and every case plays the conquer sound with one of four voice
		// lines.
		randomConquerSlabVSFX = UnityEngine.Random.Range (1, 5);
		switch (randomConquerSlabVSFX) 
		{
		case 1:
			conquerSlabSFX.Play();
			forTheLightVSFX.Play();
			break;
		case 2:
			conquerSlabSFX.Play();
			conqueredVSFX.Play();
			break;
		case 3:
			conquerSlabSFX.Play();
			yesVSFX.Play();
			break;
		case 4:
			conquerSlabSFX.Play();
			conqueredForTheLightVSFX.Play();
			break;
		default:
			break;
		}
	}




	
	void Update()
	{
		// collider ctrl
		if (Cursors.destroyButtonActive) 
		{
			// Layer 0 (Default) lets mouse raycasts reach the knight in destroy mode; layer 2
			// (Ignore Raycast) hides it from OnMouse events at other times.
			gameObject.layer = 0;
		} 
		else 
		{
			gameObject.layer = 2;
		}

		// the knight gets stopped for processing one more slab if there is a row with one missing at the end
		if (waitForKnightInFrontToExitSlab) 
		{
			timeStillCounter = 0.0f;
		}

		// this script bit guarantees that the knight is placed correctly on the slab; if, for any reason the knights stand over two slabs,
		// the script makes the knight wait until they occupy the correct slab position
		if (slabStandingOn != null)
		{
			// Positions are rounded to whole units before comparing, so small drift still counts
			// as standing on the slab.
			xPosMe = Mathf.Round (transform.position.x);
			xPosSlab = Mathf.Round (slabStandingOnParent.position.x);
		
			if (xPosMe == xPosSlab && !waitForKnightInFrontToExitSlab
				&& !enemyDetectorScript.GetComponent<EnemyDetector> ().attackPowerCrystal)
			{
				// The counter grows by 0.1 per second; from the 0.1 set on entering a slab it
				// reaches the 0.22 walk threshold after about 1.2 seconds, or after 2.2 seconds if
				// it was reset to 0.
				timeStillCounter += 0.1f * Time.deltaTime;
			}
		} 


		// let the knight know he can walk if he his not assigned to a crystal attack
		if (transform.position.x < 6.82 
			&& !enemyDetectorScript.GetComponent<EnemyDetector>().occupied 
			&& !walking 
			&& !isConquering
		    && timeStillCounter >= 0.22f
			&& slabStandingOn.gameObject.tag == "GoodSlabs"
			&& !enemyFarDetector.GetComponent<EnemyFarDetector>().notAllowedToWalk)
		{
			// One step is 1.95 units along x; steps are only granted while x is below 6.82, the x
			// of a row's final slab.
			target.x = target.x + 1.95f;
			walking = true;

			// voice random onClick
			RandomClickMeVSFX();
		}
		
		
		// resets attacking after the fight
		if (anims.IsPlaying("Attack 01") || anims.IsPlaying("Attack 02") || anims.IsPlaying("Attack 03"))
		{
			// Derived every frame from the three attack animations, so other scripts see attacking
			// as true only during a swing.
			attacking = true;
		} 
		else 
		{
			attacking = false;
		}

		if (walking && !isConquering && !knightDead)
		{
			// MoveTowards lands exactly on target, which is why the exact x comparison below can
			// end the step.
			if (transform.position.x < 6.83 && !anims.IsPlaying ("ConqueredSlab"))
			{
				anims.Play ("Walk");
				
				transform.position = Vector3.MoveTowards (transform.position, target, speed * Time.deltaTime);

				// basic unit movement when walking
				if (transform.position.x == target.x && !conquerSlab) 
				{
					// The step ends on a good slab: the collider comes back, Idle plays and the
					// slab releases its walking lock for the row.
					ctrlCollider.enabled = true;
					anims.Play ("Idle");
					// allow other units to walk at that row
					slabStandingOn.GetComponent<SlabCollider>().knightIsWalkingOver = false;
					walking = false;
				}
			}
		}
		
		// charge the unit when it conquers a slab
		if (transform.position.x == target.x 
			&& conquerSlab
			&& !knightDead)
		{
			// Copies this knight's fight state onto the engaged skeleton, unless that skeleton is
			// itself conquering.
			if(enemyDetectorScript.GetComponent<EnemyDetector>().skeletonScript != null
			   && !enemyDetectorScript.GetComponent<EnemyDetector>().skeletonScript.GetComponent<skeletonWarriorScript>().isConquering) 
			{
				enemyDetectorScript.GetComponent<EnemyDetector>().skeletonScript.GetComponent<skeletonWarriorScript>().fightingKnightActive = fightingSkeletonActive;
			}
			if (!fightingSkeletonActive)
			{
				// Called once per frame; each call advances the bar by a frame's worth.
				Charger ();
			}
		}


		// reset the charger bar
		if (knightGetsHit || knightDead) 
		{
			// A hit reported by the skeleton (read in Charger) or death wipes the bar back to 0
			// and cancels conquering.
			ConqueringChargerUI.enabled = false;
			ConqueringChargerBar.enabled = false;
			percentage.enabled = false;
			ConqueringChargerBar.fillAmount = 0.0f;
			conquerSlab = false;
		}



		if (hasConqueredSlab)
		{
			sinkEvilSlab = true;

			
			// Spawns the opposite of the last good slab crossed, at the enemy slab's position, so
			// good slab variants alternate along a row.
			if (slabGood01 && evilSlabPos != null)
			{
				Instantiate (spawnSlab01GO, evilSlabPos.position, Quaternion.identity);
			}
			if (slabGood02 && evilSlabPos != null)
			{
				Instantiate (spawnSlab02GO, evilSlabPos.position, Quaternion.identity);
			}
			
			ctrlCollider.enabled = true;
			
			sinkEvilSlab = false;
			hasConqueredSlab = false;
		}


		// -------------------
		// attack logic
		// -------------------
		if (enemyDetectorScript.GetComponent<EnemyDetector> ().attackPowerCrystal
			&& enemyDetectorScript.GetComponent<EnemyDetector> ().occupied)
		{


			if (anims.IsPlaying("Idle"))
			{
				swordColliderCtrl.enabled = false;
			}
			
			// StartCoroutine runs knightAttacks up to its first yield at once, so restartAttack is
			// already false before the archer and catapult blocks below check it in the same
			// frame.
			if (restartAttack && !isConquering && !walking && !knightDead && !anims.IsPlaying("ConqueredSlab"))
			{
				// 0 waits for the swing that knightAttacks picks to finish.
				StartCoroutine (knightAttacks (0f));
			}
		}
			

		// -------------------
		// attack logic - evil archer
		// -------------------
		if (enemyDetectorScript.GetComponent<EnemyDetector> ().attackEvilArcher
			&& !anims.IsPlaying("ConqueredSlab")
			&& enemyDetectorScript.GetComponent<EnemyDetector> ().occupied)
		{
			if (anims.IsPlaying("Idle"))
			{
				swordColliderCtrl.enabled = false;
			}

			if (restartAttack && !isConquering && !walking && !knightDead)
			{
				// Against archers, case 1 waits one swing, case 2 waits 2 seconds and case 3 waits
				// 1.25 seconds before the next attack may start.
				RandomAttackTimeDelay ();
				switch (randomAttackTimeDelay) 
				{
				case 1:
					StartCoroutine (knightAttacks (0f));
					break;
				case 2:
					StartCoroutine (knightAttacks (2.0f));
					break;
				case 3:
					StartCoroutine (knightAttacks (1.25f));
					break;
				}
			}
		}


		// ----------------------
		// attack logic - evil catapult
		// ----------------------
		if (enemyDetectorScript.GetComponent<EnemyDetector>().attackEvilCatapult
			&& !anims.IsPlaying("ConqueredSlab")
			&& enemyDetectorScript.GetComponent<EnemyDetector>().occupied) 
		{			
			if (anims.IsPlaying("Idle"))
			{
				swordColliderCtrl.enabled = false;
			}

			if (restartAttack && !isConquering && !walking && !knightDead)
			{
				// Same pattern as the archer case, with 1.0 seconds instead of 2.0 for case 2.
				RandomAttackTimeDelay ();
				switch (randomAttackTimeDelay) 
				{
				case 1:
					StartCoroutine (knightAttacks (0f));
					break;
				case 2:
					StartCoroutine (knightAttacks (1.0f));
					break;
				case 3:
					StartCoroutine (knightAttacks (1.25f));
					break;
				}
			}
		}
	}

	private void RandomAttackTimeDelay()
	{
		// Integer Range excludes the maximum, so the result is 1, 2 or 3, matching the three
		// switch cases.
		randomAttackTimeDelay = Random.Range (1, 4);
	}


	



	private void knightDeathByArrow()
	{
		// The knightDead check makes this run once, even when several hits land at zero health.
		if (knightHealth <= 0.0f && !knightDead) 
		{
			enemyFarDetector.gameObject.GetComponent<EnemyFarDetector>().askingPermissionToWalk = false;
			
			// Releases the engaged skeleton from the fight so it stops attacking and stops waiting
			// on this knight.
			if (enemyDetectorScript.GetComponent<EnemyDetector>().skeletonScript != null) 
			{
				ctrlCollider.enabled = false;
				enemyDetectorScript.GetComponent<EnemyDetector> ().skeletonScript.GetComponent<skeletonWarriorScript> ().skeletonClearToAttack = false;
				enemyFarDetector.gameObject.GetComponent<EnemyFarDetector> ().askingPermissionToWalk = false;
				enemyDetectorScript.GetComponent<EnemyDetector> ().skeletonScript.GetComponent<skeletonWarriorScript> ().gettingAskedPermissionToWalk = false;
				enemyDetectorScript.GetComponent<EnemyDetector> ().skeletonScript.GetComponent<skeletonWarriorScript> ().fightingKnightActive = false;
			}
			if (enemyDetectorScript.GetComponent<EnemyDetector>().nextSlabGO != null)
			{
				enemyDetectorScript.GetComponent<EnemyDetector>().nextSlabGO.GetComponent<SlabCollider>().knightIsWalkingOver = false;
			}


			HideUnitHealthDisplay ();
			knightDead = true;
			anims.Play ("Die");

			// Death effects and destruction happen in a coroutine so the Die animation can play
			// first.
			StartCoroutine (knightDeathFX());
		} 
	}


	private IEnumerator knightDeathFX()
	{ 



		HideUnitHealthDisplay ();
		// After 0.55 seconds the skeleton, if it stands on a good slab, is told to conquer it and
		// to play its own defend switch.
		yield return new WaitForSeconds (0.55f);

		if (enemyDetectorScript.GetComponent<EnemyDetector>().skeletonScript != null) 
		{
			enemyDetectorScript.GetComponent<EnemyDetector>().skeletonScript.GetComponent<skeletonWarriorScript>().fightingKnightActive = false;
			enemyDetectorScript.GetComponent<EnemyDetector>().skeletonScript.GetComponent<skeletonWarriorScript>().conqueringInterrupted = false;
			if (enemyDetectorScript.GetComponent<EnemyDetector>().skeletonScript.GetComponent<skeletonWarriorScript>().slabStandingOn.gameObject.tag == "GoodSlabs") 
			{
				enemyDetectorScript.GetComponent<EnemyDetector>().skeletonScript.GetComponent<skeletonWarriorScript>().conquerSlab = true;
				enemyDetectorScript.GetComponent<EnemyDetector>().skeletonScript.GetComponent<skeletonWarriorScript>().blockSwitch = true;
			}
		}

		knightDead = true;
		
		Instantiate (deathFXPref, deathFXPos.position, Quaternion.identity);
		
		vanishSFX.Play();
		
		// Frees the slab so other units may occupy or walk over it.
		if (slabStandingOn != null) 
		{
			slabStandingOn.GetComponent<SlabCollider>().occupied = false;
			slabStandingOn.GetComponent<SlabCollider>().knightEnemyDTonMe = false;
			slabStandingOn.GetComponent<SlabCollider>().knightIsWalkingOver = false;
		}

		if (enemyDetectorScript.GetComponent<EnemyDetector>().nextSlabGO != null)
		{
			enemyDetectorScript.GetComponent<EnemyDetector>().nextSlabGO.GetComponent<SlabCollider>().knightIsWalkingOver = false;
		}

		// The object is destroyed 0.9 seconds after death in total; the weapon trail is switched
		// off first.
		yield return new WaitForSeconds(0.35f);
		weaponTrailFX.Deactivate();
		Destroy (gameObject);
	}
	

	void Charger()
	{
		if (!conqueringInterrupted) 
		{
			// Conquering stops walking and keeps Update from granting new steps until the bar
			// fills or is interrupted.
			isConquering = true;
			walking = false;

			if (blockSwitch) 
			{
				anims.Play ("Defend");
				blockSwitch = false;
			}

			if (enemyDetectorScript.GetComponent<EnemyDetector>().skeletonScript != null) 
			{
				// Reads the skeleton's hit flag; when true, Update cancels this bar in the same
				// frame.
				knightGetsHit = enemyDetectorScript.GetComponent<EnemyDetector>().skeletonScript.GetComponent<skeletonWarriorScript>().knightGotHit;
			}
			

			// bar & button activation and conquering the crystal
			HideUnitHealthDisplay();
			ConqueringChargerUI.enabled = true;
			ConqueringChargerBar.enabled = true;
			percentage.enabled = true;
			// The fill grows by 0.2 per second, so an uninterrupted conquest takes 5 seconds from
			// 0 to 1.
			ConqueringChargerBar.fillAmount = Mathf.MoveTowards(ConqueringChargerBar.fillAmount, 1, 0.2f * Time.deltaTime);
			percentageF = ConqueringChargerBar.fillAmount * 100.0f;
			percentageInt = (int) percentageF;
			// The percentage is truncated, not rounded: a fill of 0.537 gives 53.7, then 53, shown
			// as "53%".
			percentage.text = "" + percentageInt + "%";
			
			
			// bar gets full
			if (ConqueringChargerBar.fillAmount >= 1)
			{
				RandomConquerVSFX();

				// unit stops conquering
				isConquering = false;
				
				// stops attack and the bar
				ConqueringChargerUI.enabled = false;
				ConqueringChargerBar.enabled = false;
				percentage.enabled = false;

				ShowUnitHealthDisplay();
				
				// idle animations
				anims.Play ("ConqueredSlab");
				anims.PlayQueued ("Idle");
				
				// destroys the slab
				if(slabToDestroy != null)
				{
					// the final slab of Row Top02 is conquered
					if (chargerTop02Active) 
					{
						// Exact float match against 6.82, the final slab's x; reaching it marks
						// the row as finished and starts the row reward.
						if(slabToDestroy.transform.position.x == 6.82f)
						{
							FightModeScript.top02FinalSlab = true;
							StartCoroutine (ConquerFullRow());
						}
					}
					if (chargerTop01Active) 
					{
						if(slabToDestroy.transform.position.x == 6.82f)
						{ 
							FightModeScript.top01FinalSlab = true;
							StartCoroutine (ConquerFullRow());
						}
					}
					if (chargerCenterActive) 
					{
						if(slabToDestroy.transform.position.x == 6.82f)
						{
							FightModeScript.centerFinalSlab = true;
							StartCoroutine (ConquerFullRow());
						}
					}
					if (chargerBottom01Active) 
					{
						if(slabToDestroy.transform.position.x == 6.82f)
						{
							FightModeScript.bottom01FinalSlab = true;
							StartCoroutine (ConquerFullRow());
						}
					}
					if (chargerBottom02Active)
					{
						if(slabToDestroy.transform.position.x == 6.82f)
						{
							FightModeScript.bottom02FinalSlab = true;
							StartCoroutine (ConquerFullRow());
						}
					}

					// remove the evil slab
					slabToDestroy.GetComponent<BoxCollider> ().enabled = false;
					// The enemy slab's collider is off so no further trigger hits it, then it
					// sinks and DestroyEvilSlab removes it half a second later.
					slabToDestroy.GetComponent<Animation> ().Play ("Sink");
					StartCoroutine(DestroyEvilSlab());
				}
				
				
				// stop conquering
				// MINIMAL DELAY between several (that is in one row the first, and always the 2nd and the 3rd) slabs being conquered
				timeStillCounter = 0.1f;
				// Restarts the pause before the next step at 0.1, and hasConqueredSlab makes the
				// later part of this same Update spawn the good slab.
				hasConqueredSlab = true;
				conquerSlab = false;
				ConqueringChargerBar.fillAmount = 0.0f;
			}
		} 
		else 
		{
			// Interrupted branch: hides and empties the bar each frame and shows health again.
			ConqueringChargerUI.enabled = false;
			ConqueringChargerBar.enabled = false;
			percentage.enabled = false;
			ConqueringChargerBar.fillAmount = 0.0f;
			ShowUnitHealthDisplay();
			isConquering = false;
		}
	}
	
	
	
	void RandomAttack()
	{
		if (!knightDead) 
		{
			// Picks one of three swings and stores its length in waitForAnim; if conquering, no
			// swing plays and waitForAnim keeps its old value.
			randomAttack = Random.Range (1, 4);
			switch (randomAttack) 
			{
			case 1:
				// -------------
				
				if (!isConquering) 
				{
					anims.Play ("Attack 01");
					anims.PlayQueued ("Idle");
					waitForAnim = attack01Length;
					// -------------
				}
				break;
			case 2:
				// -------------
				if (!isConquering) 
				{
					anims.Play ("Attack 02");
					anims.PlayQueued ("Idle");
					waitForAnim = attack02Length;
				}
				
				// -------------
				break;
			case 3:
				// -------------
				if (!isConquering) 
				{
					anims.Play ("Attack 03");
					anims.PlayQueued ("Idle");
					waitForAnim = attack03Length;
				}
				
				// -------------
				break;
			}
		}
	}
	
	

	void ShowUnitHealthDisplay()
	{
		unitHealthBG.enabled = true;
		unitHealthFill.enabled = true;
	}

	public void HideUnitHealthDisplay()
	{
		unitHealthBG.enabled = false;
		unitHealthFill.enabled = false;
	}




	/// <summary>
	/// A time of 0 waits for the swing RandomAttack picks. If the knight dies during the wait,
	/// restartAttack stays false, which blocks any further attacks.
	/// </summary>
	private IEnumerator knightAttacks (float time)
	{
		restartAttack = false;
		
		RandomAttack();
		swordColliderCtrl.enabled = true;
		// A positive time overrides the swing length; with 0, for example after Attack 02, it
		// waits attack02Length seconds.
		yield return new WaitForSeconds (time > 0f ? time : waitForAnim);
		
		if (knightDead) yield break;

		restartAttack = true;
		
	}

	private IEnumerator ConquerFullRow()
	{
		// wait until the full gray slab row is removed
		yield return new WaitForSeconds (0.85f);
		
		// The 0.85 second wait gives the row removal time to finish before rewards appear at
		// height 1.
		rewardSFX.Play();
		Instantiate(conqueredRowFX, new Vector3(transform.position.x, 1.0f, transform.position.z), Quaternion.identity);
		Instantiate(soulFX, new Vector3(transform.position.x, 1.0f, transform.position.z), soulFX.transform.rotation);
		Instantiate(coinPref, new Vector3(transform.position.x, 1.0f, transform.position.z), Quaternion.identity);
		Instantiate(manaPickupPref, new Vector3(transform.position.x, 1.0f, transform.position.z), Quaternion.identity);

		weaponTrailFX.Deactivate();
		// The knight leaves the board once its row is conquered.
		Destroy (gameObject);
	}

	private void HideChargers()
	{
		// Does nothing unless a conquest is in progress, so it is harmless to call from the death
		// paths.
		if (isConquering) 
		{
			ConqueringChargerUI.enabled = false;
			ConqueringChargerBar.enabled = false;
			percentage.enabled = false;
			ConqueringChargerBar.fillAmount = 0.0f;
			isConquering = false;
		}
	}



	void OnTriggerEnter(Collider other)
	{


		if (other.gameObject.name == "FireBallEnemyDetector")
		{
			// Disabling the detector's collider means only the first knight touching it reports a
			// position to EvilWizard.
			other.gameObject.GetComponent<BoxCollider> ().enabled = false;
			EvilWizard.enemyDetected = true;

			// tells the evil wizard where the knight is placed, for him to being able to spawn the damage range
			EvilWizard.enemyPositionFireballAttack = transform.position;
		}


		// damage by fireball
		if (other.gameObject.tag == "ProjectileWizardEvil") 
		{
			// A wizard projectile kills outright: health goes to 0 and the object is destroyed at
			// once, without the Die animation or the death coroutine.
			hitByEnergyBall = true;

			GameObject.Find("FireBallSpellExplosionSFX").GetComponent<AudioSource>().Play();

			Instantiate (fireBallEvilDamageRange, slabStandingOn.transform.position, fireBallEvilDamageRange.transform.rotation);
		
			EvilWizard.fireBallEvilcollisionPoint = transform.position;
			EvilWizard.fireBallEvilcollisionPoint.y = 1.0f;

			knightHealth = 0.0f;
			unitHealthFill.fillAmount = knightHealth;

			enemyFarDetector.GetComponent<EnemyFarDetector> ().askingPermissionToWalk = false;
			
			if (enemyDetectorScript.GetComponent<EnemyDetector>().skeletonScript != null) 
			{
				enemyDetectorScript.GetComponent<EnemyDetector> ().skeletonScript.GetComponent<skeletonWarriorScript> ().skeletonClearToAttack = false;
				enemyDetectorScript.GetComponent<EnemyDetector> ().skeletonScript.GetComponent<skeletonWarriorScript> ().gettingAskedPermissionToWalk = false;
				enemyDetectorScript.GetComponent<EnemyDetector> ().skeletonScript.GetComponent<skeletonWarriorScript> ().fightingKnightActive = false;
			}
			if (enemyDetectorScript.GetComponent<EnemyDetector>().nextSlabGO != null)
			{
				enemyDetectorScript.GetComponent<EnemyDetector>().nextSlabGO.GetComponent<SlabCollider>().knightIsWalkingOver = false;
			}
			
			conqueringInterrupted = true;
			
			HideChargers ();

			Instantiate(soulFX, new Vector3(transform.position.x, 1f, transform.position.z), soulFX.transform.rotation);
			
			slabStandingOn.GetComponent<SlabCollider>().occupied = false;
			slabStandingOn.GetComponent<SlabCollider>().knightIsWalkingOver = false;
			slabStandingOn.GetComponent<SlabCollider>().knightEnemyDTonMe = false;
			weaponTrailFX.Deactivate();
			Destroy(gameObject);
		}



		if (other.gameObject.tag == "FireBallDamageRangeEvil") 
		{
			anims.Play ("Hit");
			
			// Each damage range hit costs 0.5, so two hits from full health kill.
			knightHealth = knightHealth - 0.5f;
			unitHealthFill.fillAmount = knightHealth;


			if (enemyDetectorScript.GetComponent<EnemyDetector>().skeletonScript != null) 
			{
				enemyDetectorScript.GetComponent<EnemyDetector>().skeletonScript.GetComponent<skeletonWarriorScript>().knightAttackPlaying = false;
			}

			knightDeathByArrow ();

		}



		// attacked by arrow 
		if (other.gameObject.tag == "ArrowEvil" && !knightDead) 
		{
			// Marks the arrow as having hit, even while conquering, when the knight takes no
			// damage.
			other.gameObject.GetComponent<ArrowScript>().hitActive = true;

			if (!isConquering) 
			{
				anims.Play ("Hit");

				// From full health: after six hits health is 0.1 and the seventh drops it below 0,
				// which kills.
				knightHealth = knightHealth - 0.15f;
				unitHealthFill.fillAmount = knightHealth;
				
				knightDeathByArrow ();
			}
		}


		
		
		
		
		
		// sets the current slab on which the knight stands, for the spawning of the next slab
		if (other.gameObject.tag == "GoodSlabs" || other.gameObject.tag == "EvilSlabs")
		{
			// deactivate the slab the knight was standing on before
			// this is GLOBALLY for all knight warriors
			if (slabStandingOn != null)
			{
				// Releases the slab being left before taking the new one, so only the current slab
				// stays occupied.
				slabStandingOn.GetComponent<SlabCollider>().occupied = false;
			}

			slabStandingOn = other.gameObject;
			// The slab's root transform is what Update compares against for the alignment check.
			slabStandingOnParent = slabStandingOn.transform.root;
			
			// MINIMAL DELAY between several (that is in one row the first, and always the 2nd and the 3rd) slabs being conquered
			timeStillCounter = 0.1f;
		}
		
		if (other.gameObject.tag == "GoodSlabs") 
		{
			// Crossing one good slab variant selects the other for the next spawn.
			if (other.gameObject.name == "SlabGood01 (1)") 
			{
				slabGood02 = true;
				slabGood01 = false;
			}

			if (other.gameObject.name == "SlabGood02 (1)") 
			{
				slabGood01 = true;
				slabGood02 = false;
			}
		}


		
		if (other.gameObject.tag == "EvilSlabs") 
		{
			// Stores the enemy slab for Charger to sink and for Update to spawn its replacement at
			// its position.
			slabToDestroy = other.gameObject;

			evilSlabPos = other.gameObject.transform;
			
			if(!conquerSlab)
			{
				conquerSlab = true;
			}
			
			
			if (!fightingSkeletonActive) 
			{
				// Requests the one-time Defend animation at the start of conquering.
				blockSwitch = true;
			}
			
			
		}
		
		
		// ----------------
		// attack collision
		// ----------------
		if (other.gameObject.name == "SwordColliderSkeletonWarrior")
		{
			if(enemyDetectorScript.GetComponent<EnemyDetector>().skeletonScript != null)
			{
				// checks when the skeleton attackes the knight
				if (enemyDetectorScript.GetComponent<EnemyDetector>().skeletonScript.GetComponent<Animation>().IsPlaying("Attack01") 
					|| enemyDetectorScript.GetComponent<EnemyDetector>().skeletonScript.GetComponent<Animation>().IsPlaying("Attack02") 
					|| enemyDetectorScript.GetComponent<EnemyDetector>().skeletonScript.GetComponent<Animation>().IsPlaying("Attack03") 
					|| enemyDetectorScript.GetComponent<EnemyDetector>().skeletonScript.GetComponent<Animation>().IsPlaying("Attack04"))
				{
					// The sword hurts only while the engaged skeleton plays one of its four attack
					// animations, so idle contact does nothing.
					skeletonCausesDamage = true;

					RandomSwordSFX();

					// voice
					randomHitVSFX = UnityEngine.Random.Range(1,6);
					// Range(1, 6) gives 1 to 5, and only 1 and 2 play, so a hit voice plays two
					// times in five.
					switch (randomHitVSFX) 
					{
					case 1:
						hit01VSFX.Play();
						break;
					case 2:
						hit02VSFX.Play();
						break;
					default:
						break;
					}

				}
			}
		}



		// ----------------
		// Catapult attack collision
		// ----------------
		if (other.gameObject.name == "ShortAttackCollider")
		{
			// A catapult's close attack costs 0.15 health even while conquering, unlike arrows.
			randomHitVSFX = UnityEngine.Random.Range(1,6);
			switch (randomHitVSFX) 
			{
			case 1:
				hit01VSFX.Play();
				break;
			case 2:
				hit02VSFX.Play();
				break;
			default:
				break;
			}
			ReduceHealth(0.15f);



			// Being hit while standing and conquering cancels the conquest for good, since
			// conqueringInterrupted is never cleared here.
			if (!walking && isConquering)
			{
				conqueringInterrupted = true;
			}
			
			// Makes the knight fight back against the catapult through the attack logic in Update.
			enemyDetectorScript.GetComponent<EnemyDetector>().attackEvilCatapult = true;
		}


		// -------------------
		// STUFF TO HELP THE PROXY DAMAGE
		// -------------------
		if (other.gameObject.name == "proxyDT")
		{
			// Kept so OnMouseDown can stop that catapult's proxy attack when the knight is
			// removed.
			evilCatapultProxyDTGO = other.gameObject;
		}

	}
	


	public void RandomSwordSFX()
	{
		// Range(1, 6) yields 1 to 5, so one of the five sword sounds always plays.
		randomSwordSFX = UnityEngine.Random.Range(1,6);
		
		switch (randomSwordSFX) 
		{
		case 1:
			swordHit01SFX.Play();
			break;
		case 2:
			swordHit02SFX.Play();
			break;
		case 3:
			swordHit03SFX.Play();
			break;
		case 4:
			swordHit04SFX.Play();
			break;
		case 5:
			swordHit05SFX.Play();
			break;
		default:
			break;
		}
	}

	

	private IEnumerator DestroyEvilSlab()
	{
		
		// Half a second lets the Sink animation play before the slab object is removed.
		yield return new WaitForSeconds (0.5f);
		
		if(slabToDestroy != null)
		{
			Destroy(slabToDestroy);
		}
		
	}


	
	
	void OnTriggerStay(Collider other)
	{
		if (other.gameObject.tag == "GoodSlabs" || other.gameObject.tag == "EvilSlabs")
		{
			// Refreshed every physics step, so slabStandingOn follows the slab the knight
			// currently overlaps.
			slabStandingOn = other.gameObject;
		}

		// waits until each slab in the row is placed correctly before spawning the next slab
		if (other.gameObject.tag == "EvilSlabs") 
		{
			if (sinkEvilSlab) 
			{
				// Only takes effect while sinkEvilSlab is true.
				evilSlabPos = other.gameObject.transform;
			}
		}


		// sets the corresponding bool to true when the knight is over that row
		if (setRowActive) 
		{
			// Records which row the knight is in; Charger uses the flag to report that row's final
			// slab.
			if (other.tag == "RowTop02") 
			{
				chargerTop02Active = true;
				setRowActive = false;
			}
			if (other.tag == "RowTop01")
			{
				chargerTop01Active = true;
				setRowActive = false;
			}
			if (other.tag == "RowCenter")
			{
				chargerCenterActive = true;
				setRowActive = false;
			}
			if (other.tag == "RowBottom01") 
			{
				chargerBottom01Active = true;
				setRowActive = false;
			}
			if (other.tag == "RowBottom02") 
			{
				chargerBottom02Active = true;
				setRowActive = false;
			}

		}
	}



	void OnMouseEnter()
	{
		// In destroy mode, hovering moves the selector onto this knight's slab at height 0.14.
		if (Cursors.destroyButtonActive)
		{
			if (slabStandingOn != null)
			{
				destroySelectorSingleUnitGO.transform.position = new Vector3(slabStandingOn.transform.position.x, 0.14f, slabStandingOn.transform.position.z);
			}
		}
	}


	void OnMouseExit()
	{
		if (Cursors.destroyButtonActive)
		{
			// Parks the selector at y -25, below the board and out of sight.
			destroySelectorSingleUnitGO.transform.position = new Vector3(0.0f, -25.0f, 0.0f);
		}
	}


	void OnMouseDown()
	{
		if (Cursors.destroyButtonActive)
		{
			// Marking the knight dead first stops Update from starting attacks or conquering while
			// removal runs.
			knightDead = true;


			// stops the catapult proxy attack if the unit is removed
			if (evilCatapultProxyDTGO != null)
			{
				// Stops the catapult that is attacking this knight through its proxy.
				evilCatapultProxyDTGO.GetComponent<CatapultEvilProxyDT>().catapultEvilScript.proxyAttack = false;
				evilCatapultProxyDTGO.GetComponent<CatapultEvilProxyDT>().catapultEvilScript.proxyAttackActive = false;
			}


			Instantiate (deathFXPref, deathFXPos.position, Quaternion.identity);
			vanishSFX.Play();
			
			HideUnitHealthDisplay ();
			enemyFarDetector.gameObject.GetComponent<EnemyFarDetector>().askingPermissionToWalk = false;



			if (enemyDetectorScript.GetComponent<EnemyDetector>().skeletonScript != null) 
			{
				enemyDetectorScript.GetComponent<EnemyDetector> ().skeletonScript.GetComponent<skeletonWarriorScript> ().skeletonClearToAttack = false;
				enemyDetectorScript.GetComponent<EnemyDetector> ().skeletonScript.GetComponent<skeletonWarriorScript> ().gettingAskedPermissionToWalk = false;
				enemyDetectorScript.GetComponent<EnemyDetector> ().skeletonScript.GetComponent<skeletonWarriorScript> ().fightingKnightActive = false;
				enemyDetectorScript.GetComponent<EnemyDetector>().skeletonScript.GetComponent<skeletonWarriorScript>().conqueringInterrupted = false;
				// As in knightDeathFX, a skeleton on a good slab is handed the conquest.
				if (enemyDetectorScript.GetComponent<EnemyDetector>().skeletonScript.GetComponent<skeletonWarriorScript>().slabStandingOn.gameObject.tag == "GoodSlabs") 
				{
					enemyDetectorScript.GetComponent<EnemyDetector>().skeletonScript.GetComponent<skeletonWarriorScript>().conquerSlab = true;
					enemyDetectorScript.GetComponent<EnemyDetector>().skeletonScript.GetComponent<skeletonWarriorScript>().blockSwitch = true;
				}
			}
			
			conqueringInterrupted = true;
			
			HideChargers ();
			Instantiate(soulFX, new Vector3(transform.position.x, 1f, transform.position.z), soulFX.transform.rotation);
			// Removing a unit yields a mana pickup at height 2.
			Instantiate(manaPickupPref, new Vector3(transform.position.x, 2.0f, transform.position.z), Quaternion.identity);
			
			slabStandingOn.GetComponent<SlabCollider>().occupied = false;
			slabStandingOn.GetComponent<SlabCollider>().knightIsWalkingOver = false;
			slabStandingOn.GetComponent<SlabCollider>().knightEnemyDTonMe = false;

			// Parks the selector, since the mouse-exit event will not come after the object is
			// destroyed.
			destroySelectorSingleUnitGO.transform.position = new Vector3(0.0f, -25.0f, 0.0f);
			weaponTrailFX.Deactivate();
			Destroy (gameObject);
		}
	}

}
