/*
 * Drives one enemy snake catapult, playing spawn, idle, hit and death animations with sounds and
 * tracking health through a UI fill image. It takes damage from knight swords, friendly arrows,
 * rocks and fireballs. Trigger contacts record which board row it stands in, which slab it
 * occupies and which knight detector is engaging it. A proximity flag set from outside starts a
 * looping bite attack, and when health reaches zero a destruction coroutine frees the slab and
 * destroys the object. Clicking it while a fireball is selected hands its position to the shared
 * spawn script.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class CatapultEvil : MonoBehaviour {
	
	Animation anims;
	
	public Image unitHealthBG;

	public Image unitHealthFill;

	SlabCollider slabStadingOn;

	/// <summary>
	/// Set at the start of Destruction and checked by the attack, search and damage paths so they
	/// stop acting on a dying catapult.
	/// </summary>
	public bool destroyed;

	BoxCollider myCollider;

	public GameObject powHitUnits;

	Transform spawnPowHitPos;

	EnemyDetector knightBridge;

	int randomHitAnim;

	/// <summary>
	/// proxyAttack is a one-shot request set by the proximity trigger; Update consumes it and sets
	/// proxyAttackActive, which keeps the bite loop going and blocks target search.
	/// </summary>
	public bool proxyAttack;
	public bool proxyAttackActive;
	
	float randomProxyAttackTime;

	public CatapultEvilTargetSearch catapultEvilTargetSearchScript;

	GameObject knight;

	BoxCollider knightSwordCollider;

	public GameObject enemyDetectorGoodBridge;

	Projector shadow;

	/// <summary>
	/// Each flag is set on entering its row trigger and never cleared here; sword damage below
	/// needs a row flag to match the knight's active charger row.
	/// </summary>
	public bool rowTop02;
	public bool rowTop01;
	public bool rowCenter;
	public bool rowBottom01;
	public bool rowBottom02;

	AudioSource spawnSFX;
	AudioSource bite01SFX;
	AudioSource bite02SFX;
	AudioSource deathSFX;
	AudioSource hit01SFX;
	AudioSource hit02SFX;
	AudioSource fireBallExplodesSFX;

	int randomBiteSFXSwitcher;

	void Awake () {
		
		spawnSFX = GameObject.Find ("EvilCatapultSpawnSFX").GetComponent<AudioSource>();
		bite01SFX = GameObject.Find ("EvilCatapultBite01SFX").GetComponent<AudioSource>();
		bite02SFX = GameObject.Find ("EvilCatapultBite02SFX").GetComponent<AudioSource>();
		deathSFX = GameObject.Find ("EvilCatapultDeathSFX").GetComponent<AudioSource>();
		hit01SFX = GameObject.Find ("EvilCatapultHit01SFX").GetComponent<AudioSource>();
		hit02SFX = GameObject.Find ("EvilCatapultHit02SFX").GetComponent<AudioSource>();
		fireBallExplodesSFX = GameObject.Find ("FireBallSpellExplosionSFX").GetComponent<AudioSource>();

		spawnSFX.Play();

		// The shadow projector, target search and hit-effect spawn point are found by fixed child
		// indices 7, 5 and 9, so these lookups depend on the prefab's child order.
		shadow = transform.GetChild(7).GetComponent<Projector>();

		catapultEvilTargetSearchScript = transform.GetChild(5).GetComponent<CatapultEvilTargetSearch>();

		anims = GetComponent <Animation>();

		anims.Play("SpawnA");
		anims.PlayQueued("Idle");

		myCollider = GetComponent<BoxCollider>();

		spawnPowHitPos = transform.GetChild(9).transform;


	}

	/// <summary>
	/// Image.fillAmount is clamped to 0 to 1, so three 0.34 hits go 1 to 0.66 to 0.32 to 0, and
	/// Update then starts destruction.
	/// </summary>
	public void ReduceHealth (float damage){

		unitHealthFill.fillAmount -= damage;
	}

	void Update () {

		if (proxyAttack && !destroyed) {
			proxyAttackActive = true;
			StartCoroutine(ProxyAttack());
			// Clearing the request right after starting means one request starts one bite loop.
			proxyAttack = false;
		}

		// Destruction sets destroyed before its first yield, so this check starts it only once.
		if(unitHealthFill.fillAmount <= 0 && !destroyed){
			StartCoroutine(Destruction());
		}

		// Layer 0 is Default and layer 2 is Ignore Raycast; OnMouseDown relies on raycasts, so the
		// catapult can only be clicked while a fireball is selected.
		if(SpawnUnitsScript.fireBallSelected == true){
			gameObject.layer = 0;
		}
		
		else {
			gameObject.layer = 2;
			
		}

	}

	void RandomBiteSFX () {
		
		// Draws 1 to 4, but only 1 and 2 have a sound, so about half the bites play none.
		randomBiteSFXSwitcher = UnityEngine.Random.Range(1,5);
		
		switch (randomBiteSFXSwitcher) {
			
		case 1:
			bite01SFX.Play();
			break;
		case 2:
			bite02SFX.Play();
			break;
		}
	}

	/// <summary>
	/// Each run waits 0.5 to 1.2 seconds, bites unless the death animation is playing, then starts
	/// a fresh copy of itself; the loop ends when a run finds proxyAttackActive cleared or the
	/// catapult destroyed.
	/// </summary>
	IEnumerator ProxyAttack () {

		if(proxyAttackActive && !destroyed){
			
			randomProxyAttackTime = UnityEngine.Random.Range(0.5f, 1.2f);
			yield return new WaitForSeconds(randomProxyAttackTime);

			// check for death anim
			if(!anims.IsPlaying("Death")){
				RandomBiteSFX();
				anims.Play ("ShortAttack");
				anims.PlayQueued("Idle");
			}
		
		
		// recursive coroutine
		
			if(destroyed == true){
				yield break;
			}
			
			StartCoroutine(ProxyAttack());
		
		}
		
	}

	IEnumerator Destruction () {

		destroyed = true;


		// knightBridge is stored when a knight's detector enters; the knight is told to stop
		// targeting this catapult before it dies.
		if(knightBridge != null){
		if(knightBridge.GetComponent<EnemyDetector>().attackEvilCatapult == true){
			knightBridge.GetComponent<EnemyDetector>().attackEvilCatapult = false;
		}
		}

		// With the collider off, no further trigger damage lands; the health bar hides at once,
		// the shadow after 1 second, and the slab claim and object are released 2 seconds after
		// that.
		myCollider.enabled = false;

		unitHealthFill.enabled = false;
		unitHealthBG.enabled = false;
	
		deathSFX.Play();
		anims.Play ("Death");

		yield return new WaitForSeconds (1);
		 
		shadow.enabled = false;

		// Destroy after 2 seconds
		yield return new WaitForSeconds (2);

		if(slabStadingOn != null){
			slabStadingOn.occupied = false;
		}

		Destroy (gameObject);
	}

	public void RandomHitAnimation(){

		// Range(1,3) gives 1 or 2, picking one of two hit animations, each with its paired sound.
		randomHitAnim = UnityEngine.Random.Range(1,3);
		
		switch (randomHitAnim) {
		case 1:
			hit02SFX.Play();
			anims.Play ("Hit01");
			anims.PlayQueued("Idle");
			break;
		case 2:
			hit01SFX.Play();
			anims.Play ("Hit02");
			anims.PlayQueued("Idle");
			break;
			
			
		}
	}

	/// <summary>
	/// Same draw as RandomHitAnimation, but both cases play the arrow-hit animation; only the sound
	/// differs.
	/// </summary>
	void RandomQuickHit(){
		
		randomHitAnim = UnityEngine.Random.Range(1,3);
		
		switch (randomHitAnim) {
		case 1:
			hit02SFX.Play();
			anims.Play ("HitByArrow");
			anims.PlayQueued("Idle");
			break;
		case 2:
			hit01SFX.Play();
			anims.Play ("HitByArrow");
			anims.PlayQueued("Idle");
			break;
			
			
		}
	}

	void OnMouseDown () {
		if(SpawnUnitsScript.fireBallSelected){
			
			// Passes the tapped position to the shared spawn script and clears the selection, so
			// one tap aims one fireball.
			SpawnUnitsScript.enemyPositionFireballAttack = transform.position;
			SpawnUnitsScript.tappedEnemy = true;
			SpawnUnitsScript.fireBallSelected = false;
			
		}

	}

	void OnTriggerEnter (Collider other) {

		if(other.gameObject.tag == "RowTop02"){
			
			rowTop02 = true;
		}
		
		
		if(other.gameObject.tag == "RowTop01"){ 
			
			rowTop01 = true;
		}
		
		
		if(other.gameObject.tag == "RowCenter"){ 
			rowCenter = true;
			
		}
		
		
		if(other.gameObject.tag == "RowBottom01"){ 
		
			rowBottom01 = true;
			
		}
		
		
		if(other.gameObject.tag == "RowBottom02"){ 
			
			rowBottom02 = true;
		}




		if(other.gameObject.tag == "EnemyDetectorGood" && !destroyed){
			
			enemyDetectorGoodBridge = other.gameObject;

			// Turns on the engaging knight's sword collider so its swings can reach this
			// catapult's trigger.
			knightSwordCollider = other.GetComponent<EnemyDetector>().knightScript.GetComponent<Knight>().swordColliderCtrl;
			knight = other.GetComponent<EnemyDetector>().knightScript.gameObject;
			knightSwordCollider.enabled = true;
		}
		
		if (other.tag == "EvilSlabs") {
			
			slabStadingOn = other.GetComponent<SlabCollider>();
			
			slabStadingOn.occupied = true;
			
		}

		if(other.name == "SwordColliderKnight"){
			
			if(knight != null && knight.GetComponent<Knight>().attacking == true){
				
				// A sword counts only while the knight is attacking, its charger flag matches a
				// row this catapult has entered, and its root animation is not idle; each matching
				// row deals 0.15, so two matching rows would deal 0.30 on one contact.
				if(rowTop02 == true && knight.GetComponent<Knight>().chargerTop02Active == true && other.transform.root.gameObject.GetComponent<Animation>().IsPlaying("Idle") == false){
					
					Instantiate(powHitUnits, spawnPowHitPos.position, Quaternion.identity);
						
						other.transform.root.GetComponent<Knight>().RandomSwordSFX();
					RandomQuickHit();
					
						unitHealthFill.fillAmount -= 0.15f;
					
					
					
				}

				if(rowTop01 == true && knight.GetComponent<Knight>().chargerTop01Active == true && other.transform.root.gameObject.GetComponent<Animation>().IsPlaying("Idle") == false){
					
					Instantiate(powHitUnits, spawnPowHitPos.position, Quaternion.identity);
					
					other.transform.root.GetComponent<Knight>().RandomSwordSFX();
					RandomQuickHit();
					
					unitHealthFill.fillAmount -= 0.15f;
					
					
					
				}

				if(rowCenter == true && knight.GetComponent<Knight>().chargerCenterActive == true && other.transform.root.gameObject.GetComponent<Animation>().IsPlaying("Idle") == false){
					
					Instantiate(powHitUnits, spawnPowHitPos.position, Quaternion.identity);
					
					other.transform.root.GetComponent<Knight>().RandomSwordSFX();
					RandomQuickHit();
					
					unitHealthFill.fillAmount -= 0.15f;
					
					
					
				}

				if(rowBottom01 == true && knight.GetComponent<Knight>().chargerBottom01Active == true && other.transform.root.gameObject.GetComponent<Animation>().IsPlaying("Idle") == false){
					
					Instantiate(powHitUnits, spawnPowHitPos.position, Quaternion.identity);
					
					other.transform.root.GetComponent<Knight>().RandomSwordSFX();
					RandomQuickHit();
					
					unitHealthFill.fillAmount -= 0.15f;
					
					
					
				}
				
				if(rowBottom02 == true && knight.GetComponent<Knight>().chargerBottom02Active == true && other.transform.root.gameObject.GetComponent<Animation>().IsPlaying("Idle") == false){
					
				Instantiate(powHitUnits, spawnPowHitPos.position, Quaternion.identity);

				other.transform.root.GetComponent<Knight>().RandomSwordSFX();
				RandomQuickHit();

				unitHealthFill.fillAmount -= 0.15f;



				}

				}
			}
		
		if(other.gameObject.tag == "ArrowGood" && !destroyed){
			
			// if not in center "fire column", play animation on hit. Center anim is too fast for arrows.
			if(catapultEvilTargetSearchScript.fireSequenceActive == false){
				hit01SFX.Play();
				anims.Play ("HitByArrow");
				anims.PlayQueued("Idle");
			}
			
			
			// Flags the arrow as having hit; each arrow contact removes 0.1 of health.
			other.gameObject.GetComponent<ArrowScript>().hitActive = true;
			
			unitHealthFill.fillAmount -= 0.1f;
			
			
		}
		
		if(other.gameObject.tag == "EnemyDetectorGood"){
			
			knightBridge = other.gameObject.GetComponent <EnemyDetector>();

		}

		// A friendly fireball destroys the catapult outright and publishes the impact point at
		// height 1 for the shared spawn script to handle.
		if(other.gameObject.tag == "ProjectileWizardGood"){
			fireBallExplodesSFX.Play();
			SpawnUnitsScript.fireBallGoodcollisionPoint = transform.position;
			SpawnUnitsScript.fireBallGoodcollisionPoint.y = 1;
			SpawnUnitsScript.fireBallGoodCollision = true;
			StartCoroutine(Destruction());
		}
	}
}
