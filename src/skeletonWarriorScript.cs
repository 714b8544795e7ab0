/*
 * Controls one enemy skeleton on a grid of slabs. It steps toward negative x one tile at a time,
 * charges a bar to turn a good slab into an evil one, and fights the crystal, archers, catapults
 * and knights. Update polls flags set by the trigger callbacks and by the EnemyDetectorAI
 * component, then starts timed coroutines that move the unit, swing or apply damage. In a knight
 * duel this script schedules both sides' swings and applies damage to both units. Static fields on
 * EvilWizard, FightModeScript and SpawnUnitsScript carry score, coin and spawn counts between
 * units. Once dead is set, Update sinks the body and destroys it.
 */
using UnityEngine;
using System.Collections;
using Xft;
using UnityEngine.UI;

public class skeletonWarriorScript : MonoBehaviour
{
	/// <summary>
	/// Units per second for MoveTowards, so one 1.95-unit step takes 1.95 / 1.5 = 1.3 seconds.
	/// </summary>
	float speed = 1.5f;
	Animation anims;
	/// <summary>
	/// World position the unit walks toward. Awake sets it to the spawn point, so no movement
	/// happens until startWalking shifts its x.
	/// </summary>
	public Vector3 target;
	public bool walking = false;

	/// <summary>
	/// Set on entering a good slab and re-armed after a knight dies. While set and the unit stands
	/// on the target x, Update calls Charger every frame.
	/// </summary>
	public bool conquerSlab = false;
	/// <summary>
	/// Set by Charger when the bar fills and consumed on the next non-walking Update, which spawns
	/// the evil slab and clears it again.
	/// </summary>
	bool hasConqueredSlab = false;
	/// <summary>
	/// True while the charge runs. It blocks auto-advance and arrow damage, and keeps scheduled
	/// skeleton swings from starting.
	/// </summary>
	public bool isConquering = false;
	BoxCollider ctrlCollider;
	public BoxCollider swordCollider;
	public bool fightingKnightActive;

	public Image chargerBG;
	public Image chargerBar;
	public Text percentage;
	/// <summary>
	/// Intermediate values for the percentage label; the float is truncated to an int, never
	/// rounded.
	/// </summary>
	float percentageNumf;
	int percentageInt;

	public GameObject spawnSlab01GO;
	public GameObject spawnSlab02GO;
	GameObject chargerSpawnPos;

	/// <summary>
	/// Raised 0.5 s after entering an evil slab by DestroyGoodSlab. An evil-slab entry that finds
	/// it raised destroys the remembered good slab.
	/// </summary>
	bool clearedToDestroy;
	/// <summary>
	/// These two flags pick which evil prefab replaces a conquered good slab. They are set opposite
	/// to the evil slab last entered, so the slab types alternate along the row.
	/// </summary>
	bool slabEvil01;
	bool slabEvil02;
	bool spawnEvilSlabDone;

	Transform goodSlabPos;
	GameObject slabToDestroy;

	/// <summary>
	/// Row flags, set once by OnTriggerStay. When the final slab of that row is taken, Charger
	/// reports it to the matching static FightModeScript flag.
	/// </summary>
	public bool chargerTop02Active;
	public bool chargerTop01Active;
	public bool chargerCenterActive;
	public bool	chargerBottom01Active;
	public bool chargerBottom02Active;

	/// <summary>
	/// Gate for the crystal, archer and catapult swings. skeletonAttacks clears it for the length
	/// of one clip.
	/// </summary>
	bool restartAttack = true;
	int randomNum;
	int randomAttack;
	int randomSkeletonAttack;

	float randomTimeAttack;
	float randomKnightTimeAttack;

	public float skeletonWarriorHealth = 1.0f;
	public bool dead;
	bool getKnightDead;
	public GameObject hitFX;
	public GameObject soulFX;
	public GameObject slabStandingOn;
	Transform slabStandingOnParent;

	public GameObject enemyDetectionScript;
	public bool blockSwitch; 

	public bool recheckVacantSlabs;

	public bool conqueringInterrupted;
	Animation knightAnims;

	public bool knightAttackPlaying;
	public bool skeletonAttackPlaying;
	// The pending delayed swings, one of each at a time, so death can stop them.
	IEnumerator knightAttackTimer;
	IEnumerator knightAttackSwing;
	IEnumerator skeletonAttackTimer;

	public GameObject deployFX;
	Transform deployFXAligner;

	Image activeKnightHealth;

	public bool skeletonHasAttacked = false;
	public bool knightGotHit;

	float currentSlabXpos;
	float currentSlabZpos;
	float previousSlabXpos;

	public GameObject coin;
	Transform spawnCoinsPos;
	int spawnCoinRandom;
	bool spawnedCoin;

	/// <summary>
	/// Lets OnTriggerStay record the row only once. The first row-tagged trigger wins, and nothing
	/// in this class sets it back to true.
	/// </summary>
	bool setRowActive = true;

	public bool reachedTarget;
	public bool walkCoroutineActive;
	public bool updateSlabStandingOn;
	public bool conqueringSlabActive;

	public GameObject hitSparksFX;
	public GameObject hitGoodSparksFX;
	public Transform hitSparksPosition;
	public Transform hitGoodSparksPosition;

	public GameObject tapUpUI;
	public GameObject tapDownUI;
	Transform tapUIPos;
	bool showTapUI;

	/// <summary>
	/// Length of the clip last picked by RandomAttack, read by skeletonAttacks to time the swing.
	/// </summary>
	float waitForAnim;
	float attack01Length;
	float attack02Length;
	float attack03Length;
	float attack04Length;

	public Image unitHealthBG;
	public Image unitHealthFill;

	public Projector shadow01;
	public Projector shadow02;

	/// <summary>
	/// Held true for 2 s after each step so overlapping startWalking coroutines cannot move the
	/// target twice.
	/// </summary>
	bool targetHasMoved;
	/// <summary>
	/// Grows while the unit sits centred on its slab and idle. At 0.22 Update starts the next step
	/// on its own.
	/// </summary>
	float timeStillCounter;
	public bool destroyedPowerCrystal;

	/// <summary>
	/// Positions rounded to whole units, so small drift still counts as centred. For example, 3.4
	/// and 2.6 both round to 3.
	/// </summary>
	float xPosMe;
	float xPosSlab;

	SkinnedMeshRenderer mesh;
	public GameObject fireBallGoodDamageRange;

	bool fullyEnteredNewSlab;
	public bool waitForSkeletonInFrontToExitSlab;
	public bool gettingAskedPermissionToWalk;
	public bool skeletonClearToAttack;

	public XWeaponTrail weaponTrailFX;
	public GameObject manaPickupPref;
	public GameObject conqueredRowFX;

	int randomSwordSFX;
	int randomHitVSFX;
	int randomSwingVSFX;
	int randomMoveForwardVSFX;
	int randomConquerRemark;
	int randomAttackSwing;
	int randomDeathVSFX;
	int randomKnightDeathVSFX;

	AudioSource swordHit01SFX;
	AudioSource swordHit02SFX;
	AudioSource swordHit03SFX;
	AudioSource swordHit04SFX;
	AudioSource swordHit05SFX;
	AudioSource fallSFX;

	AudioSource movingForwardVSFX;
	AudioSource forTheDarkVSFX;
	AudioSource conqueredVSFX;
	AudioSource dieVSFX;
	AudioSource laugh01VSFX;
	AudioSource laugh02VSFX;
	AudioSource swing01VSFX;
	AudioSource death01VSFX;
	AudioSource death02VSFX;
	AudioSource hit01VSFX;
	AudioSource hit02VSFX;
	AudioSource vanishSFX;
	AudioSource youWillDieVSFX;
	AudioSource knightDeath01VSFX;
	AudioSource knightDeath02VSFX;

	void Awake()
	{
		// Sound sources are read by index from the children of child 13, indices 0 to 20 in a
		// fixed order. Reordering those children in the prefab changes which sound each field
		// plays.
		swordHit01SFX = transform.GetChild(13).transform.GetChild(0).GetComponent<AudioSource>();
		swordHit02SFX = transform.GetChild(13).transform.GetChild(1).GetComponent<AudioSource>();
		swordHit03SFX = transform.GetChild(13).transform.GetChild(2).GetComponent<AudioSource>();
		swordHit04SFX = transform.GetChild(13).transform.GetChild(3).GetComponent<AudioSource>();
		swordHit05SFX = transform.GetChild(13).transform.GetChild(4).GetComponent<AudioSource>();
		fallSFX = transform.GetChild(13).transform.GetChild(5).GetComponent<AudioSource>();

		movingForwardVSFX = transform.GetChild(13).transform.GetChild(6).GetComponent<AudioSource>();
		forTheDarkVSFX = transform.GetChild(13).transform.GetChild(7).GetComponent<AudioSource>();
		conqueredVSFX = transform.GetChild(13).transform.GetChild(8).GetComponent<AudioSource>();
		dieVSFX = transform.GetChild(13).transform.GetChild(9).GetComponent<AudioSource>();
		laugh01VSFX = transform.GetChild(13).transform.GetChild(10).GetComponent<AudioSource>();
		laugh02VSFX = transform.GetChild(13).transform.GetChild(11).GetComponent<AudioSource>();
		swing01VSFX = transform.GetChild(13).transform.GetChild(12).GetComponent<AudioSource>();
		death01VSFX = transform.GetChild(13).transform.GetChild(13).GetComponent<AudioSource>();
		death02VSFX = transform.GetChild(13).transform.GetChild(14).GetComponent<AudioSource>();
		hit01VSFX = transform.GetChild(13).transform.GetChild(15).GetComponent<AudioSource>();
		hit02VSFX = transform.GetChild(13).transform.GetChild(16).GetComponent<AudioSource>();
		vanishSFX = transform.GetChild(13).transform.GetChild(17).GetComponent<AudioSource>();
		youWillDieVSFX = transform.GetChild(13).transform.GetChild(18).GetComponent<AudioSource>();
		knightDeath01VSFX = transform.GetChild(13).transform.GetChild(19).GetComponent<AudioSource>();
		knightDeath02VSFX = transform.GetChild(13).transform.GetChild(20).GetComponent<AudioSource>();

		// Child 2 holds the skinned mesh. deathByProjectile hides it so only the soul effect
		// remains.
		mesh = transform.GetChild(2).GetComponent<SkinnedMeshRenderer>();

		// Only while the static first-skeleton flag is set does a unit hold the tap hint objects.
		// skeletonDies destroys them and clears the flag, so later skeletons skip this block.
		if(EvilWizard.firstSkeleton)
		{
			tapDownUI = GameObject.Find ("TapUpUI");
			tapUpUI = GameObject.Find ("TapDownUI");
			tapUIPos = gameObject.transform.GetChild(7).transform;
		}
			
		// The sword trigger stays off until a swing turns it on, so standing near a unit causes no
		// hit.
		swordCollider.enabled = false;
		skeletonHasAttacked = false;

		ctrlCollider = GetComponent<BoxCollider>();
		anims = GetComponent<Animation>();
		// Starting the target at the current position means MoveTowards does nothing until a step
		// lowers target.x.
		target = gameObject.transform.position;

		chargerSpawnPos = gameObject.transform.GetChild(0).gameObject;

		// Clip lengths are cached once for RandomAttack. The animation clips must exist under
		// exactly these names.
		attack01Length = anims["Attack01"].length;
		attack02Length = anims["Attack02"].length;
		attack03Length = anims["Attack03"].length;
		attack04Length = anims["Attack04"].length;

		// If the next slab is free, the first step starts after 3 s. Otherwise the idle counter or
		// the recheck path in Update starts movement later.
		if(!enemyDetectionScript.GetComponent<EnemyDetectorAI>().nextSlaboccupied)
		{
			StartCoroutine(startWalking(3.0f));
		}

		spawnCoinsPos = gameObject.transform.GetChild(6).transform;
	}


	/// <summary>
	/// The same amount comes off both health and the bar fill, so the bar matches health only while
	/// both start at 1. Four hits of 0.25 take both to 0, and skeletonDies then runs the death.
	/// </summary>
	public void ReduceHealth(float damage)
	{
		skeletonWarriorHealth -= damage;
		unitHealthFill.fillAmount -= damage;

		skeletonDies();
	}

	/// <summary>
	/// Update starts this on every frame the flag is true, so the flag drops 2 s after the first
	/// start and the later copies find it already false.
	/// </summary>
	IEnumerator DestroyedPowerCrystal()
	{
		yield return new WaitForSeconds(2.0f);
		destroyedPowerCrystal = false;
	}

	void Update ()
	{
		//DEAD?
		if(dead)
		{
			// Runs every frame while dead. It keeps the charger hidden and stops any pending
			// knight swing, so the knight stops attacking a dead skeleton.
			InterruptConquering();
			HideUnitHealthDisplay();

			if (knightAttackTimer != null) StopCoroutine (knightAttackTimer);
			if (knightAttackSwing != null) StopCoroutine (knightAttackSwing);
		}
		

		//stay still
		if(waitForSkeletonInFrontToExitSlab == true)
		{
			// Waiting behind another skeleton pins the counter at 0, so auto-advance cannot fire
			// until the wait flag is cleared.
			timeStillCounter = 0.0f;
		}

		//Destroyed Power Crystal
		if(destroyedPowerCrystal == true)
		{
			StartCoroutine(DestroyedPowerCrystal());
		}

		if (slabStandingOn != null)
		{
			xPosMe = Mathf.Round(gameObject.transform.position.x);
			xPosSlab = Mathf.Round(slabStandingOnParent.position.x);

			if (xPosMe == xPosSlab && waitForSkeletonInFrontToExitSlab == false)
			{
				// Adds 0.1 per second, so the 0.22 threshold is reached after about 2.2 s of
				// standing centred.
				timeStillCounter += 0.1f*Time.deltaTime;
			}
		}

		// Auto-advance fires only when the unit is idle, alive, not charging, the next slab is
		// free, the crystal flag is down, no step is pending and no other unit is asking to pass.
		if (timeStillCounter >= 0.22f && walking == false && dead == false && isConquering == false && 
			enemyDetectionScript.GetComponent<EnemyDetectorAI>().nextSlaboccupied == false && destroyedPowerCrystal == false &&
			walkCoroutineActive == false && gettingAskedPermissionToWalk == false)
		{
			// Random.Range with ints excludes the upper bound, giving 1 to 4. Only 1 and 2 play a
			// voice, so about half of the steps are voiced.
			randomMoveForwardVSFX = Random.Range (1, 5);

			switch (randomMoveForwardVSFX)
			{
			case 1:
				{
					movingForwardVSFX.Play ();
				}
				break;
			case 2:
				{
					youWillDieVSFX.Play ();
				}
				break;
			}

			StartCoroutine(startWalking(0.1f));
		}
		//end

		if(conqueringInterrupted == true)
		{
			// While a knight interrupts, the conquest flags are forced off every frame.
			// skeletonDies, knightDies and knightDeathFX clear the interruption.
			fightingKnightActive = true;
			conqueringSlabActive = false;

			isConquering = false;
			conquerSlab = false;
		}

		//walking
		if(walking && !anims.IsPlaying("ConquerCelebration") && !dead)
		{
			recheckVacantSlabs = false;

			anims.Play("Walk");

			// Movement is applied only while x is above -6.83; at or past that x the unit no
			// longer moves.
			if(transform.position.x > -6.83)
			{

				transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);

				// Exact equality works here because MoveTowards returns the target itself once it
				// is within one frame's step.
				if(transform.position.x == target.x)
				{
					walkCoroutineActive = false;

					if(anims.IsPlaying("BlockA") == false || anims.IsPlaying("BlockLoop") == false && isConquering == false)
					{
						anims.Play("Idle01");
					}

					// Relies on slabStandingOn having been assigned by OnTriggerEnter during the
					// walk.
					slabStandingOn.GetComponent<SlabCollider> ().skelWarriorIsWalkingHere = false;
					walking = false;
				}
			}
		}
		else
		{
			if(!dead)
			{
				if(anims.IsPlaying("BlockLoop") == false || anims.IsPlaying("BlockA") == false && isConquering == false)
				{
					anims.PlayQueued("Idle01");
				}
			}

			// Charging starts only once the unit has fully arrived on a slab flagged for conquest,
			// and no knight fight is in progress.
			if(transform.position.x == target.x && conquerSlab == true && dead == false 
				&& conqueringInterrupted == false && fightingKnightActive == false)
			{
				isConquering = true;

				// blockSwitch makes the block animation start once per conquest rather than
				// restart every frame.
				if(blockSwitch == true)
				{
					anims.Play("BlockA");
					anims.PlayQueued("BlockLoop");

					blockSwitch = false;
				}

				Charger ();
			}
				
			// One frame after the bar fills, the evil prefab picked by the alternation flags is
			// spawned where the good slab stood. The unit's own collider is then enabled again.
			if(hasConqueredSlab == true && dead == false)
			{
				isConquering = false;
				

				if(slabEvil01 == true && goodSlabPos != null)
				{
					Instantiate(spawnSlab01GO, goodSlabPos.position, Quaternion.identity);
				}

				if(slabEvil02 == true && goodSlabPos != null)
				{
					Instantiate(spawnSlab02GO, goodSlabPos.position, Quaternion.identity);
				}

				spawnEvilSlabDone = true;
				ctrlCollider.enabled = true;
				hasConqueredSlab = false;
			}

			if (dead)
			{
				// The corpse sinks 0.25 units per second and is destroyed once its y reaches -1.
				transform.Translate(Vector3.down * Time.deltaTime * 0.25f);

				if(transform.position.y <= -1)
				{
					Destroy (gameObject);
				}
			}
		}

		// MOVE WHEN NEW SLAB IS VACANT
		if(dead == false && recheckVacantSlabs == true && enemyDetectionScript.GetComponent<EnemyDetectorAI>().nextSlaboccupied == false)
		{
			// Another component can set recheckVacantSlabs to make a waiting unit retry its step
			// once the slab ahead is free. It is cleared here so only one step is started.
			if(transform.position.x > -6.82 && walking == false && walkCoroutineActive == false && conqueringSlabActive == false && isConquering == false)
			{
				StartCoroutine(startWalking(0.5f));
				recheckVacantSlabs = false;
			}
		}

		//skeleton Attacks
		if(skeletonAttackPlaying == false && dead == false && skeletonHasAttacked == false && skeletonClearToAttack == true)
		{
			// Only one skeleton swing is pending at a time. The handle stays non-null until
			// skeletonRandomAttacks fires and clears it.
			if(skeletonAttackTimer == null && anims.IsPlaying("GetHit01") == false && anims.IsPlaying("GetHit02") == false && isConquering == false && dead == false)
			{
				RandomTimeForSkeletonAttacks();
				skeletonAttackTimer = skeletonRandomAttacks(randomTimeAttack);
				StartCoroutine(skeletonAttackTimer);
			}

			//safety
			if(anims.IsPlaying("Idle01") == true || anims.IsPlaying("Idle02") == true)
			{
				// A swing can leave the sword trigger on, so it is switched off whenever an idle
				// clip is playing.
				swordCollider.enabled = false;
			}
		}


		//if active attack crystal.
		if(enemyDetectionScript.GetComponent<EnemyDetectorAI>().attackPowerCrystal == true && dead == false)
		{
			//safety
			if(anims.IsPlaying("Idle01") == true)
			{
				swordCollider.enabled = false;
			}

			//attack.
			if(restartAttack == true && conqueringSlabActive == false && walking == false && dead == false)
			{
				// StartCoroutine runs skeletonAttacks up to its first yield at once. restartAttack
				// is therefore already false before the archer and catapult checks below, so one
				// frame starts at most one swing.
				walkCoroutineActive = false;			

				// Clearing the step flag lets auto-advance start again after the target is gone.
				StartCoroutine(skeletonAttacks());
			}
		}

		//if active attack archer.
		if(enemyDetectionScript.GetComponent<EnemyDetectorAI>().attackArcher == true && dead == false)
		{
			//safety
			if(anims.IsPlaying("Idle01") == true)
			{
				swordCollider.enabled = false;
			}

			//attack.
			if(restartAttack == true && conqueringSlabActive == false && walking == false)
			{
				walkCoroutineActive = false;
				StartCoroutine(skeletonAttacks());
			}
		}

		//if active attack catapult.
		if(enemyDetectionScript.GetComponent<EnemyDetectorAI>().attackCatapult == true && dead == false)
		{
			//safety
			if(anims.IsPlaying("Idle01") == true)
			{
				swordCollider.enabled = false;
			}

			//attack.
			if(restartAttack == true && conqueringSlabActive == false && walking == false)
			{
				walkCoroutineActive = false;
				StartCoroutine(skeletonAttacks());
			}
		}

		if(dead == true && spawnedCoin == false)
		{
			// Rolls 1 to 4 and drops a coin only on 3. The roll repeats every frame while dead
			// until a coin spawns, but only while the static coin count is below 1.
			spawnCoinRandom = Random.Range(1,5);

			switch (spawnCoinRandom)
			{
			case 3:
				{
					if(FightModeScript.spawnedCoins < 1)
					{
						Instantiate(coin, spawnCoinsPos.position, Quaternion.identity);
						FightModeScript.spawnedCoins += 1;
						spawnedCoin = true;

					}
				}
				break;
			}
		}


		//Knight Attacks.
		if(enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO != null &&
			 dead == false && enemyDetectionScript.GetComponent<EnemyDetectorAI>().activateKnightAttacks == true)
		{
			// The knight's Animation is fetched every frame, because the detected knight can
			// change or be destroyed.
			knightAnims = enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO.GetComponent<Animation>();

			// A new knight swing is only scheduled when none is pending, the previous one has
			// finished and the knight is neither reacting to a hit, dead nor capturing.
			if(knightAttackTimer == null && knightAttackPlaying == false && 
				enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO.GetComponent<Knight>().knightDead == false &&
				knightAnims.IsPlaying("GetHitFromLeft") == false && 
				knightAnims.IsPlaying("GetHitFromRight") == false && 
				enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO.GetComponent<Knight>().isConquering == false)
			{
				// The gap before the knight's next swing is a float from 1.5 to 2.5 s.
				RandomTimeForKnightAttacks();
				knightAttackTimer = knightRandomAttacks(randomKnightTimeAttack);
				StartCoroutine(knightAttackTimer);
			}
		}
	}

	/// <summary>
	/// Started with each step. While it holds targetHasMoved, a second startWalking that wakes up
	/// will not shift the target again.
	/// </summary>
	IEnumerator TargetHasMoved()
	{
		targetHasMoved = true;
		yield return new WaitForSeconds (2.0f);
		targetHasMoved = false;
	}

	public void HideUnitHealthDisplay()
	{
		unitHealthBG.enabled = false;
		unitHealthFill.enabled = false;
	}

	void ShowUnitHealthDisplay()
	{
		unitHealthBG.enabled = true;
		unitHealthFill.enabled = true;
	}

	void RandomConquerRemark()
	{
		// Rolls 1 to 4, and each value plays a different conquest remark.
		randomConquerRemark = Random.Range(1, 5);

		switch (randomConquerRemark)
		{
		case 1:
			{
				forTheDarkVSFX.Play ();
			}
			break;
		case 2:
			{
				conqueredVSFX.Play ();
			}
			break;
		case 3:
			{
				laugh01VSFX.Play ();
			}
			break;
		case 4:
			{
				laugh02VSFX.Play ();
			}
			break;
		}
	}

	void HideActiveCharger()
	{
		chargerBG.enabled = false;
		chargerBar.enabled = false;
		percentage.enabled = false;
	}

	/// <summary>
	/// Used when the final slab of a row falls. It waits 0.85 s, spawns the row, soul and mana
	/// effects at height 1, then removes the unit.
	/// </summary>
	IEnumerator ConquerFullRow()
	{
		yield return new WaitForSeconds (0.85f);

		//Spawn Effect
		Instantiate(conqueredRowFX, new Vector3(transform.position.x, 1.0f, transform.position.z), Quaternion.identity);
		Instantiate(soulFX, new Vector3(transform.position.x, 1.0f, transform.position.z), soulFX.transform.rotation);
		Instantiate(manaPickupPref, new Vector3(transform.position.x, 1.0f, transform.position.z), Quaternion.identity);

		weaponTrailFX.Deactivate ();
		Destroy (gameObject);
	}

	/// <summary>
	/// Called only from Update, once per frame while conquering. The bar fills at 0.2 per second,
	/// so a full charge takes 5 s. For example, a fill of 0.537 shows as 53%.
	/// </summary>
	void Charger()
	{
		chargerBG.enabled = true;
		chargerBar.enabled = true;
		percentage.enabled = true;
	
		HideUnitHealthDisplay();
		chargerBar.fillAmount = Mathf.MoveTowards (chargerBar.fillAmount, 1.0f, 0.2f * Time.deltaTime);
		percentageNumf = chargerBar.fillAmount * 100;
		percentageInt = ((int)percentageNumf);
		percentage.text = "" + percentageInt + "%";
		conqueringSlabActive = true;
		
		if(chargerBar.fillAmount >= 1.0f)
		{
			RandomConquerRemark();

			chargerBG.enabled = false;
			chargerBar.enabled = false;
			percentage.enabled = false;
			ShowUnitHealthDisplay ();
			anims.Play("BlockB");
			anims.PlayQueued("ConquerCelebration");

			if(slabToDestroy != null)
			{
				// A slab at exactly x -6.83 counts as the last one in its row. Taking it sets the
				// static flag for the row recorded by OnTriggerStay and removes the unit through
				// ConquerFullRow.
				if(slabToDestroy.transform.position.x == -6.83f)
				{
					if(chargerTop02Active == true)
					{
						FightModeScript.top02FinalSlab = true;
					}
					if(chargerTop01Active == true)
					{
						FightModeScript.top01FinalSlab = true;
					}
					if(chargerCenterActive == true)
					{
						FightModeScript.centerFinalSlab = true;
					}
					if(chargerBottom01Active == true)
					{
						FightModeScript.bottom01FinalSlab = true;
					}
					if(chargerBottom02Active == true)
					{
						FightModeScript.bottom02FinalSlab = true;
					}
					StartCoroutine(ConquerFullRow());
				}

				// Disabling the slab's collider first means the sinking slab no longer triggers
				// other units.
				slabToDestroy.GetComponent<BoxCollider>().enabled = false;
				slabToDestroy.GetComponent<Animation>().Play ("Sink");
			}
			conqueringSlabActive = false;

			// Resetting the counter makes the idle auto-advance restart its 2.2 s wait after the
			// slab is taken.
			timeStillCounter = 0.0f;
			hasConqueredSlab = true;
			conquerSlab = false;
			chargerBar.fillAmount = 0.0f;

			if(walkCoroutineActive == false && dead == false && isConquering == false)
			{
				StartCoroutine(startWalking(1.0f));
			}
		}
	}

	/// <summary>
	/// Cancels a charge and discards its progress: the fill returns to 0. It also marks the unit as
	/// fighting. Hits call it, and Update calls it every frame once dead.
	/// </summary>
	public void InterruptConquering()
	{
		ShowUnitHealthDisplay ();
		chargerBG.enabled = false;
		chargerBar.enabled = false;
		chargerBar.fillAmount = 0.0f;
		percentage.enabled = false;
		conqueringInterrupted = true;
		fightingKnightActive = true;
	}

	void RandomAttack()
	{
		// Picks one of four attack clips, queues idle after it, and stores the clip length for
		// skeletonAttacks.
		randomAttack = Random.Range(1, 5);

		switch (randomAttack)
		{
		case 1:
			{
				anims.Play ("Attack01");
				anims.PlayQueued("Idle01");
				waitForAnim = attack01Length;
			}
			break;
		case 2:
			{
				anims.Play ("Attack02");
				anims.PlayQueued("Idle01");
				waitForAnim = attack02Length;
			}
			break;
		case 3:
			{
				anims.Play ("Attack03");
				anims.PlayQueued("Idle01");
				waitForAnim = attack03Length;
			}
			break;
		case 4:
			{
				anims.Play ("Attack04");
				anims.PlayQueued("Idle01");
				waitForAnim = attack04Length;
			}
			break;
		}
	}

	/// <summary>
	/// Used against the crystal, archer and catapult. The swing lasts as long as the clip
	/// RandomAttack picks; restartAttack stays false for the whole swing, so Update cannot stack a
	/// second swing on top.
	/// </summary>
	IEnumerator skeletonAttacks ()
	{
		if(dead == false)
		{

			restartAttack = false;

			RandomAttack();

			// The sword trigger turns on 0.15 s into the swing. The second wait covers the rest of
			// the clip, so for a 1.2 s clip the waits are 0.15 and 1.05 s. The trigger is left on
			// until Update's idle checks switch it off.
			yield return new WaitForSeconds(0.15f);
			swordCollider.enabled = true;
			yield return new WaitForSeconds(waitForAnim - 0.15f);
			restartAttack = true;
		}
	}

	/// <summary>
	/// Enemy tiles are 1.95 units apart, so each walk moves the target exactly one tile toward
	/// negative x. When no step is taken, walkCoroutineActive is cleared so a later call can try
	/// again.
	/// </summary>
	IEnumerator startWalking (float time)
	{
		if(dead == false)
		{

			// Set before the delay so Update does not start a second walk while this one is
			// waiting.
			walkCoroutineActive = true;
			yield return new WaitForSeconds(time);	

			if(enemyDetectionScript.GetComponent<EnemyDetectorAI>().nextSlaboccupied == false &&
				targetHasMoved == false &&
				walking == false)
			{
				target.x -= 1.95f;
				// Locks further steps for 2 s; see TargetHasMoved.
				StartCoroutine(TargetHasMoved());

				walking = true;
			}
			else
			{
				walkCoroutineActive = false;
			}
		}
	}

	public void RandomSwordSFX()
	{
		// Rolls 1 to 5, one sword sound per value.
		randomSwordSFX = Random.Range (1, 6);

		switch (randomSwordSFX)
		{
		case 1:
			{
				swordHit01SFX.Play ();
			}
			break;
		case 2:
			{
				swordHit02SFX.Play ();
			}
			break;
		case 3:
			{
				swordHit03SFX.Play ();
			}
			break;
		case 4:
			{
				swordHit04SFX.Play ();
			}
			break;
		case 5:
			{
				swordHit05SFX.Play ();
			}
			break;
		}
	}

	void OnTriggerEnter(Collider other)
	{
		// A knight's sword touching the unit cancels any charge.
		if(other.gameObject.name == "SwordColliderKnight")
		{
			InterruptConquering();
		}

		if (other.gameObject.tag == "ProjectileWizardGood")
		{
			// A good fireball kills outright. It frees the slab ahead, spawns a damage area on the
			// current slab, and passes the hit point (raised to y 1.0) to SpawnUnitsScript through
			// static fields.
			GameObject.Find("FireBallSpellExplosionSFX").GetComponent<AudioSource>().Play();

			if(enemyDetectionScript.GetComponent<EnemyDetectorAI>().nextSlabGO != null)
			{
				enemyDetectionScript.GetComponent<EnemyDetectorAI>().nextSlabGO.GetComponent<SlabCollider>().skelWarriorIsWalkingHere = false;
			}

			updateSlabStandingOn = true;
			Instantiate(fireBallGoodDamageRange, slabStandingOn.transform.position, fireBallGoodDamageRange.transform.rotation);
			SpawnUnitsScript.fireBallGoodcollisionPoint = transform.position;
			SpawnUnitsScript.fireBallGoodcollisionPoint.y = 1.0f;
			SpawnUnitsScript.fireBallGoodCollision = true;
			skeletonWarriorHealth = 0.0f;

			unitHealthFill.fillAmount = skeletonWarriorHealth;

			InterruptConquering ();
			updateSlabStandingOn = true;
			// Health is already 0 here, so deathByProjectile always takes one of its two death
			// paths.
			deathByProjectile ();
		}

		//NEW FIREBALL SPELL
		if (other.gameObject.tag == "FireBallDamageRangeGood")
		{
			anims.Play ("GetHit01");

			// The fireball's damage area takes off 0.25, so a unit at full health drops to 0.75.
			skeletonWarriorHealth -= 0.25f;

			unitHealthFill.fillAmount = skeletonWarriorHealth;
			skeletonDies();
		}

		if (other.gameObject.tag == "GoodSlabs" || other.gameObject.tag == "EvilSlabs")
		{
			// The previous slab is released before the new one is adopted, so at most one slab is
			// held as occupied by this unit.
			if (slabStandingOn != null)
			{
				slabStandingOn.GetComponent<SlabCollider> ().occupied = false;
				slabStandingOn.GetComponent<SlabCollider> ().skelWarriorIsWalkingHere = false;
			}
			
			slabStandingOn = other.gameObject;
			// The root transform gives the slab's position for Update's centring check.
			slabStandingOnParent = slabStandingOn.transform.root;

			timeStillCounter = 0.0f;
		}

		// A good slab entered outside a knight fight becomes the next conquest target and
		// remembers where the evil slab will go.
		if(other.gameObject.tag == "GoodSlabs" && fightingKnightActive == false)
		{
			slabToDestroy = other.gameObject;
			goodSlabPos = other.gameObject.transform;

			blockSwitch = true;
			conquerSlab = true;
		}

		if(other.gameObject.tag == "EvilSlabs")
		{
			// The names are compared exactly, including the clone-style suffix. Entering an 01
			// slab queues an 02 spawn and the other way round.
			if(other.gameObject.name == "SlabEvil01 (1)" || other.gameObject.name == "SlabEvil01")
			{
				slabEvil02 = true;
				slabEvil01 = false;
			}
			if(other.gameObject.name == "SlabEvil02 (1)" || other.gameObject.name == "SlabEvil02")
			{
				slabEvil01 = true;
				slabEvil02 = false;
			}

			// The flag is read before this coroutine can raise it. The destroy below therefore
			// uses a flag left by an earlier evil-slab entry at least 0.5 s ago.
			StartCoroutine(DestroyGoodSlab());

			if(clearedToDestroy == true)
			{
				if(slabToDestroy != null)
				{
					Destroy (slabToDestroy);	
				}
				clearedToDestroy = false;
			}	
		}

		if(other.gameObject.name == "Medieval Knight Blue(Clone)" && slabStandingOn != null)
		{
			currentSlabXpos = slabStandingOn.transform.position.x;
			// Records the current slab and the one behind it. The slab behind is 1.95 further
			// toward positive x, so a slab at -2.0 gives -0.05.
			previousSlabXpos = currentSlabXpos + 1.95f;
			currentSlabZpos = slabStandingOn.transform.position.z;

			// Meeting a knight stops the wizard spawning more units.
			EvilWizard.haltSpawn = true;
		}

		///ARROWS HIT
		if (other.gameObject.tag == "ArrowGood" && dead == false)
		{
			// The arrow is always marked as hit, but damage applies only when not charging. At
			// 0.15 a hit, a unit at full health survives six arrows (0.1 left) and dies on the
			// seventh.
			other.gameObject.GetComponent<ArrowScript>().hitActive = true;

			if(isConquering == false)
			{
				anims.Play ("GetHit01");
				skeletonWarriorHealth -= 0.15f;

				unitHealthFill.fillAmount = skeletonWarriorHealth;
				deathByArrow ();
			}
		}
	}

	/// <summary>
	/// One second after a fireball knock, conquerSlab is re-derived from the tag of the slab now
	/// under the unit, unless a knight fight is on.
	/// </summary>
	IEnumerator UpdateSlabStandingOnTimer()
	{
		yield return new WaitForSeconds (1.0f);

		if(fightingKnightActive == false && conqueringInterrupted == false)
		{
			updateSlabStandingOn = false;

			if(slabStandingOn.gameObject.tag == "EvilSlabs")
			{
				conquerSlab = false;
			}

			if(slabStandingOn.gameObject.tag == "GoodSlabs")
			{
				conquerSlab = true;
			}
		}
	}

	void OnTriggerStay(Collider other)
	{
		if(updateSlabStandingOn == true)
		{
			if (other.gameObject.tag == "GoodSlabs" || other.gameObject.tag == "EvilSlabs")
			{
				slabStandingOn = other.gameObject;
			}
			// OnTriggerStay runs for each overlapping collider on each physics step. Several
			// timers can therefore run at once; the first to finish clears the flag.
			StartCoroutine(UpdateSlabStandingOnTimer());
		}

		if(setRowActive == true)
		{
			if(other.tag == "RowTop02")
			{
				chargerTop02Active = true;
				setRowActive = false;
			}
			if(other.tag == "RowTop01")
			{
				chargerTop01Active = true;
				setRowActive = false;
			}
			if(other.tag == "RowCenter")
			{
				chargerCenterActive = true;
				setRowActive = false;
			}
			if(other.tag == "RowBottom01")
			{
				chargerBottom01Active = true;
				setRowActive = false;
			}
			if(other.tag == "RowBottom02")
			{
				chargerBottom02Active = true;
				setRowActive = false;
			}
		}
	}

	IEnumerator DestroyGoodSlab()
	{
		yield return new WaitForSeconds(0.5f);
		clearedToDestroy = true;
	}

	void OnMouseDown () 
	{
		// With the fireball spell selected, tapping this unit hands its position to
		// SpawnUnitsScript and uses up the selection.
		if(SpawnUnitsScript.fireBallSelected == true)
		{
			SpawnUnitsScript.enemyPositionFireballAttack = transform.position;
			SpawnUnitsScript.tappedEnemy = true;
			SpawnUnitsScript.fireBallSelected = false;
		}
	}

	IEnumerator knightRandomAttacks(float time)
	{
		yield return new WaitForSeconds(time);
		// The handle is cleared first so Update can schedule the next delay. The knight's state is
		// checked again because it may have died or started conquering during the wait.
		knightAttackTimer = null;

		if(knightAttackPlaying == false && enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO != null &&
			enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO.GetComponent<Knight>().knightDead == false &&
			enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO.GetComponent<Knight>().isConquering == false)
		{
			// Blocks scheduling until the swing ends or a skeleton hit resets it in
			// knightGetHitFromLeft or knightGetHitFromRight.
			knightAttackPlaying = true;

			knightAttackSwing = knightAttackWait();
			StartCoroutine(knightAttackSwing);
		}
	}

	IEnumerator knightAttackWait()
	{
		if(enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO != null)
		{
			
			// Reuses randomAttack, which RandomAttack also writes, here with values 1 to 3. Each
			// case plays a knight clip and applies damage to the skeleton after 0.3, 0.4 or 0.5 s.
			RandomKnightAttack();
			
			switch (randomAttack)
			{
			case 1:
				{
					// A swing is skipped if the knight was hit within the last 0.05 s, is dead, or
					// is playing its death clip.
					if(enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO.GetComponent<Knight>().knightDead == false && knightGotHit == false && knightAnims.IsPlaying("Die") == false)
					{
						knightAnims.Play("Attack 01");
						knightAnims.PlayQueued("Idle");
					
						StartCoroutine(hitRight(0.3f));

						yield return new WaitForSeconds(knightAnims["Attack 01"].length * knightAnims["Attack 01"].speed);
						knightAttackPlaying = false;
					}
				}
				break;
			case 2:
				{
					if(enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO.GetComponent<Knight>().knightDead == false && knightGotHit == false && knightAnims.IsPlaying("Die") == false)
					{
						knightAnims.Play("Attack 02");
						knightAnims.PlayQueued("Idle");
						StartCoroutine(hitLeft(0.4f));
						yield return new WaitForSeconds(knightAnims["Attack 02"].length * knightAnims["Attack 02"].speed);
						knightAttackPlaying = false;
					}
				}
				break;
			case 3:
				{
					if(enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO.GetComponent<Knight>().knightDead == false && knightGotHit == false && knightAnims.IsPlaying("Die") == false)
					{
						knightAnims.Play("Attack 03");
						knightAnims.PlayQueued("Idle");
						StartCoroutine(hitRight(0.5f));
						yield return new WaitForSeconds(knightAnims["Attack 03"].length * knightAnims["Attack 03"].speed);
						knightAttackPlaying = false;
					}
				}
				break;
			}
		}
	}

	IEnumerator skeletonRandomAttacks(float time)
	{
		yield return new WaitForSeconds(time);
		// The handle is cleared so Update can schedule the next swing once this one has finished
		// playing.
		skeletonAttackTimer = null;

		if(skeletonAttackPlaying == false)
		{
			StartCoroutine(skeletonAttackAnimWait());
		}
	}

	void RandomAttackSwing()
	{
		// Rolls 1 to 3, and only 1 voices the swing, so about a third of swings are voiced.
		randomAttackSwing = Random.Range(1, 4);

		switch(randomAttackSwing)
		{
		case 1:
			{
				swing01VSFX.Play();
			}
			break;
		}
	}

	IEnumerator skeletonAttackAnimWait()
	{
		// One swing against the knight. The knight's hit reaction and damage follow after 0.6 or
		// 0.25 s through the knightGetHitFrom coroutines. skeletonAttackPlaying stays true during
		// the clip, which keeps Update from scheduling another swing.
		if(enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO != null && dead == false && conqueringSlabActive == false)
		{
			knightAnims = enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO.GetComponent<Animation>();
			// The knight's death state is read once here, so a knight that dies during this frame
			// still receives the swing.
			getKnightDead = enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO.GetComponent<Knight>().knightDead;

			RandomSkeletonAttack();
			
			switch (randomSkeletonAttack)
			{
			case 1:
				{
					if(getKnightDead == false && enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO != null)
					{
						
						RandomAttackSwing();
						anims.Play("Attack02");
						anims.PlayQueued("Idle02");
						swordCollider.enabled = true;
						StartCoroutine(knightGetHitFromRight (0.6f));
						skeletonAttackPlaying = true;
						yield return new WaitForSeconds (anims["Attack02"].length * anims["Attack02"].speed);
						skeletonHasAttacked = false;
						skeletonAttackPlaying = false;
					}
				}
				break;
			case 2:
				{
					if(getKnightDead == false && enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO != null)
					{
						RandomAttackSwing();
						anims.Play("Attack03");
						anims.PlayQueued("Idle01");
						swordCollider.enabled = true;
						StartCoroutine(knightGetHitFromLeft (0.25f));
						skeletonAttackPlaying = true;
						yield return new WaitForSeconds (anims["Attack03"].length * anims["Attack03"].speed);
						skeletonHasAttacked = false;
						skeletonAttackPlaying = false;
					}
				}
				break;
			case 3:
				{
					if(getKnightDead == false && enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO != null)
					{
						RandomAttackSwing();
						anims.Play("Attack04");
						anims.PlayQueued("Idle01");
						swordCollider.enabled = true;
						StartCoroutine(knightGetHitFromRight (0.25f));
						skeletonAttackPlaying = true;
						yield return new WaitForSeconds (anims["Attack04"].length * anims["Attack04"].speed);
						skeletonHasAttacked = false;
						skeletonAttackPlaying = false;
					}
				}
				break;
			}
		}
	}



	void RandomKnightAttack()
	{
		randomAttack = Random.Range(1, 4);
	}

	void RandomSkeletonAttack()
	{
		randomSkeletonAttack = Random.Range(1, 4);
	}

	void RandomTimeForSkeletonAttacks()
	{
		// Skeleton swings wait 0.15 to 0.55 s, much shorter than the knight's 1.5 to 2.5 s.
		randomTimeAttack = Random.Range(0.15f, 0.55f);
	}

	void RandomTimeForKnightAttacks()
	{
		randomKnightTimeAttack = Random.Range(1.5f, 2.5f);
	}

	IEnumerator checkForVacantSlabs(float time)
	{
		// Clears the recheck request after the given delay.
		yield return new WaitForSeconds(time);
		recheckVacantSlabs = false;
	}

	IEnumerator hitRight(float time)
	{
		// Delayed damage from a knight swing. It is applied only if both units are still alive
		// after the delay, and it costs 0.15 health and any charge in progress.
		yield return new WaitForSeconds(time);

		if(dead == false && enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO != null &&
			enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO.GetComponent<Knight>().knightDead == false)
		{
			Instantiate(hitGoodSparksFX, hitGoodSparksPosition.position, Quaternion.identity);
			RandomHitVSFX();
			RandomSwordSFX();

			anims.Play("GetHit02");
			InterruptConquering ();
			skeletonWarriorHealth -= 0.15f;

			unitHealthFill.fillAmount = skeletonWarriorHealth;
			skeletonDies ();
		}
	}

	void RandomHitVSFX()
	{
		// Rolls 1 to 5, and only 1 and 2 play a grunt, so two hits in five are voiced.
		randomHitVSFX = Random.Range(1, 6);

		switch (randomHitVSFX)
		{
		case 1:
			{
				hit01VSFX.Play ();
			}
			break;
		case 2:
			{
				hit02VSFX.Play ();
			}
			break;
		}
	}

	IEnumerator hitLeft(float time)
	{
		yield return new WaitForSeconds(time);

		if(dead == false && enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO != null &&
			enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO.GetComponent<Knight>().knightDead == false)
		{
			// Unlike hitRight, this also sets conqueringInterrupted directly before the rest of
			// the hit runs.
			conqueringInterrupted = true;
			Instantiate(hitGoodSparksFX, hitGoodSparksPosition.position, Quaternion.identity);
			RandomHitVSFX();
			RandomSwordSFX();

			anims.Play("GetHit01");
			InterruptConquering();
			skeletonWarriorHealth -= 0.15f;

			unitHealthFill.fillAmount = skeletonWarriorHealth;
			skeletonDies();
		}
	}

	IEnumerator knightGetHitFromLeft(float time)
	{
		// Runs the knight's side of a skeleton hit once the delay ends. Resetting
		// knightAttackPlaying lets Update schedule the knight's next swing, and the hit also stops
		// any knight conquest.
		yield return new WaitForSeconds(time);
		if(enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO != null && dead == false)
		{
			conqueringInterrupted = true;
			Instantiate(hitSparksFX, hitSparksPosition.position, Quaternion.identity);

			knightAnims = enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO.GetComponent<Animation>();
			knightAttackPlaying = false;
			
			knightAnims.Play("GetHitFromLeft");
			knightAnims.PlayQueued("Idle");
			
			swordCollider.enabled = false;

			if(dead == false)
			{
				enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO.GetComponent<Knight>().isConquering = false;
				enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO.GetComponent<Knight>().conqueringInterrupted = true;
				StartCoroutine(KnightGotHitSwitch());
			}

			// The knight loses health only while its skeletonCausesDamage flag is set. Clearing it
			// means one swing costs at most 0.15.
			if (enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO.GetComponent<Knight>().skeletonCausesDamage == true)
			{
				enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO.GetComponent<Knight>().knightHealth -= 0.15f;
				enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO.GetComponent<Knight>().unitHealthFill.fillAmount = 
					enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO.GetComponent<Knight>().knightHealth;
				enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO.GetComponent<Knight>().skeletonCausesDamage = false;
			}
			// Every hit ends with a death check, which acts only when the knight's health has
			// reached 0.
			knightDies();

		}
	}

	IEnumerator knightGetHitFromRight(float time)
	{
		yield return new WaitForSeconds(time);
		if(enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO != null && dead == false)
		{
			Instantiate(hitSparksFX, hitSparksPosition.position, Quaternion.identity);

			knightAnims = enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO.GetComponent<Animation>();
			knightAttackPlaying = false;
			knightAnims.Play("GetHitFromRight");
			knightAnims.PlayQueued("Idle");
			swordCollider.enabled = false;

			if(dead == false)
			{
				enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO.GetComponent<Knight>().isConquering = false;
				enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO.GetComponent<Knight>().conqueringInterrupted = true;
				StartCoroutine(KnightGotHitSwitch());
			}

			if (enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO.GetComponent<Knight>().skeletonCausesDamage == true)
			{
				enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO.GetComponent<Knight>().knightHealth -= 0.15f;
				enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO.GetComponent<Knight>().unitHealthFill.fillAmount = 
					enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO.GetComponent<Knight>().knightHealth;
				enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO.GetComponent<Knight>().skeletonCausesDamage = false;
			}
			knightDies();
		}
	}

	IEnumerator KnightGotHitSwitch()
	{
		// Opens a 0.05 s window during which knightAttackWait will not start a knight swing.
		knightGotHit = true;
		yield return new WaitForSeconds(0.05f);
		knightGotHit = false;
	}

	void RandomDeathVSFX()
	{
		// Rolls 1 or 2, one death cry each.
		randomDeathVSFX = Random.Range(1, 3);

		switch(randomDeathVSFX)
		{
		case 1:
			{
				death01VSFX.Play ();
			}
			break;
		case 2:
			{
				death02VSFX.Play ();
			}
			break;
		}
	}

	void skeletonDies()
	{
		// The dead check makes the full death run at most once, even though several hits or Update
		// can call this again.
		if (skeletonWarriorHealth <= 0 && dead == false)
		{
			HideActiveCharger();
			// Stops this unit driving any more knight swings.
			enemyDetectionScript.GetComponent<EnemyDetectorAI>().activateKnightAttacks = false;
			HideUnitHealthDisplay ();

			if(EvilWizard.firstSkeleton)
			{
				Destroy(tapDownUI);
				Destroy(tapUpUI);
				EvilWizard.firstSkeleton = false;
			}

			ctrlCollider.enabled = false;
			enemyDetectionScript.GetComponent<BoxCollider>().enabled = false;

			// Frees the current slab and the slab ahead so other units may move onto them.
			if (slabStandingOn != null)
			{
				slabStandingOn.GetComponent<SlabCollider>().occupied = false;
				slabStandingOn.GetComponent<SlabCollider>().skelWarriorIsWalkingHere = false;
			}

			if(enemyDetectionScript.GetComponent<EnemyDetectorAI>().nextSlabGO != null)
			{
				enemyDetectionScript.GetComponent<EnemyDetectorAI>().nextSlabGO.GetComponent<SlabCollider>().skelWarriorIsWalkingHere = false;
			}
		
			knightGotHit = false;

			RandomDeathVSFX();

			ctrlCollider.enabled = false;
			swordCollider.enabled = false;
			anims.Play("Death");

			shadow01.enabled = false;
			shadow02.enabled = false;

			// Tells the facing knight the skeleton is gone and re-arms its sword and block.
			if(enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO != null)
			{
				enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO.GetComponent<Knight>().enemyDetectorScript.GetComponent<EnemyDetector>().skeletonWarrior = false;
				enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO.GetComponent<Knight>().conqueringInterrupted = false;
				enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO.GetComponent<Knight>().swordColliderCtrl.enabled = true;
				enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO.GetComponent<Knight>().blockSwitch = true;
			}
				
			// Adds 10 points and refreshes the score text; the static spawn count drops by one.
			SpawnUnitsScript.score += 10;
			SpawnUnitsScript.scoreDisplay.text = "Score: " + SpawnUnitsScript.score;

			EvilWizard.spawnedSkeletons -= 1;
			dead = true;

			fightingKnightActive = false;
			conqueringInterrupted = false;

			gettingAskedPermissionToWalk = false;
			skeletonClearToAttack = false;
		}
	}

	void RandomKnightDeathVSFX()
	{
		randomKnightDeathVSFX = Random.Range(1, 3);

		switch (randomKnightDeathVSFX)
		{
		case 1:
			{
				knightDeath01VSFX.Play ();
			}
			break;
		case 2:
			{
				knightDeath02VSFX.Play ();
			}
			break;
		}
	}

	public void knightDies()
	{
		// Called after every skeleton hit on the knight. It acts only when the knight's health is
		// at or below 0 and its dead flag is not yet set.
		if(enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO != null)
		{
			getKnightDead = enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO.GetComponent<Knight>().knightDead;

			if (enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO.GetComponent<Knight>().knightHealth <= 0 && getKnightDead == false)
			{
				// Expects slabStandingOn to be assigned. On a good slab the interrupted conquest
				// is re-armed.
				if(slabStandingOn.tag == "GoodSlabs")
				{
					conquerSlab = true;
					blockSwitch = true;
				}

				// The knight's triggers are disabled at once so no further contact events occur
				// during its death clip.
				enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO.GetComponent<Knight>().enemyDetectorScript.GetComponent<BoxCollider>().enabled = false;
				enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO.GetComponent<BoxCollider>().enabled = false;
				enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO.GetComponent<Knight>().ctrlCollider.enabled = false;

				RandomKnightDeathVSFX();
				knightAnims.Play("Die");

				skeletonHasAttacked = false;
				conqueringInterrupted = false;

				enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO.GetComponent<Knight>().enemyFarDetector.GetComponent<EnemyFarDetector>().askingPermissionToWalk = false;
				gettingAskedPermissionToWalk = false;
				skeletonClearToAttack = false;

				fightingKnightActive = false;
				conqueringInterrupted = false;

				StartCoroutine(knightDeathFX());
			}
		}
	}

	void deathByProjectile()
	{
		// With a knight present, the full skeletonDies path runs. Otherwise this lighter path
		// hides the mesh, spawns a soul effect and stops crystal and archer attacks; it adds no
		// score.
		if (skeletonWarriorHealth <= 0 && dead == false)
		{
			if(enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO != null)
			{
				skeletonDies ();
			}
			else
			{
				RandomDeathVSFX();

				HideUnitHealthDisplay ();
				shadow01.enabled = false;
				shadow02.enabled = false;

				enemyDetectionScript.GetComponent<BoxCollider>().enabled = false;

				enemyDetectionScript.GetComponent<EnemyDetectorAI>().attackPowerCrystal = false;
				enemyDetectionScript.GetComponent<EnemyDetectorAI>().attackArcher = false;

				if (slabStandingOn != null)
				{
					slabStandingOn.GetComponent<SlabCollider>().occupied = false;
					slabStandingOn.GetComponent<SlabCollider>().skelWarriorIsWalkingHere = false;
				}
				ctrlCollider.enabled = false;

				Instantiate(soulFX, new Vector3(transform.position.x, 1.0f, transform.position.z), soulFX.transform.rotation);
				mesh.enabled = false;

				EvilWizard.spawnedSkeletons -= 1;
				dead = true;
			}
		}
	}

	void deathByArrow()
	{
		// Like deathByProjectile, except the lighter path plays the Death clip instead of hiding
		// the mesh, and it also frees the slab ahead.
		if(skeletonWarriorHealth <= 0 && dead == false) 
		{
			if(enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO != null)
			{
				skeletonDies ();
			}
			else
			{
				shadow01.enabled = false;
				shadow02.enabled = false;

				enemyDetectionScript.GetComponent<BoxCollider>().enabled = false;

				enemyDetectionScript.GetComponent<EnemyDetectorAI>().attackPowerCrystal = false;
				enemyDetectionScript.GetComponent<EnemyDetectorAI>().attackArcher = false;

				if (slabStandingOn != null)
				{
					slabStandingOn.GetComponent<SlabCollider>().occupied = false;
					slabStandingOn.GetComponent<SlabCollider> ().skelWarriorIsWalkingHere = false;
				}

				if(enemyDetectionScript.GetComponent<EnemyDetectorAI>().nextSlabGO != null)
				{
					enemyDetectionScript.GetComponent<EnemyDetectorAI>().nextSlabGO.GetComponent<SlabCollider>().skelWarriorIsWalkingHere = false;
				}
				ctrlCollider.enabled = false;

				RandomDeathVSFX();

				anims.Play ("Death");
				EvilWizard.spawnedSkeletons -= 1;

				dead = true;				
			}
		}
	}

	IEnumerator knightDeathFX()
	{
		// Hides the knight's health bar at once. After 0.55 s the fight flags clear and any
		// conquest is re-armed. The knight's slab is then freed and it is marked dead, which stops
		// Update scheduling its swings, and it is destroyed 0.35 s later.
		if(enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO != null)
		{
			enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO.GetComponent<Knight>().HideUnitHealthDisplay();
		}
		
		yield return new WaitForSeconds(0.55f);
		fightingKnightActive = false;
		conqueringInterrupted = false;

		if(slabStandingOn.tag == "GoodSlabs")
		{
			conquerSlab = true;
			if(blockSwitch == false)
			{
				blockSwitch = true;
			}
		}

		if(enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO != null)
		{
			// The vanish effect is placed at the knight's child 13.
			deployFXAligner = enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO.GetComponent<Knight>().transform.GetChild(13).transform;
			vanishSFX.Play();

			Instantiate(deployFX, deployFXAligner.position, Quaternion.identity);

			if(enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO.GetComponent<Knight>().slabStandingOn != null)
			{
				enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO.GetComponent<Knight>().slabStandingOn.GetComponent<SlabCollider>().occupied = false;
				enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO.GetComponent<Knight>().slabStandingOn.GetComponent<SlabCollider>().knightIsWalkingOver = false;
				enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO.GetComponent<Knight>().slabStandingOn.GetComponent<SlabCollider>().knightEnemyDTonMe = false;
			}

			enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO.GetComponent<Knight>().knightDead = true;

			yield return new WaitForSeconds(0.35f);
			enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO.GetComponent<Knight>().weaponTrailFX.Deactivate();
			swordCollider.enabled = false;
			Destroy(enemyDetectionScript.GetComponent<EnemyDetectorAI>().knightGO.gameObject);

			// With no slab to conquer the unit walks on after 2 s; otherwise the block animation
			// is re-armed for the coming charge.
			if(conquerSlab == false)
			{
				if(walkCoroutineActive == false && dead == false && isConquering == false)
				{
					StartCoroutine(startWalking(2.0f));
				}
			}
			else
			{
				blockSwitch = true;
			}
		}	
	}
}
