/*
 * Assembles the battle scene in code. The constructor first registers weapon, shot and landing
 * offsets and the sound objects with Play and Build. It then builds the ground, camera rig,
 * wizards, the five row boxes, the slab builder, the spell bar, menus, cinematic, swipe controls,
 * start menu, shop and specials bar. Each script is attached with a callback that wires its fields
 * to objects built earlier in the same constructor, so the order of steps matters: rows exist
 * before FightModeScript reads them, and the cinematic exists before its links are read at the
 * end. Intro adds the cinematic's four takes and their timed events, and Slab looks up a slab by
 * board position at call time.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// The battle scene ("Start"): the start menu, the camera rig with the cinematic, both wizards,
/// the board's rows and slab builder, the spell bar, the HUD, the menus and screens, and every
/// object the scripts find by name. The board runs along x (the player's side is negative) in
/// lanes 2.03 apart on z.
/// </summary>
public class Battle
{
	/// <summary>
	/// Field initializers run before the constructor body, so every prefab already exists when the
	/// body hands slabs, units and effects to SlabScript, SpawnUnitsScript, Cinematic and
	/// EvilWizard.
	/// </summary>
	public readonly BattlePrefabs prefabs = new BattlePrefabs();
	public StartScreen startScreen;
	public TitleScript title;
	public Cinematic cinematic;
	public Cursors cursors;
	public GameObject wizard;
	public EvilWizard evilWizard;
	public SlabScript slabScript;
	public FightModeScript fightMode;
	public SpawnUnitsScript spawnUnits;
	/// <summary>
	/// Holds the SpellButtonsUI scripts of slots one to five. A sixth slot button is built below
	/// but gets no SpellButtonsUI, though every slot script still holds a reference to it.
	/// </summary>
	public SpellButtonsUI[] slots = new SpellButtonsUI[5];
	public DestroySpellButton destroyButton;
	public MenuButton menuButton;
	public PauseMenuButtons restartButton;
	public PauseMenuButtons exitButton;
	public NewSpells newSpells;
	public ShopScript shop;
	public SpecialsUI specials;
	public ThankYouScript blogLink;
	/// <summary>
	/// Index 0 to 4 follows Top02, Top01, Center, Bottom01, Bottom02, the same order as rowNames
	/// and the FightMode and Cinematic row fields.
	/// </summary>
	public ConqueredRowFX[] rows = new ConqueredRowFX[5];
	public GameObject destroySelector;
	public SwipeCtrls swipes;

	public Battle()
	{
		// Each weapon entry is keyed by a child's name and holds two offsets. The knight's first
		// offset, x 1.5, matches its sword child in BattlePrefabs, and the skeleton's is mirrored
		// to -1.5 because it faces -x.
		Play.weapons["SwordColliderKnight"] = new[] { new Vector3(1.5f, 0.75f, 0f), new Vector3(0.6f, 0.75f, 0f) };
		Play.weapons["SwordColliderSkeletonWarrior"] = new[] { new Vector3(-1.5f, 0.75f, 0f), new Vector3(-0.6f, 0.75f, 0f) };
		// The snake catapult bites the slab ahead and spits its acid two to seven slabs ahead.
		Play.weapons["ShortAttackCollider"] = new[] { new Vector3(-1.95f, 0.5f, 0f), new Vector3(-1.2f, 0.5f, 0f) };
		// The offset (0, 1, 0) equals the local position of the AcidShot child on the evil
		// catapult prefab.
		Play.shots["AcidShot"] = new Vector3(0f, 1f, 0f);
		// Registers six landings for slabs 2 to 7, each at -1.95 per slab on x. For slabs = 4 the
		// key is EvilCatapultLaunchtoSlab04 at x -7.8. The literal "0" yields two digits only
		// because slabs never reaches 10.
		for (int slabs = 2; slabs <= 7; slabs++)
			Play.landings["EvilCatapultLaunchtoSlab0" + slabs] = new Vector3(-1.95f * slabs, 0.75f, 0f);
		foreach (string sound in new[] { "ButtonDownSFX_GO", "SelectSpellSFX", "CoinSFX_GO", "UnavailableSFX", "UnitVanishGlobalSFX",
			"FireBallSpellExplosionSFX", "RewardSFX", "conquerSlabSFX", "UnitHitMoanSFX", "Die01SFX", "Hit03SFX", "CatapultExplodesSFX",
			"CatapultFiresSFX", "CatapultRockHitsSFX", "EvilCatapultSpawnSFX", "EvilCatapultBite01SFX", "EvilCatapultBite02SFX",
			"EvilCatapultDeathSFX", "EvilCatapultHit01SFX", "EvilCatapultHit02SFX", "EvilCatapultRegurgitateSFX", "EvilCatapultAmmoHitSFX" })
			Build.Sound(sound);
		Text score = Build.Text("ScoreUI");
		Text manaText = Build.Text("ManaText");
		// Both objects are parked far below the ground, which sits at y -0.6, so they stay out of
		// view until something moves them.
		destroySelector = Build.Object("DestroySelector_SingleUnit").At(0f, -25f, 0f);
		Transform hidden = Build.Object("HiddenGhostPos").At(0f, -30f, 0f).transform;
		Build.Object("TapUpUI");
		Build.Object("TapDownUI");
		// The ground is tagged Ground so scripts can find it by tag.
		Build.Box(Build.Object("Ground").At(0f, -0.6f, 0f).Tagged("Ground"), 30f, 0.4f, 14f);

		// The camera rig: the cinematic moves it, the camera itself carries the image effects and
		// the cursors.
		GameObject rig = Build.Object("CamAnimsUnity");
		// The victory and defeat clips share this Animation with the intro takes. Each is 4 s
		// long, and their events are attached further down by Play.OnClip.
		Animation camAnims = rig.AddComponent<Animation>();
		Build.Clip(camAnims, "VictoryLvl01", 4f);
		Build.Clip(camAnims, "DefeatLvl01", 4f);
		for (int i = 0; i < 4; i++)
			rig.AddComponent<AudioSource>();
		// MainCamera is a child of the rig, so moving the rig moves the camera. The MainCamera tag
		// is what Unity's Camera.main looks for.
		GameObject camFX = Build.Object("MainCamera", rig.transform).Tagged("MainCamera");
		camFX.AddComponent<Camera>();
		camFX.AddComponent<DepthOfField>();
		camFX.AddComponent<SunShafts>();
		GameObject camShake = Build.Object("CamShake", rig.transform);
		camShake.AddComponent<Animation>();

		GameObject wizardParent = Build.Object("WizardParent");
		wizardParent.AddComponent<Animation>();
		// The position is local to wizardParent. The x of -10.257 puts the player's wizard on the
		// negative side of the board.
		wizard = Build.Object("Wizard", wizardParent.transform).At(-10.257f, 2.435f, -0.286f);
		wizard.AddComponent<Animation>();
		Transform staff = Build.Object("WizardStaff", wizard.transform).At(0.5f, 1.5f, 0f).transform;
		// The evil wizard stands at x 9.5 on the positive side. EnterEvilWizPosB below uses this
		// same point.
		GameObject evilWizardGO = Build.Object("EvilWizard").At(9.5f, 2.4f, 0f);
		evilWizardGO.AddComponent<Animation>();
		Transform evilStaff = Build.Object("EvilWizardStaff", evilWizardGO.transform).At(-0.5f, 1.5f, 0f).transform;
		GameObject magicBallBlue = Build.Particles("MagicBallFX_BlueWiz", wizard.transform).gameObject;
		GameObject magicBallEvil = Build.Particles("MagicBallFX_EvilWiz", evilWizardGO.transform).gameObject;
		// The detector's box starts disabled. Its Animation is handed to EvilWizard as
		// fireBallEnemyDetectorAnim.
		GameObject fireBallDetector = Build.Object("FireBallEnemyDetector").At(-4f, 0.5f, 0f);
		Build.Box(fireBallDetector, 8f, 2f, 10f).enabled = false;
		Animation fireBallDetectorAnim = fireBallDetector.AddComponent<Animation>();

		GameObject fightModeGO = Build.Object("FightMode");
		// Lanes are 2.03 apart: i 0 gives z 4.06 (Top02), i 2 gives 0 (Center), i 4 gives -4.06
		// (Bottom02). Each row is tagged "Row" plus its name, for example RowCenter.
		string[] rowNames = { "Top02", "Top01", "Center", "Bottom01", "Bottom02" };
		for (int i = 0; i < 5; i++)
		{
			GameObject row = Build.Object(rowNames[i]).At(0f, 0.5f, 4.06f - 2.03f * i).Tagged("Row" + rowNames[i]);
			Build.Box(row, 16f, 1f, 1f);
			rows[i] = Build.Script<ConqueredRowFX>(row);
		}
		// The callback reads rows[i].gameObject, so the loop above must run first.
		fightMode = Build.Script<FightModeScript>(fightModeGO, f =>
		{
			f.top02RowFX = rows[0].gameObject;
			f.top01RowFX = rows[1].gameObject;
			f.centerRowFX = rows[2].gameObject;
			f.bottom01RowFX = rows[3].gameObject;
			f.bottom02RowFX = rows[4].gameObject;
		});

		GameObject slabBuilder = Build.Object("SlabScript");
		// The 0.3 s SlabAppeared18f clip is added here, and the Play.OnClip call below, given no
		// time, binds AnimComplete to it.
		Build.Clip(slabBuilder.AddComponent<Animation>(), "SlabAppeared18f", 0.3f);
		slabScript = Build.Script<SlabScript>(slabBuilder, s =>
		{
			s.slabGood01 = prefabs.slabGood01;
			s.slabGood02 = prefabs.slabGood02;
			s.slabEvil01 = prefabs.slabEvil01;
			s.slabEvil02 = prefabs.slabEvil02;
			// camAnims takes the rig GameObject itself, not its Animation component.
			s.camAnims = rig;
			s.evilWizard = evilWizardGO;
		});
		Play.OnClip(slabBuilder.GetComponent<Animation>(), "SlabAppeared18f", "AnimComplete");

		// The spell bar: each slot has its selected overlay (child 0) and recharge fill (child 1).
		GameObject[] slotButtons = new GameObject[6];
		// Selected is built before Charger, which is what makes them children 0 and 1. Swapping
		// these two lines would swap what SpawnUnitsScript and Cinematic receive through GetChild.
		for (int i = 0; i < 6; i++)
		{
			slotButtons[i] = Build.Button("Slot0" + (i + 1)).gameObject;
			Build.Image("Selected", slotButtons[i].transform).enabled = false;
			Build.Image("Charger", slotButtons[i].transform).enabled = false;
		}
		GameObject spawnUnitsGO = Build.Object("SpawnUnitsScript");
		// Only the first five selected overlays are passed in; slot six's overlay is not.
		spawnUnits = Build.Script<SpawnUnitsScript>(spawnUnitsGO, s =>
		{
			s.wizardGood = wizard;
			s.slot01Selected = slotButtons[0].transform.GetChild(0).GetComponent<Image>();
			s.slot02Selected = slotButtons[1].transform.GetChild(0).GetComponent<Image>();
			s.slot03Selected = slotButtons[2].transform.GetChild(0).GetComponent<Image>();
			s.slot04Selected = slotButtons[3].transform.GetChild(0).GetComponent<Image>();
			s.slot05Selected = slotButtons[4].transform.GetChild(0).GetComponent<Image>();
			s.powerCrystalUnit = prefabs.goodCrystal;
			s.knightUnit = prefabs.knight;
			s.archerUnit = prefabs.goodArcher;
			s.catapultUnit = prefabs.goodCatapult;
			s.explosionPrefab = prefabs.effect;
			s.wizardStaff = staff;
			s.energyBallPrefab = prefabs.energyBall;
		});
		Build.Script<SpellSelection>(Build.Object("SpellSelection"));
		for (int i = 0; i < 5; i++)
		{
			// All five SpellButtonsUI get identical references to all six buttons, plus the same
			// tints: full white when available and 40% grey while charging.
			slots[i] = Build.Script<SpellButtonsUI>(slotButtons[i], s =>
			{
				s.buttonAvailable = new Color(1f, 1f, 1f);
				s.buttonCharging = new Color(0.4f, 0.4f, 0.4f);
				s.spawnUnitsScript = spawnUnitsGO;
				s.slot01Button = slotButtons[0];
				s.slot02Button = slotButtons[1];
				s.slot03Button = slotButtons[2];
				s.slot04Button = slotButtons[3];
				s.slot05Button = slotButtons[4];
				s.slot06Button = slotButtons[5];
			});
		}
		GameObject destroyButtonGO = Build.Button("DestroyButton").gameObject;
		destroyButton = Build.Script<DestroySpellButton>(destroyButtonGO, d => d.spawnUnitsScriptGO = spawnUnitsGO);
		// Cursors is attached to the camera object, which is why each ghost's cursorsScript below
		// receives camFX.
		cursors = Build.Script<Cursors>(camFX, c =>
		{
			c.spawnUnitsScript = spawnUnitsGO;
			c.destroyButtonGO = destroyButtonGO;
			c.destroySelectorSingleUnitGO = destroySelector;
		});
		Build.Script<powerCrystalGhost>(Build.Object("PowerCrystal_Ghost"), g =>
		{
			g.hiddenGhostPos = hidden;
			g.cursorsScript = camFX;
		});
		Build.Object("Medieval KnightGhost");
		Build.Script<ArcherGhost>(Build.Object("Archer Ghost"), g =>
		{
			g.hiddenGhostPos = hidden;
			g.cursorsScript = camFX;
		});
		Build.Script<CatapultGhost>(Build.Object("Catapult_GoodGhost"), g =>
		{
			g.hiddenGhostPos = hidden;
			g.cursorsScript = camFX;
		});

		// The pause menu: the HUD button toggles it; each button's children are its normal and
		// pressed labels.
		GameObject menuButtonGO = Build.Button("MenuButton").gameObject;
		GameObject[] pauseButtons = new GameObject[2];
		// The labels and button images start disabled, so the pause menu is hidden at start.
		// MenuButton receives the background and both buttons.
		for (int i = 0; i < 2; i++)
		{
			pauseButtons[i] = Build.Button(i == 0 ? "RestartButton" : "ExitButton").gameObject;
			Build.Text("Label", pauseButtons[i].transform).enabled = false;
			Build.Text("LabelPressed", pauseButtons[i].transform).enabled = false;
			pauseButtons[i].GetComponent<Image>().enabled = false;
		}
		Image pauseBG = Build.Image("PauseMenuBG");
		pauseBG.enabled = false;
		menuButton = Build.Script<MenuButton>(menuButtonGO, m =>
		{
			m.menuBG = pauseBG;
			m.restartButton = pauseButtons[0];
			m.exitButton = pauseButtons[1];
		});
		// Both pause buttons use the same PauseMenuButtons type and point back to the same menu
		// button object.
		restartButton = Build.Script<PauseMenuButtons>(pauseButtons[0], p => p.menuButton = menuButtonGO);
		exitButton = Build.Script<PauseMenuButtons>(pauseButtons[1], p => p.menuButton = menuButtonGO);

		GameObject newSpellsGO = Build.Object("NewSpells");
		Image spellIcon = Build.Image("SpellIcon", newSpellsGO.transform);
		Text spellTitle = Build.Text("SpellTitle", newSpellsGO.transform);
		Text spellDescription = Build.Text("SpellDescription", newSpellsGO.transform);
		// SpellVideo is its own root object, not a child of NewSpells. The same RawImage also goes
		// to Cinematic as spellVideos.
		RawImage video = Build.Object("SpellVideo").AddComponent<RawImage>();
		newSpells = Build.Script<NewSpells>(newSpellsGO, n => n.videoScreen = video);

		// The skip button starts disabled and is shared by Cinematic and StartScreen.
		Image skipButton = Build.Button("SkipButton");
		skipButton.enabled = false;
		GameObject skipTipsButton = Build.Button("SkipTipsButton").gameObject;
		Image arrowUI = Build.Image("ArrowUI");
		arrowUI.gameObject.AddComponent<Animation>();
		GameObject[] rowSwitchers = new GameObject[5];
		for (int i = 0; i < 5; i++)
			rowSwitchers[i] = rows[i].gameObject;
		// Cinematic sits on the rig next to camAnims. Unity delivers an Animation's clip events to
		// scripts on that same object, so events such as CinematicEnded can reach this script.
		cinematic = Build.Script<Cinematic>(rig, c =>
		{
			c.gameCamPos = Build.Object("GameCamPos").At(0f, 10f, -9f).transform;
			// The game camera at (0, 10, -9) is pitched 43.3132 degrees down about x. The two iso
			// points below mirror each other in x position and yaw.
			c.gameCamPos.rotation = Quaternion.Euler(43.3132f, 0f, 0f);
			c.gameCamPos_Lvl02 = Build.Object("GameCamPos_Lvl02").At(0f, 12f, -11f).transform;
			c.gameCamIsoR = Build.Object("GameCamIsoR").At(8f, 9f, -8f).transform;
			c.gameCamIsoR.rotation = Quaternion.Euler(40f, -30f, 0f);
			c.gameCamIsoL = Build.Object("GameCamIsoL").At(-8f, 9f, -8f).transform;
			c.gameCamIsoL.rotation = Quaternion.Euler(40f, 30f, 0f);
			c.gameCamUp = Build.Object("GameCamUp").At(0f, 16f, -1f).transform;
			c.gameCamUp.rotation = Quaternion.Euler(85f, 0f, 0f);
			c.tips01CamPos = Build.Object("Tips01CamPos").transform;
			c.restartExplosionPos = Build.Object("RestartExplosionPos").transform;
			c.fireBallGoodPos = Build.Object("FireBallGoodPos").At(-9f, 2.5f, 0f).transform;
			c.enterEvilWizPosA = Build.Object("EnterEvilWizPosA").At(9.5f, 10f, 0f).transform;
			// B is the evil wizard's build position. A has the same x and z but is 7.6 higher on
			// y.
			c.enterEvilWizPosB = Build.Object("EnterEvilWizPosB").At(9.5f, 2.4f, 0f).transform;
			c.mainLight = Build.Object("MainLight");
			c.mainLight.AddComponent<Light>();
			c.wizardParent = wizardParent;
			c.wizard = wizard;
			c.evilWizard = evilWizardGO;
			c.magicBallFX_BlueWiz = magicBallBlue;
			c.magicBallFX_EvilWiz = magicBallEvil;
			c.camFX = camFX;
			// Several effect slots here all receive the single prefabs.effect object.
			c.evilMystFX_Prefab = prefabs.effect;
			c.goodEnvironmentSparksFX_Prefab = prefabs.effect;
			c.evilEnvironmentSparksFX_Prefab = prefabs.effect;
			c.fireBallGoodFX = prefabs.fireBallGoodFX;
			c.fireBallEvilFX = prefabs.fireBallEvilFX;
			c.spawnFX01 = Build.Particles("SpawnFX01").gameObject;
			c.spawnFX02 = Build.Particles("SpawnFX02").gameObject;
			c.fightModeScriptGO = fightModeGO;
			c.skipButtonUI = skipButton.gameObject;
			c.slot01 = slotButtons[0].GetComponent<Image>();
			c.slot02 = slotButtons[1].GetComponent<Image>();
			c.slot03 = slotButtons[2].GetComponent<Image>();
			c.slot04 = slotButtons[3].GetComponent<Image>();
			c.slot05 = slotButtons[4].GetComponent<Image>();
			// Charger images are read for all six slots, while the slot images stop at five.
			c.slot01Charger = slotButtons[0].transform.GetChild(1).GetComponent<Image>();
			c.slot02Charger = slotButtons[1].transform.GetChild(1).GetComponent<Image>();
			c.slot03Charger = slotButtons[2].transform.GetChild(1).GetComponent<Image>();
			c.slot04Charger = slotButtons[3].transform.GetChild(1).GetComponent<Image>();
			c.slot05Charger = slotButtons[4].transform.GetChild(1).GetComponent<Image>();
			c.slot06Charger = slotButtons[5].transform.GetChild(1).GetComponent<Image>();
			c.destroyButtonIM = destroyButtonGO.GetComponent<Image>();
			c.manaText = manaText;
			c.arrowUI = arrowUI;
			c.skipTipsButton = skipTipsButton;
			c.VictoryGoodExplosion = prefabs.victoryExplosion;
			c.VictoryEvilExplosion = prefabs.victoryExplosion;
			c.camShake = camShake;
			c.menuButton = menuButtonGO.GetComponent<Image>();
			c.menuButtonScript = menuButtonGO;
			c.archerSpell = spellIcon;
			c.spellTitle = spellTitle;
			c.spellDescription = spellDescription;
			c.spellVideos = video;
			c.resurrectFX = prefabs.effect;
			c.top02RowFXSwitcher = rowSwitchers[0];
			c.top01RowFXSwitcher = rowSwitchers[1];
			c.centerRowFXSwitcher = rowSwitchers[2];
			c.bottom01RowFXSwitcher = rowSwitchers[3];
			c.bottom02RowFXSwitcher = rowSwitchers[4];
		});
		GameObject swipeControls = Build.Object("SwipeControls");
		// SwipeCtrls and SwipeCtrls2 share the SwipeControls object, and the second gets that
		// object as its swipeCtrlScript.
		swipes = Build.Script<SwipeCtrls>(swipeControls, s => s.camAnims = rig);
		Build.Script<SwipeCtrls2>(swipeControls, s => s.swipeCtrlScript = swipeControls);
		// Intro adds Take00 to Take03 before the victory and defeat events are bound. GetDark
		// fires 1 s into the 4 s defeat clip, and ShowDefeatUI fires at its end.
		Intro(camAnims);
		Play.OnClip(camAnims, "VictoryLvl01", "ShowVictoryUI");
		Play.OnClip(camAnims, "DefeatLvl01", "GetDark", 1f);
		Play.OnClip(camAnims, "DefeatLvl01", "ShowDefeatUI");
		Build.Script<WizardCollisions>(wizard, w => w.camAnims = rig);
		// wizardParent has its own Animation, so this script gives the events on that object's
		// clips a receiver.
		Build.Script<AnimEventsDummyScript>(wizardParent, a =>
		{
			a.CamAnims = rig;
			a.magicBallFX_BlueWiz = magicBallBlue;
			a.slabScript = slabBuilder;
			a.evilWizard = evilWizardGO;
		});
		// gameCam is the rig's transform, and wizardStaff is the evil staff built earlier.
		evilWizard = Build.Script<EvilWizard>(evilWizardGO, e =>
		{
			e.skeletonWarrior = prefabs.skeleton;
			e.skeletonArcher = prefabs.evilArcher;
			e.catapultSnakeEvil = prefabs.evilCatapult;
			e.gameCam = rig.transform;
			e.firstSpawnCam = Build.Object("FirstSpawnCam").transform;
			e.level01GameView = Build.Object("Level01GameView").transform;
			e.evilCrystalPrefab = prefabs.evilCrystal;
			e.wizardStaff = evilStaff;
			e.explosionPrefab = prefabs.effect;
			e.fireBallPrefab = prefabs.evilFireBall;
			e.fireBallEnemyDetectorAnim = fireBallDetectorAnim;
		});

		GameObject startMenu = Build.Object("StartMenu");
		startMenu.AddComponent<Canvas>();
		startScreen = Build.Script<StartScreen>(startMenu, s =>
		{
			s.cinematicAnims = camAnims;
			s.camShakeAnim = camShake.GetComponent<Animation>();
			// InputFieldPos is a bare RectTransform object created directly rather than through
			// Build.
			s.inputFieldPos = new GameObject("InputFieldPos", typeof(RectTransform)).transform as RectTransform;
			s.skipButton = skipButton;
			s.okButton = Build.Button("OkButton");
			s.playButton = Build.Button("PlayButton");
			s.exitButton = Build.Button("ExitButton");
		});
		GameObject titleGO = Build.Object("Title");
		titleGO.AddComponent<Animator>();
		title = Build.Script<TitleScript>(titleGO);

		// The shop, the specials bar and the thank-you screen's links.
		GameObject explainer = new GameObject("ExplainDialogueBG", typeof(RectTransform));
		// The explain dialogue is created directly with an Image and an Animation and is passed
		// only to the shop.
		explainer.AddComponent<Image>();
		explainer.AddComponent<Animation>();
		shop = Build.Script<ShopScript>(Build.Object("Shop"), s =>
		{
			s.teslaTower_BuyButtonUI = Build.Button("TeslaTowerBuy");
			s.fireArrows_BuyButtonUI = Build.Button("FireArrowsBuy");
			s.healingPotion_BuyButtonUI = Build.Button("HealingPotionBuy");
			s.freezingAmmo_BuyButtonUI = Build.Button("FreezingAmmoBuy");
			s.berzerker_BuyButtonUI = Build.Button("BerzerkerBuy");
			s.bootsOfHermes_BuyButtonUI = Build.Button("BootsOfHermesBuy");
			s.shieldOfHeracles_BuyButtonUI = Build.Button("ShieldOfHeraclesBuy");
			s.rageOfThor_BuyButtonUI = Build.Button("RageOfThorBuy");
			s.explainDialogueBG = explainer;
		});
		specials = Build.Script<SpecialsUI>(Build.Object("SpecialsBar"), s =>
		{
			s.teslaTowerIcon = Build.Button("TeslaTowerIcon");
			s.berzerkerIcon = Build.Button("BerzerkerIcon");
			s.fireArrowsIcon = Build.Button("FireArrowsIcon");
			s.bootsIcon = Build.Button("BootsIcon");
			s.healingPotionIcon = Build.Button("HealingPotionIcon");
			s.shieldIcon = Build.Button("ShieldIcon");
			s.freezingAmmoIcon = Build.Button("FreezingAmmoIcon");
			s.rageOfThorIcon = Build.Button("RageOfThorIcon");
			s.selectorUI = new GameObject("SelectorUI", typeof(RectTransform)).AddComponent<Image>();
			s.selectorUI.enabled = false;
		});
		// blogLink and twitterLink are not assigned in the Cinematic callback above, so they must
		// already be set on the cinematic when this runs. Both links get the same yellow-orange
		// (1, 0.8, 0) hover colour and white exit colour.
		blogLink = Build.Script<ThankYouScript>(cinematic.blogLink.gameObject, t =>
		{
			t.pointerOverColor = new Color(1f, 0.8f, 0f);
			t.pointerExitColor = new Color(1f, 1f, 1f);
		});
		Build.Script<ThankYouScript>(cinematic.twitterLink.gameObject, t =>
		{
			t.pointerOverColor = new Color(1f, 0.8f, 0f);
			t.pointerExitColor = new Color(1f, 1f, 1f);
		});
	}

	/// <summary>
	/// The intro's four camera shots and their events: the player's wizard and his line, the evil
	/// wizard and his two lines, then the board deployed from the game view, the cinematic ending
	/// at the last shot's end. Each shot's last event moves on to the next shot.
	/// </summary>
	static void Intro(Animation camAnims)
	{
		// The four takes last 7, 8, 13 and 12 s, 40 s in all. Every timed event falls inside its
		// clip, for example 6 s of Take01's 8.
		Build.Clip(camAnims, "Take00", 7f);
		Play.OnClip(camAnims, "Take00", "focalDistanceTweakShot01", 0f);
		Play.OnClip(camAnims, "Take00", "introResurrectFX", 0.5f);
		Play.OnClip(camAnims, "Take00", "MagicBallOn_BlueWiz", 2f);
		Play.OnClip(camAnims, "Take00", "playerIntroDialogue01", 3f);
		Play.OnClip(camAnims, "Take00", "introShot02");
		Build.Clip(camAnims, "Take01", 8f);
		Play.OnClip(camAnims, "Take01", "playerIntroDialogue01pt2", 0.5f);
		Play.OnClip(camAnims, "Take01", "MagicBallOff_BlueWiz", 6f);
		Play.OnClip(camAnims, "Take01", "JumpToEvilWizShot");
		Build.Clip(camAnims, "Take02", 13f);
		Play.OnClip(camAnims, "Take02", "MagicBallOn_EvilWiz", 0.5f);
		Play.OnClip(camAnims, "Take02", "EnemyIntroDialogue01_pt1", 1f);
		Play.OnClip(camAnims, "Take02", "EnemyIntroDialogue01_pt2", 7f);
		// The second half of the first enemy line and the second line are both scheduled at 7 s of
		// the 13 s take.
		Play.OnClip(camAnims, "Take02", "EnemyIntroDialogue02", 7f);
		Play.OnClip(camAnims, "Take02", "MagicBallOff_EvilWiz", 12f);
		Play.OnClip(camAnims, "Take02", "Shot03");
		Build.Clip(camAnims, "Take03", 12f);
		Play.OnClip(camAnims, "Take03", "DeployGoodBlocks", 0.5f);
		// The grid animation starts at 6 s, and the evil blocks follow half a second later at 6.5
		// s of the 12 s take.
		Play.OnClip(camAnims, "Take03", "evilWizDeploysGridAnim", 6f);
		Play.OnClip(camAnims, "Take03", "DeployEvilBlocks", 6.5f);
		Play.OnClip(camAnims, "Take03", "CinematicEnded");
	}

	/// <summary>
	/// The tagged slab of the board at x on lane z, or null.
	/// </summary>
	public GameObject Slab(float x, float z)
	{
		// Good slabs are searched first, so when a good and an evil slab share a point the good
		// one is returned. Matching allows 0.01 on x and z and ignores y. For example, Slab(-1.95,
		// 2.03) matches a slab at (-1.95, 0.3, 2.03) but not one at x -1.9.
		foreach (string tag in new[] { "GoodSlabs", "EvilSlabs" })
		{
			// FindGameObjectsWithTag returns only active objects, so inactive slabs are never
			// matched, and every call scans all slabs of both tags.
			foreach (GameObject slab in GameObject.FindGameObjectsWithTag(tag))
			{
				if (Mathf.Abs(slab.transform.position.x - x) < 0.01f && Mathf.Abs(slab.transform.position.z - z) < 0.01f)
					return slab;
			}
		}
		// Reached when neither tag has a slab within tolerance of the point.
		return null;
	}
}
