/*
 * Sequences the camera, both wizards, the UI and audio through clip-driven steps, coroutines with
 * fixed waits, and flags that Update advances every frame. Awake resets the shared static state,
 * Start caches animations and audio sources and spawns the environment effects, and Update polls
 * static flags set elsewhere (victory, defeat, restart, tutorial milestones) to start one-shot
 * sequences. A win runs the fireball and explosion, then the tally, the new-spell screen and
 * RestartLevel. A defeat runs the enemy fireball and explosion, and its restart button sets
 * restart so Update starts RestartLevel. Most of the coordination is through public static flags,
 * so the order in which they are set and cleared matters.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Drives the intro cinematic, victory and defeat sequences, WASD camera moves, tutorial tips and
/// the level reset. Many of its methods have no callers in code: the clips' animation events and
/// the UI buttons reach them by name, so renaming one breaks that link silently.
/// </summary>
public class Cinematic : MonoBehaviour {

	public Transform gameCamPos;
	public Transform gameCamPos_Lvl02;
	public GameObject mainLight;
	public GameObject wizardParent;
	public GameObject wizard;
	public GameObject evilWizard;
	public GameObject magicBallFX_BlueWiz;
	public GameObject magicBallFX_EvilWiz;
	public GameObject camFX;
	Camera mainCamera;
	public GameObject evilMystFX_Prefab;
	public GameObject goodEnvironmentSparksFX_Prefab;
	public GameObject evilEnvironmentSparksFX_Prefab;
	public GameObject fireBallGoodFX;
	public GameObject fireBallEvilFX;
	/// <summary>
	/// Read and cleared in Update; RestartLevel also clears victory once its reset is nearly done.
	/// </summary>
	public static bool victory;
	public static bool defeat;
	public GameObject spawnFX01;
	public GameObject spawnFX02;
	public GameObject fightModeScriptGO;
	public GameObject skipButtonUI;
	public Image spellBar6;
	public Image okButton_Tips;
	public Image slot01;
	public Image slot02;
	public Image slot03;
	public Image slot04;
	public Image slot05;
	public Image destroyButtonIM;
	public Text manaText;
	public bool skipButton;
	/// <summary>
	/// False during the intro: Escape then calls SkipButton instead of toggling the menu, and WASD
	/// camera moves are ignored. SkipButton or CinematicEnded sets it.
	/// </summary>
	public static bool cinematicEnded;
	public GameObject autoCrystalGoodGO;
	Transform spawningPoint;
	public Transform tips01CamPos;
	public Image arrowWorld;
	public Image arrowUI;
	public Image dialogueBG;
	public Text dialogueTitle;
	public Text dialogueText;
    /// <summary>
    /// Static, so Awake sets it back to true on every scene load. OkButtonNewSpell clears it on
    /// levels 2 and 3, and RestartLevel clears it for any level above 1.
    /// </summary>
    public static bool tipsActive = true;
	public bool skipTips;
	public static bool hasSkippedTips;
	public GameObject skipTipsButton;
	/// <summary>
	/// While true, Update starts tipDialoguesKnightMovement every frame. That coroutine returns at
	/// once when this is true, and it sets the flag itself once its 10 s tip finishes.
	/// </summary>
	public static bool tappedKnight;
	/// <summary>
	/// Refilled by tag search in Update.
	/// </summary>
	public GameObject[] blueSquaresConquered;
	public GameObject[] redSquaresConquered;
	GameObject[] clearObjects;
	GameObject[] conquerChargerUITexts;
	GameObject[] conquerChargerUIImages;
	Animation wizardAnims;
	Animation evilWizAnims;
	public Transform fireBallGoodPos;
	bool moveFireBallGood;
	bool moveFireBallEvil;
	GameObject fireBallGoodClone;
	GameObject fireBallEvilClone;
	public GameObject VictoryGoodExplosion;
	public GameObject VictoryEvilExplosion;
	/// <summary>
	/// While true, Escape does not open the menu and WASD camera moves are ignored. DefeatAnims
	/// sets it; OkButtonNewSpell and RestartLevel clear it.
	/// </summary>
	public static bool playingVictoryCinematic;
	GameObject evilMystFX_PrefabClone;
	GameObject goodEnvironmentSparksFX_PrefabClone;
	GameObject evilEnvironmentSparksFX_PrefabClone;
	public GameObject camShake;
	/// <summary>
	/// One-shot: Update spawns the transition explosion, starts RestartLevel and clears it in the
	/// same frame.
	/// </summary>
	public static bool restart;
	public Transform restartExplosionPos;
	public Image menuButton;
	public Image victoryBG;
	public Text goodSlabCountDisplay;
	/// <summary>
	/// The dial-up counters hold the values on screen while the victory tally counts. HideVictoryUI
	/// zeroes them so the next tally starts from 0.
	/// </summary>
	int slabGoodDialUp;
	public Text evilSlabCountDisplay;
	public Text extraManaCount;
	int manaDialUp;
	public Text coinCountText;
	int coinDialUp;
	public Image defeatBG;
	public Text goodSlabCountDisplay_Defeat;
	public Text evilSlabCountDisplay_Defeat;
	public Image restartButton_Defeat;
	public Text perfectText;
	public AudioSource countDialUpSFX;
	public AudioSource slabDialUpSFX;
	public AudioSource coinSFX;
	public AudioSource perfectVSFX;
	bool growPerfectActive;
	float lerpProgress;
	public Image newSpellBG;
	public Image archerSpell;
	public Text spellTitle;
	public Text spellDescription;
	public RawImage spellVideos;
	public Image okButtonVictory;
	public Image okButtonNewSpell;
	/// <summary>
	/// Start overwrites this with the AudioSources on this object. Indices 0, 2 and 3 become the
	/// dialogue sources, so at least four sources must be present.
	/// </summary>
	public AudioSource[] audioSourceList;
	AudioSource playerDialogue01;
	AudioSource enemyDialogue01;
	AudioSource enemyDialogue02;
	private string dialogueIntroText;
	public Image dialogueIntroBG;
	public Text dialogueIntroTextDisplay;
	public Text playerNameT;
	private string playerNameString;
	/// <summary>
	/// Chooses how long AnimateText keeps a finished line on screen: stayTime when true, 0.25 s
	/// otherwise. AnimateText clears it at the end.
	/// </summary>
	bool animateTextStayLonger;
	bool focalDistanceActive_shot01;
	bool focalDistanceActive_shot02;
	float focalDistTime;
	float stayTime;
	float lightIntensityTime;
	bool getDarkActive;
	bool getLitActive;
	bool defeatRestartActive;
	GameObject transExplosion;
	public Transform gameCamIsoR;
	public Transform gameCamIsoL;
	public Transform gameCamUp;
	/// <summary>
	/// The camNavigationActive flags mark a glide in progress toward a preset. The camIs flags mark
	/// arrival at the left, right or top preset. The centre preset has no arrival flag: reaching it
	/// simply clears every active flag.
	/// </summary>
	bool camNavigationActiveR;
	public bool camNavigationActiveC;
	bool camNavigationActiveL;
	bool camNavigationActiveUp;
	bool camIsL;
	bool camIsR;
	bool camIsUp;
    public Projector evilWizShadow01;
    public Transform enterEvilWizPosA;
    public Transform enterEvilWizPosB;
    /// <summary>
    /// Set on a win so that RestartLevel flies the enemy wizard back in from enterEvilWizPosA.
    /// </summary>
    bool evilWizLost;
    /// <summary>
    /// While true, Update moves the enemy wizard toward enterEvilWizPosB at 3 units per second.
    /// </summary>
    public static bool moveEvilWizard;
    public GameObject resurrectFX;
	public Image slot01Charger;
	public Image slot02Charger;
	public Image slot03Charger;
	public Image slot04Charger;
	public Image slot05Charger;
	public Image slot06Charger;
    public AudioSource energyHum;
    bool fadeOutHumSound;
    public AudioSource resurrectSFX;
    public AudioSource castSpellSFX;
    public AudioSource energyHumGoodWiz;
    bool fadeOutHumSoundGood;
    public AudioSource bigExplosion;
    public AudioSource buttonDownSFX;
    public GameObject top02RowFXSwitcher;
    public GameObject top01RowFXSwitcher;
    public GameObject centerRowFXSwitcher;
    public GameObject bottom01RowFXSwitcher;
    public GameObject bottom02RowFXSwitcher;
	public Image thankYouScreen;
	public Image thankYouCloseButton;
	public Image thankYouRestartButton;
	public Text blogLink;
	public Text twitterLink;
	bool nextTip;
	public Image okButtonTutTips;
    public GameObject menuButtonScript;
	float slider = 0.06f;
	/// <summary>
	/// autoCrystalSpawn, firstManaCollectedPrivate, knightAvailablePrivate and
	/// firstKnightSpawnedPrivate start true, and Update clears each one the first time its
	/// condition holds, so each reaction runs once per scene load.
	/// </summary>
	bool autoCrystalSpawn = true;
	bool firstManaCollectedPrivate = true;
	bool arrowActivePrivate = true;
	bool firstKnightSpawnedPrivate = true;
	bool knightAvailablePrivate = true;
	/// <summary>
	/// Guards the first enabling of enemy spawning. Whichever of OkButtonTutTips or tipDialogues02
	/// gets there first sets EvilWizard.spawn and clears this flag.
	/// </summary>
	bool firstSpawnActive = true;

	/// <summary>
	/// Static fields keep their values across scene loads, so they are reset here on every load.
	/// Without this, a reloaded scene would inherit the last run's tutorial, victory and restart
	/// state.
	/// </summary>
	void Awake () {
        FightModeScript.level = 1;
        arrowUI.enabled = false;
        SlabCollider.arrowActive = true;
        ManaPickUp.firstManaCollected = false;
        SpellButtonsUI.knightAvailable = false;
        cinematicEnded = false;
        hasSkippedTips = false;
        tipsActive = true;
        hasSkippedTips = false;
        tappedKnight = false;
        playingVictoryCinematic = false;
        restart = false;
        moveEvilWizard = false;
		skipTipsButton.GetComponent<Image>().enabled = false;
		skipTipsButton.GetComponent<Button>().enabled = false;
		// Starts with the tip dialogue box and both OK buttons hidden.
		DialogueOff ();
	}

	void Start () {
		// Start runs after every Awake, so the components cached here are ready before the first
		// Update.
		wizardAnims = wizard.GetComponent<Animation> ();
		mainCamera = camFX.GetComponent<Camera> ();
        audioSourceList = GetComponents<AudioSource> ();
        playerDialogue01 = audioSourceList [0];
        enemyDialogue01 = audioSourceList [2];
        enemyDialogue02 = audioSourceList [3];
		// The clones are kept in fields so that VictoryGoodEnvironment can destroy the evil-side
		// effects on a win.
		evilMystFX_PrefabClone = Instantiate (evilMystFX_Prefab, evilMystFX_Prefab.transform.position, evilMystFX_Prefab.transform.rotation);
		goodEnvironmentSparksFX_PrefabClone = Instantiate (goodEnvironmentSparksFX_Prefab, goodEnvironmentSparksFX_Prefab.transform.position, Quaternion.identity);
		evilEnvironmentSparksFX_PrefabClone = Instantiate (evilEnvironmentSparksFX_Prefab, evilEnvironmentSparksFX_Prefab.transform.position, Quaternion.identity);
        evilWizAnims = evilWizard.GetComponent<Animation>();
        // Both hand effects start with emission off. MagicBallOn_BlueWiz, MagicBallOn_EvilWiz and
        // magicHandFX turn them on.
        magicBallFX_BlueWiz.GetComponent<ParticleSystem>().enableEmission = false;
        magicBallFX_EvilWiz.GetComponent<ParticleSystem>().enableEmission = false;
	}

	/// <summary>
	/// Types the line one character every 0.05 s, holds it, then clears the display. For example, a
	/// 40-character line takes 2 s to type, then holds for stayTime or 0.25 s. It appends to
	/// dialogueIntroText, so that field must be empty at the start; the clearing at the end keeps
	/// it empty for the next call.
	/// </summary>
	IEnumerator AnimateText(string dialogue)
	{
		for(int i=0; i<dialogue.Length; i++){
			dialogueIntroText += dialogue[i];
			dialogueIntroTextDisplay.text = dialogueIntroText;
			yield return new WaitForSeconds(0.05f);
		}
		if (animateTextStayLonger == true) {
			yield return new WaitForSeconds (stayTime);
			dialogue = string.Empty;
			dialogueIntroText = string.Empty;
			dialogueIntroTextDisplay.text = string.Empty;
			yield return null;
		} else {
			yield return new WaitForSeconds (0.25f);
			dialogue = string.Empty;
			dialogueIntroText = string.Empty;
			dialogueIntroTextDisplay.text = string.Empty;
			yield return null;
		}
        animateTextStayLonger = false;
	}

	/// <summary>
	/// Shows the whole line at once. The dialogue methods below use this, so the stayTime and
	/// animateTextStayLonger values they set are read only by AnimateText.
	/// </summary>
	void IntroText(string dialogue){
		dialogueIntroTextDisplay.text = dialogue;
	}

	/// <summary>
	/// Starts the per-frame depth-of-field pull in Update, and introShot02 stops it. focalDistTime
	/// is never reset, so a second start carries on from where the first stopped.
	/// </summary>
	public void focalDistanceTweakShot01 (){
		focalDistanceActive_shot01 = true;
	}

    public void introResurrectFX (){
        resurrectSFX.Play();
        Instantiate(resurrectFX, wizard.transform.position, Quaternion.identity);
    }

    public void ShowIntroDialogue() {
        dialogueIntroBG.enabled = true;
        playerNameT.enabled = true;
        dialogueIntroTextDisplay.enabled = true;
    }

    public void HideIntroDialogue() {
        dialogueIntroBG.enabled = false;
        playerNameT.enabled = false;
        dialogueIntroTextDisplay.enabled = false;
    }

    public void playerIntroDialogue01 (){
		wizardAnims.Play ("IntroDialogue01");
	}

    public void playerIntroDialogue01pt2() {
        animateTextStayLonger = true;
        stayTime = 2.3f;
        ShowIntroDialogue();
        // playerNameString is filled by Update when StartScreen reports a name. Until then it is
        // null, and concatenating null with "" gives an empty label.
        playerNameT.text = "" + playerNameString;
        playerDialogue01.Play();
        IntroText("I shall defend these lands with my life!  Return to the shadows from whence you came!");
    }

	public void EnemyIntroDialogue01_pt1 (){
		ShowIntroDialogue ();
		playerNameT.text = "Asag";
		enemyDialogue01.Play ();
		evilWizAnims.Play ("IntroDialogue");
        // Queues the idle so the enemy wizard falls back to it once the dialogue clip ends.
        evilWizAnims.PlayQueued("Idle01");
        stayTime = 3f;
        animateTextStayLonger = true;
        IntroText ("You look old and weary.  The time has come for you and this world.");
	}

	public void EnemyIntroDialogue01_pt2 (){
		stayTime = 3f;
        animateTextStayLonger = true;
        IntroText ("Embrace the dark!  You know there is no other choice.");
	}

	public void EnemyIntroDialogue02 (){
		enemyDialogue02.Play ();
	}
		
	/// <summary>
	/// Advances one level without playing it. It shows spell slots 3 to 5, clears all five charge
	/// flags, leaves their charger overlays full but hidden, and gives 200 mana to each side. The
	/// board is not restarted here.
	/// </summary>
	public void SkipLevel(){
		FightModeScript.level++;
		print ("Level = " + FightModeScript.level);
		slot03.enabled = true;
		slot04.enabled = true;
		slot05.enabled = true;
		SpawnUnitsScript.chargePowerCrystalUI = false;
		slot01Charger.fillAmount = 1f;
		slot01Charger.enabled = false;
		SpawnUnitsScript.chargeKnightUI = false;
		slot02Charger.fillAmount = 1f;
		slot02Charger.enabled = false;
		SpawnUnitsScript.chargeArcherUI = false;
		slot03Charger.fillAmount = 1f;
		slot03Charger.enabled = false;
		SpawnUnitsScript.chargeEnergyBallUI = false;
		SpawnUnitsScript.chargeCatapultUI = false;
		slot04Charger.fillAmount = 1f;
		slot04Charger.enabled = false;
		slot05Charger.fillAmount = 1f;
		slot05Charger.enabled = false;
		SpawnUnitsScript.mana += 200;
		SpawnUnitsScript.evilMana += 200;
	}

	/// <summary>
	/// The victory tally, started by ShowVictoryUI. Slabs count up one every 0.15 s at 10 points
	/// each when there are fewer than 20; otherwise they jump to the total. For example, 8 slabs
	/// take about 1.45 s and add 80 points. Leftover mana adds 1 point per unit with no wait, so it
	/// lands in a single frame. Coins count up one every 0.25 s when there are fewer than 10. The
	/// OK button appears only after all of this.
	/// </summary>
	IEnumerator CountManaAndSlabs(){
		if(FightModeScript.goodSlabsConquered < 20){
			for(int i = 0; i < FightModeScript.goodSlabsConquered; i++){
				slabGoodDialUp++;
				goodSlabCountDisplay.text = "" + slabGoodDialUp;
				slabDialUpSFX.Play ();
				yield return new WaitForSeconds (0.15f);
				SpawnUnitsScript.score += 10;
				SpawnUnitsScript.scoreDisplay.text = "Score: " + SpawnUnitsScript.score;
			}
			yield return new WaitForSeconds (0.15f);
			goodSlabCountDisplay.text = "" + FightModeScript.goodSlabsConquered;
			yield return new WaitForSeconds (0.1f);
		}else{
			slabDialUpSFX.Play ();
			SpawnUnitsScript.score += 10 * FightModeScript.goodSlabsConquered;
			SpawnUnitsScript.scoreDisplay.text = "Score: " + SpawnUnitsScript.score;
			goodSlabCountDisplay.text = "" + FightModeScript.goodSlabsConquered;
		}

		// PERFECT shows when the player's count is exactly 8 on levels up to 2, 24 on level 3, or
		// 40 from level 4 on. growPerfectActive then lets Update grow the text.
		if (FightModeScript.level <= 2 && FightModeScript.goodSlabsConquered == 8) {
			perfectText.enabled = true;
			perfectVSFX.Play ();
			growPerfectActive = true;
		}
		if (FightModeScript.level == 3 && FightModeScript.goodSlabsConquered == 24) {
			perfectText.enabled = true;
			perfectVSFX.Play ();
			growPerfectActive = true;
		}
		if (FightModeScript.level >= 4 && FightModeScript.goodSlabsConquered == 40) {
			perfectText.enabled = true;
			perfectVSFX.Play ();
			growPerfectActive = true;
		}
		yield return new WaitForSeconds (0.5f); 
		// No yield in this loop: 50 mana shows +50 and adds 50 points within the same frame.
		for(int j = 0; j < SpawnUnitsScript.mana; j++){
			manaDialUp++;
			extraManaCount.text = "+" + manaDialUp;
			countDialUpSFX.Play ();
			SpawnUnitsScript.score += 1;
			SpawnUnitsScript.scoreDisplay.text = "Score: " + SpawnUnitsScript.score;
		}
		yield return new WaitForSeconds (0.25f);
		if(SpawnUnitsScript.coinsCollected < 10){
			for(int k = 0; k < SpawnUnitsScript.coinsCollected; k++){
				coinDialUp++;
				coinSFX.Play ();
				coinCountText.text = "$" + coinDialUp;
				yield return new WaitForSeconds (0.25f);
			}
		}else{
			coinSFX.Play ();
			coinCountText.text = "$" + SpawnUnitsScript.coinsCollected;
		}
			okButtonVictory.enabled = true;
	}

	/// <summary>
	/// Starts the tally coroutine, which fills in the player's slab count itself. The enemy count
	/// is written at once.
	/// </summary>
	public void ShowVictoryUI (){
		victoryBG.enabled = true;
		goodSlabCountDisplay.enabled = true;
		StartCoroutine (CountManaAndSlabs());
		evilSlabCountDisplay.enabled = true;
		evilSlabCountDisplay.text = "" + FightModeScript.evilSlabsConquered;
		extraManaCount.enabled = true;
		coinCountText.enabled = true;
	}
	/// <summary>
	/// Besides hiding the screen, this zeroes the dial-up counters and lerpProgress so the next
	/// victory tally and PERFECT growth start from zero.
	/// </summary>
	void HideVictoryUI (){
		victoryBG.enabled = false;
		goodSlabCountDisplay.enabled = false;
		evilSlabCountDisplay.enabled = false;
		okButtonVictory.enabled = false;
		extraManaCount.enabled = false;
		coinCountText.enabled = false;
		extraManaCount.text = string.Empty;
		manaDialUp = 0;
		coinCountText.text = string.Empty;
		coinDialUp = 0;
		slabGoodDialUp = 0;
		goodSlabCountDisplay.text = string.Empty;
		perfectText.enabled = false;
		lerpProgress = 0f;
	}
    /// <summary>
    /// Restarts the fade timer so that Update dims the main light from 1 to 0 over 5 s.
    /// </summary>
    public void GetDark (){
        lightIntensityTime = 0f;
        getDarkActive = true;
    }

	public void ShowDefeatUI(){
		defeatBG.enabled = true;
		goodSlabCountDisplay_Defeat.enabled = true;
		goodSlabCountDisplay_Defeat.text = "" + FightModeScript.goodSlabsConquered;
		evilSlabCountDisplay_Defeat.enabled = true;
		evilSlabCountDisplay_Defeat.text = "" + FightModeScript.evilSlabsConquered;
		restartButton_Defeat.enabled = true;
	}

	/// <summary>
	/// Level goes back to 1 before the Start scene loads; Awake also sets it to 1 on the next load.
	/// </summary>
	public void CloseButtonThankYou() {
		FightModeScript.level = 1;
		SceneManager.LoadScene ("Start");
	}

	void HideDefeatUI (){
		defeatBG.enabled = false;
		goodSlabCountDisplay_Defeat.enabled = false;
		evilSlabCountDisplay_Defeat.enabled = false;
		restartButton_Defeat.enabled = false;
	}

	/// <summary>
	/// Restart after a defeat. The light fades back up over 5 s. Setting restart makes the next
	/// Update spawn the transition explosion and start RestartLevel. defeatRestartActive lets
	/// RestartLevel destroy that explosion after the camera resets.
	/// </summary>
	public void RestartButton_Defeat (){
		HideThankYouUI ();
        bigExplosion.Play();
        lightIntensityTime = 0f;
        // Stops any dimming still running, so that the two fades do not both write the light
        // intensity.
        getDarkActive = false;
        getLitActive = true;
        restart = true;
        // HideWizard moved the wizard far below the board after its death, so it is put back at
        // its board position here.
        wizard.transform.position = new Vector3(-10.257f, 2.435f, -0.286f);
        HideDefeatUI();
        // Fades the enemy's hum through Update instead of cutting it off.
        MagicBallOff_EvilWiz();
        defeatRestartActive = true;
	}

	void ShowNewSpellUI(){
		newSpellBG.enabled = true;
		spellTitle.enabled = true;
		spellDescription.enabled = true;
		okButtonNewSpell.enabled = true;
		spellVideos.enabled = true;
		archerSpell.enabled = true;
	}
	
	void HideNewSpellUI(){
		newSpellBG.enabled = false;
		archerSpell.enabled = false;
		spellTitle.enabled = false;
		spellDescription.enabled = false;
		okButtonNewSpell.enabled = false;
		spellVideos.enabled = false;
	}

	void ShowThankYouUI(){
		thankYouScreen.enabled = true;
		thankYouCloseButton.enabled = true;
		thankYouRestartButton.enabled = true;
		blogLink.enabled = true;
		twitterLink.enabled = true;
	}
	
	void HideThankYouUI (){
		thankYouScreen.enabled = false;
		thankYouCloseButton.enabled = false;
		thankYouRestartButton.enabled = false;
		blogLink.enabled = false;
		twitterLink.enabled = false;
	}

	/// <summary>
	/// Second victory step: the tally screen gives way to the new-spell screen, and
	/// NewSpells.setNewSpellIconActive is raised.
	/// </summary>
	public void OkButtonVictory(){ 
        buttonDownSFX.Play();
        HideVictoryUI();
        NewSpells.setNewSpellIconActive = true;
        ShowNewSpellUI();
        wizardAnims.Play("Idle01");
	}
	
	/// <summary>
	/// Last victory step. Clearing playingVictoryCinematic lets WASD and Escape work again. The
	/// five row switchers are set, the camera moves to the level 2 view on levels 2 and 3, and
	/// RestartLevel runs with evilWizLost set, so the enemy wizard flies back in.
	/// </summary>
	public void OkButtonNewSpell(){
        buttonDownSFX.Play();
        playingVictoryCinematic = false;
        HideNewSpellUI();
		top02RowFXSwitcher.GetComponent<ConqueredRowFX>().switcher = true;
		top01RowFXSwitcher.GetComponent<ConqueredRowFX>().switcher = true;
		centerRowFXSwitcher.GetComponent<ConqueredRowFX>().switcher = true;
		bottom01RowFXSwitcher.GetComponent<ConqueredRowFX>().switcher = true;
		bottom02RowFXSwitcher.GetComponent<ConqueredRowFX>().switcher = true;
		if (FightModeScript.level == 2 || FightModeScript.level == 3) {
			transform.position = gameCamPos_Lvl02.position;
			transform.rotation = gameCamPos_Lvl02.rotation;
			tipsActive = false;
		}
		evilWizShadow01.enabled = true;
		evilWizLost = true;
		StartCoroutine (RestartLevel());
	}

	public void OkButtonTips(){
        buttonDownSFX.Play();
        DialogueOff ();
    }

    /// <summary>
    /// The 0.3 s wait times the fireball spawn against the cast clip. Update then moves the clone
    /// until it passes x 8.72.
    /// </summary>
    private IEnumerator VictoryGoodAnims(){
        spellBarOff();
        wizardAnims.Play("VictoryFireball");
        yield return new WaitForSeconds(0.3f);
        fireBallGoodClone = Instantiate(fireBallGoodFX, fireBallGoodPos.position, fireBallGoodFX.transform.rotation);
        moveFireBallGood = true;
        wizardAnims.PlayQueued("VictoryLoop");
    }
    /// <summary>
    /// Locks input through playingVictoryCinematic and hides the spell bar and arrow. After 0.45 s
    /// it fires the enemy fireball, stops enemy spawning and idles, and lets Update move the
    /// fireball toward the player.
    /// </summary>
    private IEnumerator DefeatAnims(){
        playingVictoryCinematic = true;
        spellBarOff();
        arrowUI.enabled = false;
        yield return new WaitForSeconds(0.45f);
        fireBallEvilClone = Instantiate(fireBallEvilFX, fireBallEvilFX.transform.position, fireBallEvilFX.transform.rotation);
        evilWizAnims.Play("FireBall_Center");
        evilWizAnims.PlayQueued("VictoryLoop");
        evilWizard.GetComponent<EvilWizard>().spawn = false;
        evilWizard.GetComponent<EvilWizard>().startIdles = false;
        moveFireBallEvil = true;
    }

	private void cameraShake(){
		camShake.GetComponent<Animation> ().Play ("shakeNormal");
	}
	/// <summary>
	/// The null checks cover clones already destroyed; a destroyed Unity object compares equal to
	/// null.
	/// </summary>
	private void VictoryGoodEnvironment(){
		if(evilEnvironmentSparksFX_PrefabClone != null){
			Destroy(evilEnvironmentSparksFX_PrefabClone);
		}
		if(evilMystFX_PrefabClone != null){
			Destroy(evilMystFX_PrefabClone);		
		}
	}
	private void VictoryFinalShot(){
		GetComponent<Animation>().Play("VictoryFinalShot");
	}
	private void DefeatFinalShot(){
		GetComponent<Animation>().Play("DefeatFinalShot");
	}
    /// <summary>
    /// Moves the wizard far below the board 0.5 s after its death clip starts. RestartButton_Defeat
    /// puts it back.
    /// </summary>
    IEnumerator HideWizard (){
		yield return new WaitForSeconds (0.5f);
        wizard.transform.position = new Vector3(-20,-50, 0);
	}
	void Update () {
        // The saved name is read once each time StartScreen raises enteredName, and the flag is
        // then cleared.
        if (StartScreen.enteredName == true) {
            playerNameString = PlayerPrefs.GetString("Name");
            StartScreen.enteredName = false;
        }
        // Once the cinematic has ended, Escape toggles the menu unless a victory or defeat
        // sequence is playing. During the intro, Escape skips it.
        if (cinematicEnded == true) {
            if (playingVictoryCinematic == false){
                if (Input.GetKeyDown(KeyCode.Escape)) {
                    menuButtonScript.GetComponent<MenuButton>().toggleMenu(); 
                }
            }           
        }else {
            if (Input.GetKeyDown(KeyCode.Escape)) {
                SkipButton();
            }
        }

		if (growPerfectActive) {
			lerpProgress += Time.deltaTime * 5f;
			// At 5 per second, the PERFECT text grows from size 0 to 70 over about 0.2 s.
			// HideVictoryUI resets lerpProgress for the next victory.
			perfectText.fontSize = (int) Mathf.Lerp (0f, 70f, lerpProgress);
			if (lerpProgress >= 1){
				growPerfectActive = false;
			}
		}
			
        //sound fade out
        if (fadeOutHumSound == true){
            // Volume drops by 1 per second, so a full-volume hum fades in about 1 s. The source is
            // stopped once the volume reaches 0.
            if(energyHum.volume > 0){
                energyHum.volume -= 1 * Time.deltaTime;
            }else{
                energyHum.Stop();
                fadeOutHumSound = false;
            }
        }
        if (fadeOutHumSoundGood == true){
            if(energyHumGoodWiz.volume > 0){
                energyHumGoodWiz.volume -= 1 * Time.deltaTime;
            }else{
                energyHumGoodWiz.Stop();
                fadeOutHumSoundGood = false;
            }
        }

        //evil wiz end game descent
        if (moveEvilWizard == true){
            // MoveTowards lands exactly on the target, so the equality test fires on arrival. The
            // wizard then plays Land, followed by CastSpell.
            evilWizard.transform.position = Vector3.MoveTowards(evilWizard.transform.position, enterEvilWizPosB.position, Time.deltaTime*3);
            if(evilWizard.transform.position == enterEvilWizPosB.position){
                evilWizAnims.Play("Land");
                evilWizAnims.PlayQueued("CastSpell");
                moveEvilWizard = false;
            }
        }
        if (playingVictoryCinematic == false) {
            if (cinematicEnded == true){
            // W always heads for the top preset unless the camera is already there.
            if (Input.GetKeyDown("w")){
                if (camIsUp == false){
                    camNavigationActiveC = false;
                    camNavigationActiveUp = true;
                    camNavigationActiveL = false;
                    camNavigationActiveR = false;
                }
            }
            // A returns to centre from the right preset or from a rightward glide; otherwise it
            // glides left. It is ignored while the camera is already left, gliding left or gliding
            // to centre.
            if (Input.GetKeyDown("a")){
                if (camNavigationActiveL == false){
                    if (camNavigationActiveC == false){
                        if (camIsL == false){
                            if ((camNavigationActiveR == true) || camIsR == true){
                                camNavigationActiveC = true;
                                camNavigationActiveUp = false;
                                camNavigationActiveL = false;
                                camNavigationActiveR = false;
                            }else{
                                camNavigationActiveL = true;
                                camNavigationActiveUp = false;
                                camNavigationActiveR = false;
                            }
                        }
                    }
                }
            }
            // S always glides back to centre, cancelling any other glide.
            if (Input.GetKeyDown("s")){
                camNavigationActiveC = true;
                camNavigationActiveUp = false;
                camNavigationActiveL = false;
                camNavigationActiveR = false;
            }

            // D mirrors A: from the left preset or a leftward glide it returns to centre;
            // otherwise it glides right.
            if (Input.GetKeyDown("d")){
                if (camNavigationActiveR == false){
                    if (camNavigationActiveC == false){
                        if (camIsR == false){
                            if (camNavigationActiveL == true || camIsL == true){
                                camNavigationActiveC = true;
                                camNavigationActiveUp = false;
                                camNavigationActiveL = false;
                                camNavigationActiveR = false;
                            }else{
                                camNavigationActiveR = true;
                                camNavigationActiveL = false;
                                camNavigationActiveUp = false;
                                camNavigationActiveC = false;
                            }
                        }
                    }
                }
            }

            // Position moves at a fixed 11 units per second while rotation eases in by Lerp. The
            // glide ends when both match. Quaternion == allows tiny differences, so the eased
            // rotation does count as arrived.
            if (camNavigationActiveL == true) {
                camIsR = false;
                camIsUp = false;
                transform.position = Vector3.MoveTowards (transform.position, gameCamIsoL.position, 11 * Time.deltaTime);
                transform.rotation = Quaternion.Lerp (transform.rotation, gameCamIsoL.rotation, Time.deltaTime * 5.5f);
                if (transform.position == gameCamIsoL.position && transform.rotation == gameCamIsoL.rotation) {
                    camNavigationActiveL = false;
                    camIsL = true;
                }
            }
            // The centre glide is faster than the others: 13 units per second, with a rotation
            // factor of 8.
            if (camNavigationActiveC == true) {
                camIsR = false;
                camIsL = false;
                camIsUp = false;
                transform.position = Vector3.MoveTowards (transform.position, gameCamPos.position, 13 * Time.deltaTime);
                transform.rotation = Quaternion.Lerp (transform.rotation, gameCamPos.rotation, Time.deltaTime * 8);
                if (transform.position == gameCamPos.position && transform.rotation == gameCamPos.rotation) {
                    camNavigationActiveUp = false;
                    camNavigationActiveL = false;
                    camNavigationActiveC = false;
                    camNavigationActiveR = false;
                }
            }
            if (camNavigationActiveR == true) {
                camIsL = false;
                camIsUp = false;
                transform.position = Vector3.MoveTowards (transform.position, gameCamIsoR.position, 11 * Time.deltaTime);
                transform.rotation = Quaternion.Lerp (transform.rotation, gameCamIsoR.rotation, Time.deltaTime * 5.5f);
                if (transform.position == gameCamIsoR.position && transform.rotation == gameCamIsoR.rotation) {
                    camNavigationActiveR = false;
                    camIsR = true;
                }
            }
            if (camNavigationActiveUp == true) {
                camIsL = false;
                camIsR = false;
                transform.position = Vector3.MoveTowards (transform.position, gameCamUp.position, 11 * Time.deltaTime);
                transform.rotation = Quaternion.Lerp (transform.rotation, gameCamUp.rotation, Time.deltaTime * 5.5f);
                if (transform.position == gameCamUp.position && transform.rotation == gameCamUp.rotation) {
                    camNavigationActiveUp = false;
                    camIsUp = true;
                }
            }
        }
        }

            //lighting reset for restart end game sequence
            if (getDarkActive == true) {
                // t grows by a fifth of the elapsed seconds, so the fade takes 5 s; after 2.5 s
                // the intensity is 0.5. Lerp clamps t at 1, so the intensity reaches exactly 0 and
                // the fade stops.
                lightIntensityTime += (Time.deltaTime / 5);
                mainLight.GetComponent<Light>().intensity = Mathf.Lerp(1f, 0f, lightIntensityTime);
                if (mainLight.GetComponent<Light>().intensity == 0f){
                    getDarkActive = false;
                }
            }

            if (getLitActive == true) {
                lightIntensityTime += (Time.deltaTime / 5);
                mainLight.GetComponent<Light>().intensity = Mathf.Lerp(0f, 1f, lightIntensityTime);
                if (mainLight.GetComponent<Light>().intensity == 1f) {
                    getLitActive = false;
                }
            }

                //depth focal length shot one
			if (focalDistanceActive_shot01 == true) {
				// focalLength goes from 1.75 to 5 over 6 s, then holds at 5 for as long as the
				// flag stays set.
				focalDistTime += (Time.deltaTime / 6);
				camFX.GetComponent<DepthOfField>().focalLength = Mathf.Lerp (1.75f, 5f, focalDistTime);
			}


			//fireball end game animation
			if(moveFireBallGood == true && fireBallGoodClone != null){
				// Vector3.left/10*100 is 10 units per second along the clone's own left axis, so
				// the clone's rotation sets the world direction. The hit is detected when world x
				// reaches 8.72.
				fireBallGoodClone.transform.Translate(Vector3.left/10 * 100 * Time.deltaTime);
                if(fireBallGoodClone.transform.position.x >= 8.72f && fireBallGoodClone != null){
                    evilWizard.GetComponent<EvilWizard>().spawn = false;
                    evilWizard.GetComponent<EvilWizard>().startIdles = false;
                    bigExplosion.Play();
                    evilWizard.GetComponent<Animation>().Play("Death");
                    evilWizShadow01.enabled = false;
					ClearUnitsAndSlabs();
					Instantiate(VictoryGoodExplosion, VictoryGoodExplosion.transform.position, Quaternion.identity);
					Destroy(fireBallGoodClone);
					moveFireBallGood = false;
				}
            }

            if (moveFireBallEvil == true && fireBallEvilClone != null){
                fireBallEvilClone.transform.Translate(Vector3.left/10 * 100 * Time.deltaTime);
                // The enemy fireball counts as a hit once world x drops to -9.36 or less. The
                // wizard's death clip plays and HideWizard removes it from view.
                if(fireBallEvilClone.transform.position.x <= -9.36f && fireBallEvilClone != null){
                    bigExplosion.Play();
                    wizardAnims.Play("Death");
                    ClearUnitsAndSlabs();
                    StartCoroutine(HideWizard());
                    Instantiate(VictoryEvilExplosion, VictoryEvilExplosion.transform.position, Quaternion.identity);
                    Destroy(fireBallEvilClone);
                    moveFireBallEvil = false;
                }
            }
			//Update arrays
			if (victory != true || defeat != true) {
				// Full tag searches run every frame and rebuild both arrays.
				blueSquaresConquered = GameObject.FindGameObjectsWithTag ("GoodSlabs");
				redSquaresConquered = GameObject.FindGameObjectsWithTag ("EvilSlabs");
            }
			//Player wins Cinematic
			if (victory == true) {
                // victory and defeat are one-shot triggers set by FightModeScript. They are
                // cleared here so the sequence starts only once.
                menuButton.enabled = false;
				GetComponent<Animation> ().Play ("VictoryLvl01");
				StartCoroutine (VictoryGoodAnims ());
				victory = false;
            }
			//Player loses Cinematic
			if (defeat == true) {
                menuButton.enabled = false;
				GetComponent<Animation> ().Play ("DefeatLvl01");
				StartCoroutine (DefeatAnims ());
				defeat = false;
			}
			// Once the first Power Crystal is selected while tips are on, the pointer arrow is
			// hidden.
			if (SpellButtonsUI.firstPowerCrystalSelected == true && tipsActive == true) {
				arrowUI.enabled = false;
            }
			if (SpellButtonsUI.knightTipST == true) {
				arrowUI.enabled = false;
				SpellButtonsUI.knightTipST = false;
			}
			// The skip button stays usable until the cinematic ends, then is hidden once.
			if(cinematicEnded == true && autoCrystalSpawn == true){
                skipButtonUI.GetComponent<Image>().enabled = false;
                skipButtonUI.GetComponent<Button>().enabled = false;
                autoCrystalSpawn = false;
            }
			// Each tutorial milestone raised by another script starts its tip coroutine once,
			// guarded by the matching private latch.
			if(ManaPickUp.firstManaCollected == true && firstManaCollectedPrivate == true){
				StartCoroutine (tipDialogues02 ());
				firstManaCollectedPrivate = false;
			}
			if(SpellButtonsUI.knightAvailable == true && knightAvailablePrivate == true){
				StartCoroutine (tipDialogues03 ());
                knightAvailablePrivate = false;
            }
            if(SlabCollider.firstKnightSpawned == true && firstKnightSpawnedPrivate == true){
                StartCoroutine(tipDialoguesKnightMovement());
                firstKnightSpawnedPrivate = false;

            }
            if (tappedKnight == true) {
                StartCoroutine(tipDialoguesKnightMovement());
            }
            // The transition explosion is kept in transExplosion so that RestartLevel can destroy
            // it after a defeat restart.
            if (restart == true) {
                transExplosion = Instantiate(VictoryGoodExplosion, restartExplosionPos.position, Quaternion.identity); 
				StartCoroutine (RestartLevel());
                restart = false;
            }
    }
	/// <summary>
	/// Destroys the root object of every ClearObjects-tagged object, so the tag may sit on a child.
	/// It also hides every charger overlay and resets the enemy crystal and archer counters.
	/// Destroy takes effect at the end of the frame, so the found objects still exist while the
	/// loop runs.
	/// </summary>
	void ClearUnitsAndSlabs(){
		clearObjects = GameObject.FindGameObjectsWithTag ("ClearObjects");
		for (int i = 0; i < clearObjects.Length; i++) {
			Destroy (clearObjects [i].transform.root.gameObject);
		}
		conquerChargerUITexts = GameObject.FindGameObjectsWithTag("ChargerUIText");
		for(int i = 0; i < conquerChargerUITexts.Length; i++){
			conquerChargerUITexts [i].GetComponent<Text> ().enabled = false;
		}
		conquerChargerUIImages = GameObject.FindGameObjectsWithTag ("ChargerUIImage");
		for (int i = 0; i < conquerChargerUIImages.Length; i++) {
			conquerChargerUIImages [i].GetComponent<Image> ().enabled = false;
		}
		EvilWizard.spawnedEvilCrystals = 0;
		EvilWizard.archersSpawned = 0;

	}
	/// <summary>
	/// Timeline from the start: at 0 s the final-slab flags are cleared; at 0.3 s the enemy wizard
	/// flies in if it lost; at 0.7 s the camera snaps to the game view and the wizard casts; at 1.4
	/// s mana is set to 50 for each side and the chargers and slab state are reset; at 4.4 s the
	/// spell bar and level tip appear; at 9.4 s enemy spawning resumes.
	/// </summary>
	IEnumerator RestartLevel(){
        evilWizard.GetComponent<EvilWizard>().checkForConqueredRowCases = 1;
        FightModeScript.top02FinalSlab = false;
        FightModeScript.top01FinalSlab = false;
        FightModeScript.centerFinalSlab = false;
        FightModeScript.bottom01FinalSlab = false;
        FightModeScript.bottom02FinalSlab = false;

        yield return new WaitForSeconds (0.3f);
        //evil wiz return anim
        if (evilWizLost == true) {
                evilWizAnims.Play("Levitate");
                evilWizard.transform.position = enterEvilWizPosA.position;
                moveEvilWizard = true;
                evilWizLost = false;
        }
        yield return new WaitForSeconds (0.4f);

        //game camera
        this.transform.position = gameCamPos.position;
        this.transform.rotation = gameCamPos.rotation;
        // The snap already puts the camera at gameCamPos. Setting the centre glide flag makes the
        // next Update clear camIsL, camIsR and camIsUp, so WASD starts again from centre.
        camNavigationActiveC = true;

        
        if (defeatRestartActive == true && transExplosion != null){
            Destroy(transExplosion);
            defeatRestartActive = false;
        }
        castSpellSFX.Play();
        wizardAnims.Play ("CastSpell");
		wizardAnims.PlayQueued ("Idle01");
		evilWizard.GetComponent<EvilWizard> ().startIdles = true;
		ClearUnitsAndSlabs();

		yield return new WaitForSeconds(0.7f);

		// The tutorial and the enemy's first-spawn handling apply only to level 1.
		if(FightModeScript.level > 1){
			tipsActive = false;
			EvilWizard.firstUnitSpawn = false;
		}
		//Initialize Magic properties after spawning magic pos
		EvilWizard.spawnedEvilCrystals = 0;
		EvilWizard.spawnedSkeletons = 0;
		SpawnUnitsScript.mana = 50;
		SpawnUnitsScript.evilMana = 50;
		SpawnUnitsScript.manaDisplayUI.text = "" + SpawnUnitsScript.mana;
		SpawnUnitsScript.chargePowerCrystalUI = false;
		slot01Charger.fillAmount = 1f;
		slot01Charger.enabled = false;
		SpawnUnitsScript.chargeKnightUI = false;
		slot02Charger.fillAmount = 1f;
		slot02Charger.enabled = false;
		SpawnUnitsScript.chargeArcherUI = false;
		slot03Charger.fillAmount = 1f;
		slot03Charger.enabled = false;
		SpawnUnitsScript.chargeEnergyBallUI = false;
		SpawnUnitsScript.chargeCatapultUI = false;
		slot04Charger.fillAmount = 1f;
		slot04Charger.enabled = false;
		slot05Charger.fillAmount = 1f;
		slot05Charger.enabled = false;

		// Puts the slab state back to its idle values: no evil blocks deployed, aSlabAppears at 0
		// and the slab animation marked complete.
		SlabScript.evilBlocksDeployed = false;
		SlabScript.aSlabAppears = 0;
		SlabScript.animComplete = true;

		yield return new WaitForSeconds (3f);
		victory = false;
		spellBarOn ();
		// Levels 2 and 3 each show a one-line tip with the plain OK button. Other levels show
		// none.
		if (FightModeScript.level == 2) {
			DialogueOn02 ();
			okButton_Tips.enabled = true;
			level02Tip ();
		}
		if (FightModeScript.level == 3) {
			DialogueOn02 ();
			okButton_Tips.enabled = true;
			level03Tip ();
		}
		playingVictoryCinematic = false;
		yield return new WaitForSeconds (5f);
		EvilWizard.hitRestart = true;
        evilWizard.GetComponent<EvilWizard>().spawn = true;
	}

	void VictoryAnimEvent(){
		
	}

	/// <summary>
	/// Runs 2 s after the cinematic ends, whether skipped or finished. Unless tips were skipped, it
	/// shows the skip-tips button and starts the first tip.
	/// </summary>
	IEnumerator TipsDialogueOn(){
        yield return new WaitForSeconds(2);
        dialogueBG.enabled = true;
        dialogueTitle.enabled = true;
        dialogueText.enabled = true;
        okButtonTutTips.enabled = true;
           if (skipTips == false) {
				skipTipsButton.GetComponent<Image> ().enabled = true;
				skipTipsButton.GetComponent<Button> ().enabled = true;
				StartCoroutine (tipDialogues01 ());
			}
	}

	/// <summary>
	/// The slots shown follow the level: slots 1 and 2 always, slot 3 from level 2, slot 4 from
	/// level 3, and slot 5 from level 4.
	/// </summary>
	public void spellBarOn(){
		SpawnUnitsScript.scoreDisplay.enabled = true;
		spellBar6.enabled = true;
		slot01.enabled = true;
		slot02.enabled = true;
		destroyButtonIM.enabled = true;
		if (FightModeScript.level >= 2) {
			slot03.enabled = true;
		}
		if(FightModeScript.level >= 3){
			slot04.enabled = true;
		}
		if(FightModeScript.level >= 4){
			slot05.enabled = true;
		}
		manaText.enabled = true; 
        menuButton.enabled = true;
	}
	void spellBarOff(){
		spellBar6.enabled = false;
		slot01.enabled = false;
		slot02.enabled = false;
		slot03.enabled = false;
		slot04.enabled = false;
		slot05.enabled = false;
		manaText.enabled = false;
		destroyButtonIM.enabled = false;
	}
	IEnumerator tipDialogues (float time){
		if (skipTips == false) {
			yield return new WaitForSeconds (time);
			GetComponent<Animation> ().Play ("Tips01");
		}
	}

	/// <summary>
	/// Closes the tip. The first press also enables enemy spawning, unless tipDialogues02 has
	/// already done so.
	/// </summary>
	public void OkButtonTutTips () {
		DialogueOff ();
		StopCoroutine (tipDialogues01 ());
		StopCoroutine (tipDialogues02 ());
		StopCoroutine (tipDialogues03 ());
        StopCoroutine (tipDialoguesKnightMovement());
        if (firstSpawnActive == true) {
            evilWizard.GetComponent<EvilWizard>().spawn = true;
            firstSpawnActive = false;
        }
	}
	/// <summary>
	/// Sets the first tip text and shows the spell bar and pointer arrow. The skipTips check after
	/// the wait covers a skip pressed during that frame.
	/// </summary>
	IEnumerator tipDialogues01 (){
	// show arrow for first crystal tap
	if (skipTips == false) {
		yield return new WaitForSeconds (0f);
			if(skipTips == true){
				yield break;
			}
		dialogueText.text = "Use Power Crystals to collect mana.";	
		spellBarOn();
		arrowUI.enabled = true;	
		}
	}
    /// <summary>
    /// Started once, on the first mana pickup. After 5.5 s it enables enemy spawning if no OK press
    /// has done so already.
    /// </summary>
    IEnumerator tipDialogues02 (){
        if (skipTips == false) {
            okButtonTutTips.enabled = true;
			DialogueOn02 ();
		dialogueText.text = "Keep it up!  Spawn a Knight with 100 mana.";
            yield return new WaitForSeconds(5.5f);
			if(skipTips == true){
				yield break;
			}
            if(firstSpawnActive == true){
                evilWizard.GetComponent<EvilWizard>().spawn = true;
                firstSpawnActive = false;
            }
			if(skipTips == true){
				yield break;
			}
        }
    }
	/// <summary>
	/// Started once, when a knight first becomes affordable. It points the arrow at the knight slot
	/// and explains placement and removal.
	/// </summary>
	IEnumerator tipDialogues03 (){
		if (skipTips == false) {
			okButtonTutTips.enabled = true;
			DialogueOn02 ();
			arrowUI.enabled = true;
			arrowUI.gameObject.GetComponent<Animation> ().Play ("Arrow02");
			dialogueText.text = "Nice! Spawn the Knight on a clear path towards red squares.  With the 'X' icon you can remove units if needed.";
			yield return new WaitForSeconds (7f);
			if(skipTips == true){
					yield break;
				}
		}
	}
	/// <summary>
	/// After 10 s, unless tips were skipped, it closes the dialogue, hides the skip-tips button,
	/// shows the menu button and sets tappedKnight, so any later start returns at once.
	/// </summary>
	IEnumerator tipDialoguesKnightMovement (){
		if (skipTips == false) {
			if (tappedKnight == false) {
				okButtonTutTips.enabled = true;
				DialogueOn02 ();
				dialogueText.text = "The Knight will conquer enemy squares.  Conquer them all to win.";
				yield return new WaitForSeconds (10f);
				if (skipTips == true) {
					yield break;
				} else {
					tappedKnight = true;
					DialogueOff ();
					skipTipsButton.GetComponent<Image> ().enabled = false;
					skipTipsButton.GetComponent<Button> ().enabled = false;
					menuButton.enabled = true;
				}
			}
		}
	}
	void level02Tip () {
			DialogueOn02 ();
			dialogueText.text = "Use WASD keys to move the camera and get a better view.";
	}
	void level03Tip () {
			DialogueOn02 ();
			dialogueText.text = "Use keys '1' to '6' to select spells quicker.  The 'x' key selects the destroy spell button.";
	}
	void level04Tip (){
		DialogueOn02 ();
		dialogueText.text = "The more Power Crystals you have, the more mana you can collect.";
	}
	/// <summary>
	/// Shows only the box, title and text. Callers enable whichever OK button they need.
	/// </summary>
	void DialogueOn02(){
		dialogueBG.enabled = true;
		dialogueTitle.enabled = true;
		dialogueText.enabled = true;
	}
	/// <summary>
	/// Hides both OK buttons along with the box, so the next tip must enable its own.
	/// </summary>
	public void DialogueOff(){
		dialogueBG.enabled = false;
		dialogueTitle.enabled = false;
		dialogueText.enabled = false;
		okButton_Tips.enabled = false;
		okButtonTutTips.enabled = false;
	}

	void introShot02(){	
	GetComponent<Animation> ().Play ("Take01");
	// Ends the shot-one focus pull started by focalDistanceTweakShot01.
	focalDistanceActive_shot01 = false;
	}

	void JumpToEvilWizShot(){
		HideIntroDialogue ();
		GetComponent<Animation> ().Play ("Take02");
		camFX.GetComponent<DepthOfField>().focalLength = 2.16f;
		camFX.GetComponent<SunShafts> ().enabled = false;
	}

	/// <summary>
	/// Shows only spell slots 1 and 2 and the mana text, and enables enemy spawning at once instead
	/// of waiting for the tutorial.
	/// </summary>
	public void SkipTipButton(){
		GameObject.Find ("ButtonDownSFX_GO").GetComponent<AudioSource> ().Play ();
		skipTips = true;
		hasSkippedTips = true;
		DialogueOff ();
		spellBar6.enabled = true;
		slot01.enabled = true;
		slot02.enabled = true;
		manaText.enabled = true;
		skipTipsButton.GetComponent<Image> ().enabled = false;
		skipTipsButton.GetComponent<Button> ().enabled = false;
        evilWizard.GetComponent<EvilWizard>().spawn = true;
        menuButton.enabled = true;
	}

    /// <summary>
    /// Jumps straight to gameplay. It stops the camera clip and all character animations, snaps to
    /// gameCamPos with a field of view of 65, and turns off depth of field and sun shafts. It also
    /// stops every dialogue, hum and resurrect sound, forces SlabScript.animComplete true, and
    /// starts TipsDialogueOn, just as CinematicEnded does.
    /// </summary>
    public void SkipButton(){
        buttonDownSFX.Play();
        magicBallFX_BlueWiz.GetComponent<ParticleSystem>().enableEmission = false;
        magicBallFX_EvilWiz.GetComponent<ParticleSystem>().enableEmission = false;
        GetComponent<Animation>().Stop();
		transform.position = gameCamPos.position;
		transform.rotation = gameCamPos.rotation;
		// Replaces the rotation copied above with a fixed pitch and zero yaw and roll.
		GetComponent<Transform> ().eulerAngles = new Vector3 (43.3132f, 0, 0);
		skipButton = true;
		wizardParent.GetComponentInChildren<Animation> ().Stop ();
		wizard.GetComponent<Animation> ().Play ("CastSpell02");
		wizard.GetComponent<WizardCollisions>().activeIdleCycle = true;
		mainCamera.fieldOfView = 65;
		camFX.GetComponent<DepthOfField>().enabled = false;
		camFX.GetComponent<SunShafts> ().enabled = false;
        if(SlabScript.animComplete == false){
            SlabScript.animComplete = true;
        }
        StartCoroutine(TipsDialogueOn());
        HideIntroDialogue();
        playerDialogue01.Stop();
        enemyDialogue01.Stop();
        enemyDialogue02.Stop();
        energyHum.Stop();
        energyHumGoodWiz.Stop();
        resurrectSFX.Stop();
        cinematicEnded = true;
    }

	void CameraMotion(){
	}
	void SetTransform(float setx, float sety, float setz){
		this.transform.position = new Vector3 (setx, sety, setz);
	}

	void Shot03(){
		HideIntroDialogue ();
		mainCamera.fieldOfView = 65;
		skipButtonUI.GetComponent<Image>().enabled = false;
		camFX.GetComponent<DepthOfField>().enabled = false;
		GetComponent<Animation> ().Play ("Take03");
	}

    void MagicBallOn_BlueWiz (){
        energyHumGoodWiz.Play();
        magicBallFX_BlueWiz.GetComponent<ParticleSystem>().enableEmission = true;
    }
    /// <summary>
    /// Turns off the particles at once and lets Update fade the hum over about 1 s.
    /// </summary>
    void MagicBallOff_BlueWiz(){
        fadeOutHumSoundGood = true;
        magicBallFX_BlueWiz.GetComponent<ParticleSystem>().enableEmission = false;
    }
    void MagicBallOn_EvilWiz() {
        energyHum.Play();
        magicBallFX_EvilWiz.GetComponent<ParticleSystem>().enableEmission = true;
    }
    void MagicBallOff_EvilWiz(){
        fadeOutHumSound = true;
        magicBallFX_EvilWiz.GetComponent<ParticleSystem>().enableEmission = false;
    }

	void evilWizDeploysGridAnim(){
		evilWizard.GetComponent<Animation> ().Play ("DeployGrid");
	}

	public void DeployEvilBlocks(){
		SlabScript.aSlabAppears = 9;
	}
	/// <summary>
	/// The 2.5 s wait lets the deploy clip play before SlabScript.aSlabAppears is set to 1.
	/// </summary>
	IEnumerator DeployGoodBlocks(){
		wizardAnims.Play ("DeployGrid");
		yield return new WaitForSeconds (2.5f);
		SlabScript.aSlabAppears = 1;
	}
    /// <summary>
    /// End of the full intro: this sets the same cinematicEnded flag as SkipButton, starts the
    /// enemy idles and follows with the same tip sequence.
    /// </summary>
    void CinematicEnded(){
        cinematicEnded = true;
        evilWizard.GetComponent<EvilWizard>().startIdles = true;
        StartCoroutine(TipsDialogueOn());
    }
    IEnumerator magicHandFX (float time) {
        magicBallFX_BlueWiz.GetComponent<ParticleSystem>().enableEmission = true;
        yield return new WaitForSeconds(time);
        magicBallFX_BlueWiz.GetComponent<ParticleSystem>().enableEmission = false;
    }
    /// <summary>
    /// startSize affects only particles emitted afterward, so the large burst lasts 0.75 s before
    /// new particles shrink to the smaller sizes.
    /// </summary>
    IEnumerator spawnFXGrowth (){
        spawnFX01.GetComponent<ParticleSystem>().startSize = 3f;
        spawnFX02.GetComponent<ParticleSystem>().startSize = 2.5f;
        yield return new WaitForSeconds(0.75f);
        spawnFX01.GetComponent<ParticleSystem>().startSize = 1.25f;
        spawnFX02.GetComponent<ParticleSystem>().startSize = 1.15f;
    }
}
