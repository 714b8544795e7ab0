/*
 * Runs a power crystal that belongs to the player when tagged "Units" and to the enemy under any
 * other tag, spawning mana on a countdown and breaking when its health runs out. Health is the
 * fillAmount of a UI bar, which trigger contacts with swords, arrows and fireballs lower, as do
 * ReduceHealth calls. Projectile deaths go through destructionByProjectile. Update catches melee
 * and arrow deaths each frame and picks a branch by side and attacker. Breaking frees the slab
 * recorded on trigger entry and lowers that side's static crystal count; an enemy crystal also
 * adds 10 to the score.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class PowerCrystal : MonoBehaviour {

	private Animation anims;
	private GameObject spawnFX;
	private GameObject spawnFX01;
	private GameObject spawnFX02;
	private GameObject bloom;
	/// <summary>
	/// Counts down in Update, so the first mana comes 6 s after spawn; constantManaSpawn then
	/// resets it by level.
	/// </summary>
	private float manaSpawnTimer = 6f; //6 seconds is original

	public GameObject mana;
	public GameObject crystalPop;
	public GameObject blueExplosion;
	Transform explodePos;

	public Image unitHealthBG;
	public Image unitHealthFill;

	public GameObject enemyDetectorGoodBridge;
	public GameObject enemyDetectorEvilBridge;

	public GameObject mySlab;

	public bool destroyed;
	public bool evilPowerCrystalDestroyed;

	/// <summary>
	/// While true, each spawn waits only 5 s; a flag clears at the first spawn where its side
	/// already has more than one crystal.
	/// </summary>
	private bool firstManaTimerGood = true;
	private bool firstManaTimerEvil = true;

	private Transform manaSpawningPoint;

	private Transform hitCrystalFXpos;
	public GameObject hitCrystalFXprefab;
	private BoxCollider knightSwordCollider;

	/// <summary>
	/// Lets Update break a crystal killed by arrows when no melee detector is attached.
	/// </summary>
	bool hitByGoodArcher;
	bool hitByEvilArcher;
	GameObject skeletonWarrior;
	GameObject knight;

	bool thisIsGoodPowerCrystal;

	/// <summary>
	/// This class only ever sets these to true, when the crystal touches a row-tagged collider;
	/// knight sword hits count only in a matching lane.
	/// </summary>
	public bool rowTop02;
	public bool rowTop01;
	public bool rowCenter;
	public bool rowBottom01;
	public bool rowBottom02;

	public GameObject fireBallDamageRange;
	/// <summary>
	/// Limits fireball area damage to one 0.5 hit; Update clears it only on enemy crystals while a
	/// fireball is selected.
	/// </summary>
	bool gotCollateralDamage;

	bool clickedWithDestroyButton;
	GameObject destroySelectorSingleUnitGO;

	void Awake()
	{
		if (gameObject.tag == "Units") {
			thisIsGoodPowerCrystal = true;
		}
		if (gameObject.tag != "Units") {
			thisIsGoodPowerCrystal = false;
		}

		destroySelectorSingleUnitGO = GameObject.Find ("DestroySelector_SingleUnit").gameObject;

		// Every child index here must match the prefab's hierarchy order: effects under 1, bloom
		// at 3, mana point at 4, explosion point at 6, hit point at 8.
		explodePos = transform.GetChild (6).transform;
		manaSpawningPoint = gameObject.transform.GetChild (4);
		            anims = GetComponent<Animation> ();
				spawnFX01 = gameObject.transform.GetChild (1).GetChild (0).GetChild (1).gameObject;
			  spawnFX02 = gameObject.transform.GetChild (1).GetChild (0).GetChild (1).GetChild (0).gameObject;
		                   bloom = gameObject.transform.GetChild (3).gameObject;
	                               bloom.GetComponent<MeshRenderer>().enabled = false;
		        anims.Play ("Spawn");
		 spawnFX01.GetComponent<ParticleSystem> ().startSize = 0f;
		 spawnFX02.GetComponent<ParticleSystem> ().startSize = 0f;
		// Bloom is hidden and particles start at size 0, so spawnFXGrowth can reveal them in
		// steps.
		StartCoroutine (spawnFXGrowth (1.6f));

		hitCrystalFXpos = transform.GetChild (8).transform;

	}

	/// <summary>
	/// Image clamps fillAmount to 0..1, so 0.3 minus 0.5 yields 0 and destructionByProjectile then
	/// breaks the crystal.
	/// </summary>
	public void ReduceHealth(float damage)
	{
		if (destroyed == false) {

			showHealthBar ();
			unitHealthFill.fillAmount -= damage;
			destructionByProjectile ();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{

		// Layer 2 is Unity's Ignore Raycast layer. Player crystals take mouse events only in
		// destroy mode, enemy crystals only while a fireball is selected.
		if (gameObject.tag == "Units") {
			if (Cursors.destroyButtonActive == true) {
				gameObject.layer = 0;
			}
			if (Cursors.destroyButtonActive == false) {
				gameObject.layer = 2;
			}
		}

		if (gameObject.tag == "EvilUnits") {
			if (SpawnUnitsScript.fireBallSelected == true) {
				gameObject.layer = 0;
				gotCollateralDamage = false;
			}
			if (SpawnUnitsScript.fireBallSelected == false) {
				gameObject.layer = 2;
			}
		}

		// The countdown runs every frame, even after the crystal is marked destroyed.
		manaSpawnTimer -= Time.deltaTime;
		if (anims.IsPlaying ("Spawn") == false) {
			anims.Play ("Idle");
		}

		if (manaSpawnTimer <= 0f) {
			constantManaSpawn ();
		}

		//destruction

		if (unitHealthFill.fillAmount <= 0) {
			// A player crystal broken in melee tells the engaged skeleton it won and stops that
			// detector's attack. Setting destroyed keeps later frames out, and Destroyed removes
			// the object and lowers the player count after 0.25 s.
			if (destroyed == false && thisIsGoodPowerCrystal == true) {
				if (enemyDetectorEvilBridge != null) {
					enemyDetectorEvilBridge.GetComponent<EnemyDetectorAI> ().skeletonWarriorScript.GetComponent<skeletonWarriorScript> ().destroyedPowerCrystal = true;
					enemyDetectorEvilBridge.GetComponent<EnemyDetectorAI> ().attackPowerCrystal = false;
				}
				mySlab.GetComponent<SlabCollider> ().occupied = false;
				GetComponent<BoxCollider>().enabled = false;
				GameObject.Find ("UnitVanishGlobalSFX").GetComponent<AudioSource> ().Play ();

				StartCoroutine (hideHealthBar ());
				destroyed = true;
				Instantiate (crystalPop, explodePos.position, Quaternion.identity);
				Instantiate (blueExplosion, mySlab.transform.position, Quaternion.identity);
				StartCoroutine (Destroyed ());
			}

			// An enemy crystal in melee with a knight is removed in this same frame. This halts
			// evil spawning, lowers the enemy count, scores 10 and switches the knight's sword
			// collider off.
			if (enemyDetectorGoodBridge != null && thisIsGoodPowerCrystal == false && destroyed == false) {
				EvilWizard.haltSpawn = true;
				GameObject.Find ("UnitVanishGlobalSFX").GetComponent<AudioSource> ().Play ();
				mySlab.GetComponent<SlabCollider> ().occupied = false;
				GetComponent<BoxCollider>().enabled = false;
				enemyDetectorGoodBridge.GetComponent<EnemyDetector> ().attackPowerCrystal = false;
				StartCoroutine (hideHealthBar ());
				Instantiate (crystalPop, explodePos.position, Quaternion.identity);
				Instantiate (blueExplosion, mySlab.transform.position, Quaternion.identity);
				EvilWizard.spawnedEvilCrystals -= 1;
				knightSwordCollider.enabled = false;
				//add to score
				SpawnUnitsScript.score += 10;
				SpawnUnitsScript.scoreDisplay.text = "Score: " + SpawnUnitsScript.score;
				evilPowerCrystalDestroyed = true;
				Destroy (gameObject);
			}

			// An enemy crystal killed by player arrows with no knight engaged; a non-null knight
			// detector sends it to the branch above instead.
			if (hitByGoodArcher == true && enemyDetectorGoodBridge == null && destroyed == false) {
				GameObject.Find ("UnitVanishGlobalSFX").GetComponent<AudioSource> ().Play ();
				GetComponent<BoxCollider>().enabled = false;
				mySlab.GetComponent<SlabCollider> ().occupied = false;
				Instantiate (crystalPop, explodePos.position, Quaternion.identity);
				Instantiate (blueExplosion, mySlab.transform.position, Quaternion.identity);
				EvilWizard.spawnedEvilCrystals -= 1;
				//add to score
				SpawnUnitsScript.score += 10;
				SpawnUnitsScript.scoreDisplay.text = "Score: " + SpawnUnitsScript.score;
				evilPowerCrystalDestroyed = true;
				Destroy (gameObject);
			}

			// A player crystal killed by enemy arrows with no skeleton engaged. The player count
			// is lowered here because this path skips the Destroyed coroutine.
			if (hitByEvilArcher == true && enemyDetectorEvilBridge == null && destroyed == false) {
				GameObject.Find ("UnitVanishGlobalSFX").GetComponent<AudioSource> ().Play ();
				GetComponent<BoxCollider>().enabled = false;
				mySlab.GetComponent<SlabCollider> ().occupied = false;
				Instantiate (crystalPop, explodePos.position, Quaternion.identity);
				Instantiate (blueExplosion, mySlab.transform.position, Quaternion.identity);
				SpawnUnitsScript.spawnedPowerCrystalsGood -= 1;
				destroyed = true;
				Destroy (gameObject);
			}

		}
	}

	/// <summary>
	/// Frees the slab and, for a player crystal, lowers the player crystal count after a short
	/// delay so the explosion effects can start first.
	/// </summary>
	IEnumerator Destroyed ()
	{
		yield return new WaitForSeconds (0.25f);
		mySlab.GetComponent<SlabCollider> ().occupied = false;
		// Enemy counts are lowered by the callers, so only player crystals are counted here.
		if (thisIsGoodPowerCrystal == true) {
			SpawnUnitsScript.spawnedPowerCrystalsGood -= 1;
		}
		Destroy (gameObject);
	}

	/// <summary>
	/// Runs once after Awake: bloom appears after the given delay (1.6 s), the particles burst 0.35
	/// s later, and after another 0.75 s they settle to the same resting sizes spawnManaFX returns
	/// to.
	/// </summary>
	IEnumerator spawnFXGrowth (float time)
	{

		yield return new WaitForSeconds (time);
		bloom.GetComponent<MeshRenderer>().enabled = true;
		yield return new WaitForSeconds (0.35f);
		spawnFX01.GetComponent<ParticleSystem> ().startSize = 2.5f;
		spawnFX02.GetComponent<ParticleSystem> ().startSize = 1.5f;
		yield return new WaitForSeconds (0.75f);
		spawnFX01.GetComponent<ParticleSystem> ().startSize = 1.25f;
		spawnFX02.GetComponent<ParticleSystem> ().startSize = 1.15f;

	}

	void showHealthBar ()
	{
		unitHealthBG.enabled = true; 
		unitHealthFill.enabled = true;
	}

	/// <summary>
	/// Hides the bar after 4 s.
	/// </summary>
	IEnumerator hideHealthBar ()
	{
		
		yield return new WaitForSeconds (4f);
		unitHealthBG.enabled = false;
		unitHealthFill.enabled = false;
	}

	/// <summary>
	/// Intervals: level 1 is always 5 s; levels 2–3 and 4 or above use 5 s while the side's
	/// first-timer flag holds, then 8 s and 12 s.
	/// </summary>
	void constantManaSpawn ()
	{
		StartCoroutine (spawnManaFX ());

		//Edit this to vary mana spawn rates
		if (FightModeScript.level == 1) { //normal value is 5
			manaSpawnTimer = 5f;
		}

		if (FightModeScript.level >= 2 && FightModeScript.level <= 3) {
			// Each side's crystals follow their own side's count.
			if (thisIsGoodPowerCrystal == true) {
				if (firstManaTimerGood == true) { //normal value is 5
					manaSpawnTimer = 5f;
					// For example, at level 3 with one player crystal the flag stays set. With
					// two, this spawn still waits 5 s, but the next interval is 8 s.
					if (SpawnUnitsScript.spawnedPowerCrystalsGood > 1) {
						firstManaTimerGood = false;
					}
				} else {
					manaSpawnTimer = 8f;
				}
			} else {
				if (firstManaTimerEvil == true) { //normal value is 5
					manaSpawnTimer = 5f;
					if (EvilWizard.spawnedEvilCrystals > 1) {
						firstManaTimerEvil = false;
					}
				} else {
					manaSpawnTimer = 8f;
				}
			}

		}

		if (FightModeScript.level >= 4) {
			if (thisIsGoodPowerCrystal == true) {
				if (firstManaTimerGood == true) { //normal value is 5
					manaSpawnTimer = 5f;
					if (SpawnUnitsScript.spawnedPowerCrystalsGood > 1) {
						firstManaTimerGood = false;
					}
				} else {
					manaSpawnTimer = 12f;
				}
			} else {
				if (firstManaTimerEvil == true) { //normal value is 5
					manaSpawnTimer = 5f;
					if (EvilWizard.spawnedEvilCrystals > 1) {
						firstManaTimerEvil = false;
					}
				} else {
					manaSpawnTimer = 12f;
				}
			}

		}
			
	}

	/// <summary>
	/// Speeds Idle threefold and enlarges the particles for 1 s, then drops the mana. It restores
	/// Idle and shrinks the particles 0.5 s later, so one cycle takes 1.5 s, within the 5 s minimum
	/// interval.
	/// </summary>
	IEnumerator spawnManaFX ()
	{
			anims ["Idle"].speed = 3f;
			spawnFX01.GetComponent<ParticleSystem> ().startSize = 2.5f;
			spawnFX02.GetComponent<ParticleSystem> ().startSize = 1.5f;
			yield return new WaitForSeconds (1f);
			Instantiate (mana, manaSpawningPoint.position, Quaternion.identity);

			if (gameObject.tag == "EvilUnits") {
				SpawnUnitsScript.evilManaSpawned = true;
			}
			anims ["Idle"].speed = 1;
			yield return new WaitForSeconds (0.5f);
			spawnFX01.GetComponent<ParticleSystem> ().startSize = 1.25f;
			spawnFX02.GetComponent<ParticleSystem> ().startSize = 1.15f;
		
	}

	/// <summary>
	/// While a knight's sword stays in contact with a crystal at zero health, its collider is kept
	/// off so it stops registering hits.
	/// </summary>
	void OnTriggerStay (Collider other)
	{
		if (other.name == "SwordColliderKnight" && knightSwordCollider != null && unitHealthFill.fillAmount <= 0) {
			knightSwordCollider.enabled = false;
		}
	}

	/// <summary>
	/// Breaks the crystal once health is 0 or less. An enemy crystal's break lowers the enemy
	/// crystal count and awards 10 points here, unless the fireball hit has already done so.
	/// </summary>
	void destructionByProjectile ()
	{
		if (unitHealthFill.fillAmount <= 0) {
			
			// A direct fireball hit sets destroyed before calling, so its counting in
			// OnTriggerEnter isn't repeated here.
			if (thisIsGoodPowerCrystal == false && destroyed == false) {
				EvilWizard.spawnedEvilCrystals -= 1;
				SpawnUnitsScript.score += 10;
				SpawnUnitsScript.scoreDisplay.text = "Score: " + SpawnUnitsScript.score;
			}
			// Marking destroyed keeps ReduceHealth and Update's break branches from running again;
			// the object itself is removed 0.25 s later by Destroyed.
			destroyed = true;
			StartCoroutine (hideHealthBar ());
			GetComponent<BoxCollider>().enabled = false;
			mySlab.GetComponent<SlabCollider> ().occupied = false;
			Instantiate (crystalPop, explodePos.position, Quaternion.identity);
			Instantiate (blueExplosion, mySlab.transform.position, Quaternion.identity);
			StartCoroutine (Destroyed ());

		}
	}

	void OnTriggerEnter (Collider other)
	{
		if (gameObject.tag == "Units") {
			// Turning off the detector's collider means only the first crystal it touches becomes
			// EvilWizard's fireball target.
			if (other.gameObject.name == "FireBallEnemyDetector") {
				other.gameObject.GetComponent<BoxCollider>().enabled = false;
				EvilWizard.enemyDetected = true;
				EvilWizard.enemyPositionFireballAttack = transform.position;

			}

			// A direct hit spawns a damage range at the slab so neighbouring crystals take area
			// damage, records the impact point at height 1 and forces health to 0.
			if (other.gameObject.tag == "ProjectileWizardEvil") {
				GameObject.Find ("FireBallSpellExplosionSFX").GetComponent<AudioSource> ().Play ();
				Instantiate (fireBallDamageRange, mySlab.transform.position, fireBallDamageRange.transform.rotation);
				EvilWizard.fireBallEvilcollisionPoint = transform.position;
				EvilWizard.fireBallEvilcollisionPoint.y = 1f;
				if (enemyDetectorEvilBridge != null) {
					enemyDetectorEvilBridge.GetComponent<EnemyDetectorAI> ().attackPowerCrystal = false;
				}
				destroyed = true;
				unitHealthFill.fillAmount = 0f;
				destructionByProjectile ();
			}

			// A full bar at 1.0 drops to 0.5 and survives; a bar at 0.4 drops to 0 and breaks.
			if (other.gameObject.tag == "FireBallDamageRangeEvil" && gotCollateralDamage == false) {
				showHealthBar ();
				unitHealthFill.fillAmount -= 0.5f;
				destructionByProjectile ();
				gotCollateralDamage = true;
			}
		}

		if (other.gameObject.tag == "RowTop02") {
			rowTop02 = true; 
		}

		if (other.gameObject.tag == "RowTop01") {
			rowTop01 = true;
		}

		if (other.gameObject.tag == "RowCenter") {
			rowCenter = true;
		}

		if (other.gameObject.tag == "RowBottom01") {
			rowBottom01 = true;
		}

		if (other.gameObject.tag == "RowBottom02") {
			rowBottom02 = true;
		}

		if (gameObject.tag == "EvilUnits") {
			// The enemy count and the score are changed here before destructionByProjectile, which
			// then skips them because destroyed is already set.
			if (other.gameObject.tag == "ProjectileWizardGood") {
				GameObject.Find ("FireBallSpellExplosionSFX").GetComponent<AudioSource> ().Play ();
				Instantiate (fireBallDamageRange, mySlab.transform.position, fireBallDamageRange.transform.rotation);
				SpawnUnitsScript.fireBallGoodcollisionPoint = transform.position;
				SpawnUnitsScript.fireBallGoodcollisionPoint.y = 1f;
				SpawnUnitsScript.fireBallGoodCollision = true;
				if (enemyDetectorGoodBridge != null) {
					enemyDetectorGoodBridge.GetComponent<EnemyDetector> ().attackPowerCrystal = false;
				}
				destroyed = true;
				unitHealthFill.fillAmount = 0f;
				EvilWizard.spawnedEvilCrystals -= 1;
				SpawnUnitsScript.score += 10;
				SpawnUnitsScript.scoreDisplay.text = "Score: " + SpawnUnitsScript.score;
				destructionByProjectile ();
			}

			if (other.gameObject.tag == "FireBallDamageRangeGood" && gotCollateralDamage == false) {
				showHealthBar ();
				unitHealthFill.fillAmount -= 0.5f;
				destructionByProjectile ();
				gotCollateralDamage = true;
			}

			// Stores the knight's detector, sword collider and knight, and turns the sword
			// collider on so its swings can hit; the detector's knightScript must be set.
			if (other.gameObject.tag == "EnemyDetectorGood" && destroyed == false) {
				enemyDetectorGoodBridge = other.gameObject; 
				showHealthBar (); 
				knightSwordCollider = other.GetComponent<EnemyDetector> ().knightScript.GetComponent<Knight>().swordColliderCtrl;
				knight = other.GetComponent<EnemyDetector> ().knightScript.gameObject;
				knightSwordCollider.enabled = true;
			}


			// A hit removes 0.1 only when this crystal's row flag matches an active charger lane
			// on the knight and the sword's root isn't playing Idle. Each matching pair removes
			// 0.1, so ten single hits empty a full bar.
			if (other.name == "SwordColliderKnight" && knight != null) {

				if (rowTop02 == true && knight.GetComponent<Knight> ().chargerTop02Active == true && other.transform.root.gameObject.GetComponent<Animation> ().IsPlaying ("Idle") == false) {
					Instantiate (hitCrystalFXprefab, hitCrystalFXpos.position, Quaternion.identity);
					other.transform.root.GetComponent<Knight>().RandomSwordSFX ();
					unitHealthFill.fillAmount -= 0.1f;
				}

				if (rowTop01 == true && knight.GetComponent<Knight> ().chargerTop01Active == true && other.transform.root.gameObject.GetComponent<Animation> ().IsPlaying ("Idle") == false) {
					Instantiate (hitCrystalFXprefab, hitCrystalFXpos.position, Quaternion.identity);
					other.transform.root.GetComponent<Knight>().RandomSwordSFX ();
					unitHealthFill.fillAmount -= 0.1f;
				}

				if (rowCenter == true && knight.GetComponent<Knight> ().chargerCenterActive == true && other.transform.root.gameObject.GetComponent<Animation> ().IsPlaying ("Idle") == false) {
					Instantiate (hitCrystalFXprefab, hitCrystalFXpos.position, Quaternion.identity);
					other.transform.root.GetComponent<Knight>().RandomSwordSFX ();
					unitHealthFill.fillAmount -= 0.1f;
				}

				if (rowBottom01 == true && knight.GetComponent<Knight> ().chargerBottom01Active == true && other.transform.root.gameObject.GetComponent<Animation> ().IsPlaying ("Idle") == false) {
					Instantiate (hitCrystalFXprefab, hitCrystalFXpos.position, Quaternion.identity);
					other.transform.root.GetComponent<Knight>().RandomSwordSFX ();
					unitHealthFill.fillAmount -= 0.1f;
				}

				if (rowBottom02 == true && knight.GetComponent<Knight> ().chargerBottom02Active == true && other.transform.root.gameObject.GetComponent<Animation> ().IsPlaying ("Idle") == false) {
					Instantiate (hitCrystalFXprefab, hitCrystalFXpos.position, Quaternion.identity);
					other.transform.root.GetComponent<Knight>().RandomSwordSFX ();
					unitHealthFill.fillAmount -= 0.1f;
				}
					
			}

			// Arrow damage only lowers health here; Update's arrow branch does the breaking.
			if (other.gameObject.tag == "ArrowGood" && destroyed == false) {
				hitByGoodArcher = true;
				other.gameObject.GetComponent<ArrowScript> ().hitActive = true;
				showHealthBar ();
				unitHealthFill.fillAmount -= 0.1f;
			}
		}

		if (gameObject.tag == "Units") {
			if (other.gameObject.tag == "EnemyDetectorEvil" && destroyed == false) {
				enemyDetectorEvilBridge = other.gameObject;
				skeletonWarrior = enemyDetectorEvilBridge.GetComponent<EnemyDetectorAI> ().skeletonWarriorScript.gameObject;
				showHealthBar ();
			}

			// Each skeleton hit removes 0.1 with no lane check, then switches that sword collider
			// off so one contact counts once.
			if (other.name == "SwordColliderSkeletonWarrior") {
				Instantiate (hitCrystalFXprefab, hitCrystalFXpos.position, Quaternion.identity);
				other.transform.root.GetComponent<skeletonWarriorScript>().RandomSwordSFX ();
				unitHealthFill.fillAmount -= 0.1f;
				other.enabled = false;
			}

			if (other.gameObject.tag == "ArrowEvil" && destroyed == false) {
				hitByEvilArcher = true;
				other.gameObject.GetComponent<ArrowScript> ().hitActive = true;
				showHealthBar ();
				unitHealthFill.fillAmount -= 0.1f;
			}
		}

		// The break paths all read mySlab, so a crystal must touch a slab before it can break.
		if (other.gameObject.tag == "EvilSlabs" || other.gameObject.tag == "GoodSlabs") {
			mySlab = other.gameObject;
		}
	}


	/// <summary>
	/// Moves the single-unit destroy selector onto the hovered player crystal; OnMouseExit parks it
	/// at (0, -25, 0).
	/// </summary>
	void OnMouseEnter()
	{
		if (gameObject.tag == "Units" && Cursors.destroyButtonActive == true) {
			destroySelectorSingleUnitGO.transform.position = transform.position;
		}
	}

	void OnMouseExit()
	{
		if (gameObject.tag == "Units" && Cursors.destroyButtonActive == true) {
			destroySelectorSingleUnitGO.transform.position = new Vector3 (0, -25, 0);
		}
	}

	/// <summary>
	/// In fireball mode, clicking a crystal records its position as the fireball target and clears
	/// the selection.
	/// </summary>
	void OnMouseDown()
	{
		if (SpawnUnitsScript.fireBallSelected == true) {
			SpawnUnitsScript.enemyPositionFireballAttack = transform.position;
			SpawnUnitsScript.tappedEnemy = true;
			SpawnUnitsScript.fireBallSelected = false;
		}

		// Destroying your own crystal drops a mana pickup at height 2, then follows the usual
		// break, with Destroyed lowering the player count.
		if (Cursors.destroyButtonActive == true && gameObject.tag == "Units") {
			mySlab.GetComponent<SlabCollider> ().occupied = false;
			GetComponent<BoxCollider>().enabled = false;
			GameObject.Find ("UnitVanishGlobalSFX").GetComponent<AudioSource> ().Play ();

			StartCoroutine (hideHealthBar ());
			destroyed = true;
			Instantiate (crystalPop, explodePos.position, Quaternion.identity);
			Instantiate (blueExplosion, mySlab.transform.position, Quaternion.identity);
			Instantiate (mana, new Vector3 (transform.position.x, 2, transform.position.z), Quaternion.identity);
			destroySelectorSingleUnitGO.transform.position = new Vector3 (0, -25, 0);
			StartCoroutine (Destroyed ());
		}

	}
		
}
