/*
 * Picks one of two scripted demos from the first argument and drives it frame by frame through
 * Play. Clicks and taps go in through Host.Mouse and Host.SetTouches, and Play.Until polls game
 * state between frames. Say stamps each printed line with the game clock, and the exit code
 * reports whether Host recorded any script exception.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start: plays a short battle, or with "runner" a short run, on the stand-in engine. It does
/// Unity's part (the scene, the frames, the player's clicks, keys and touches) and prints what the
/// game shows; the engine's console goes to standard error.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		Host.log = Console.Error;
		// A fixed seed makes random spawns, such as the enemy's crystals and the level pieces,
		// repeat from run to run, so the printed lines stay the same.
		UnityEngine.Random.InitState(7);
		if (args.Length > 0 && args[0] == "runner")
			RunnerDemo();
		else
			BattleDemo();
		Console.WriteLine(Host.exceptions.Count == 0 ? "No script failed." : Host.exceptions.Count + " script exceptions, see standard error.");
		// The exit code is 0 only when Host.exceptions is empty, so a caller can tell a run with
		// failing scripts apart from a clean one.
		return Host.exceptions.Count == 0 ? 0 : 1;
	}

	static void Say(string line)
	{
		// The time is rounded to one decimal and padded to five characters so the columns line up:
		// Time.time 12.34 gives "[ 12.3 s] ", and 3.0 gives "[  3.0 s] ".
		Console.WriteLine("[" + Time.time.ToString("0.0").PadLeft(5) + " s] " + line);
	}

	static int Count(string tag)
	{
		return GameObject.FindGameObjectsWithTag(tag).Length;
	}

	static GameObject Find(string name)
	{
		// Returns null when no scene object has that exact name; spawned copies carry the
		// "(Clone)" suffix, so callers search for it.
		return Host.SceneObjects().FirstOrDefault(go => go.name == name);
	}

	static void BattleDemo()
	{
		Battle battle = new Battle();
		Cinematic cinematic = battle.cinematic;
		StartScreen start = battle.startScreen;
		Play.Frame();
		Say("Start menu: Play " + start.playButton.enabled + ", Exit " + start.exitButton.enabled);
		start.PlayButton();
		Play.Frame();
		Say("Play: the name prompt shows (" + start.inputField.enabled + "), Play hides (" + !start.playButton.enabled + ")");
		start.nameText.text = "Merlin";
		start.nameEnteredOKButton();
		Play.Frame();
		Play.Frame();
		Say("Name \"Merlin\" typed, OK: stored \"" + PlayerPrefs.GetString("Name") + "\", intro Take00 playing " + start.cinematicAnims.IsPlaying("Take00")
			+ ", menu hidden " + !start.GetComponent<Canvas>().enabled + ", Skip shown " + start.skipButton.enabled);

		// The intro is watched through: its shots show the lines, then build the board.
		string line = "";
		// Play.Until tests the condition before each frame, so every text the intro shows is seen;
		// line holds the last text printed, so a line shown over many frames is printed once.
		Play.Until(() =>
		{
			Text shown = cinematic.dialogueIntroTextDisplay;
			if (shown.enabled && shown.text != "" && shown.text != line)
				Say(cinematic.playerNameT.text + ": \"" + (line = shown.text) + "\"");
			return Cinematic.cinematicEnded;
		}, 60f);
		Say("The intro ends: the board is built, " + Count("GoodSlabs") + " blue and " + Count("EvilSlabs") + " red slabs in the centre lane");
		Play.Until(() => cinematic.dialogueText.enabled && cinematic.dialogueText.text != "", 10f);
		Say("Tip: \"" + cinematic.dialogueText.text + "\", arrow shown " + cinematic.arrowUI.enabled + ", Skip Tips shown " + cinematic.skipTipsButton.GetComponent<Button>().enabled);

		battle.slots[0].slot01();
		Play.Frame();
		Host.Mouse(battle.Slab(-6.83f, 0f), "OnMouseDown");
		Play.Seconds(0.1f);
		Say("Slot 1, click on the blue slab at x -6.83: " + Count("Units") + " power crystal, mana " + cinematic.manaText.text);

		for (int pickups = 1; pickups <= 2; pickups++)
		{
			GameObject pickup = null;
			// Until returns as soon as the clone exists, before any frame has run for it; the
			// extra Frame below lets it run once before the click.
			Play.Until(() => (pickup = Find("ManaPickUp(Clone)")) != null, 20f);
			Play.Frame();
			Host.Mouse(pickup, "OnMouseDown");
			Play.Seconds(0.1f);
			Say("Mana pickup " + pickups + " clicked: mana " + cinematic.manaText.text + ", tip \"" + cinematic.dialogueText.text + "\"");
		}

		battle.slots[1].slot02();
		Play.Frame();
		Host.Mouse(battle.Slab(-0.98f, 0f), "OnMouseDown");
		Play.Seconds(0.1f);
		Knight knight = Find("Medieval Knight Blue(Clone)").GetComponent<Knight>();
		Say("Slot 2, click on the blue slab at x -0.98: a knight, mana " + cinematic.manaText.text);

		int blue = Count("GoodSlabs");
		int evilCrystals = 0;
		bool walking = false;
		// The previous values (walking, evilCrystals, blue) are kept between polls, so only
		// changes are printed; a falling red crystal count is reported as the knight breaking one.
		Play.Until(() =>
		{
			if (knight && knight.walking != walking)
			{
				walking = knight.walking;
				if (walking)
					Say("The knight walks towards x " + knight.target.x.ToString("0.00"));
			}
			int crystals = Count("EvilUnits");
			if (crystals > evilCrystals)
				Say("The evil wizard places a power crystal (" + crystals + " on the board)");
			else if (crystals < evilCrystals)
				Say("The knight breaks an evil power crystal, score " + SpawnUnitsScript.score);
			evilCrystals = crystals;
			if (Count("GoodSlabs") > blue)
			{
				blue = Count("GoodSlabs");
				Say("The knight conquers a red slab: " + blue + " blue, " + Count("EvilSlabs") + " red");
			}
			return FightModeScript.centerFinalSlab;
		}, 240f);
		Say("The centre row is complete (FinalSlab flag set)");
		Play.Until(() => cinematic.okButtonVictory.enabled, 30f);
		Say("Level won: victory tally " + cinematic.goodSlabCountDisplay.text + " slabs, mana bonus \"" + cinematic.extraManaCount.text + "\""
			+ ", coins " + cinematic.coinCountText.text + ", PERFECT " + cinematic.perfectText.enabled + ", " + SpawnUnitsScript.scoreDisplay.text);
		cinematic.OkButtonVictory();
		Play.Frame();
		Play.Frame();
		Say("New spell screen: \"" + cinematic.spellTitle.text + "\"");
		cinematic.OkButtonNewSpell();
		Play.Until(() => SlabScript.aSlabAppears >= 16, 30f);
		Say("Level " + FightModeScript.level + ": the board is rebuilt with " + Count("GoodSlabs") + " blue and " + Count("EvilSlabs") + " red slabs in three lanes");
	}

	static void RunnerDemo()
	{
		Runner runner = new Runner();
		ControllerScript hero = runner.hero;
		Play.Seconds(1f);
		Say("The hero runs: x " + hero.transform.position.x.ToString("0.0") + ", " + runner.mains.gameState);
		Host.SetTouches(new Touch { position = new Vector2(100f, 100f), phase = TouchPhase.Began });
		float top = 0f;
		// top is raised on every poll before the height test; the condition holds only once the
		// hero has been above 0 and is back at exactly y 0, that is, after a full jump and
		// landing.
		Play.Until(() => (top = Math.Max(top, hero.transform.position.y)) > 0f && hero.transform.position.y == 0f, 5f);
		Say("Tap on the left: a jump " + top.ToString("0.0") + " high, landed at x " + hero.transform.position.x.ToString("0.0"));

		FruitScript fruit = null;
		Play.Until(() =>
		{
			// Only a fruit 2 to 10 units ahead of the hero counts: for a hero at x 20, a fruit at
			// x 25 qualifies, and one at x 21 or x 31 does not.
			fruit = Host.SceneObjects().Select(go => go.GetComponent<FruitScript>()).FirstOrDefault(f => f != null
				&& f.transform.position.x > hero.transform.position.x + 2f && f.transform.position.x < hero.transform.position.x + 10f);
			return fruit != null;
		}, 10f);
		Host.SetTouches(new Touch { position = runner.ScreenPoint(fruit.transform.position), phase = TouchPhase.Began });
		// The fruit's x is read before the frame, because the tap starts it moving up.
		float x = fruit.transform.position.x;
		Play.Frame();
		Say("Tap on a fruit at x " + x.ToString("0.0") + ": it flies up at " + fruit.moveSpeed);

		// The player jumps the gaps, so the run ends on an enemy or an obstacle.
		Play.Until(() =>
		{
			// A tap is sent only while the hero stands on the ground with a "Dead" gap zone 1.5 to
			// 3.5 units ahead, so the hero jumps each gap.
			bool gapAhead = Host.SceneObjects().Any(go => go.CompareTag("Dead") && go.transform.position.x - hero.transform.position.x > 1.5f
				&& go.transform.position.x - hero.transform.position.x < 3.5f);
			if (gapAhead && hero.transform.position.y == 0f)
				Host.SetTouches(new Touch { position = new Vector2(100f, 100f), phase = TouchPhase.Began });
			return runner.mains.gameState == GameState.GameOver;
		}, 120f);
		// Unity's == treats a destroyed object as null, so this is true once OnBecameInvisible has
		// destroyed the fruit.
		Say("The fruit has flown out of view and is gone: " + (fruit == null));
		bool laugh = Host.SceneObjects().Any(go => go.GetComponent<EnemyBehaviourScript>() != null && go.GetComponent<EnemyBehaviourScript>().character.IsPlaying("Laugh"));
		// The cause is read from the clips: a laughing enemy, else the hero's Death clip for an
		// obstacle, else a gap.
		Say("The run ends at x " + hero.transform.position.x.ToString("0.0") + " on " + (laugh ? "an enemy, which laughs" : hero.character.IsPlaying("Death") ? "an obstacle" : "a gap")
			+ ": " + runner.mains.gameState + ", the hero falls " + hero.character.IsPlaying("Death") + "; platform piece " + runner.generate.lastPFIdx + " was placed last");
	}
}
