/*
 * These tests drive the game one frame or a span of seconds at a time through Play, then read the
 * shared static state of FightModeScript, SpawnUnitsScript and SlabScript and the UI fields of the
 * battle's Cinematic. Most skip play by writing that static state directly (mana, level, conquered
 * slabs, the final-slab flags) or by calling the Cinematic's button handlers. Each assertion about
 * timing fixes how long after such a step a slab, tip, animation or camera view is expected to
 * show.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The board, the tutorial tips, winning and losing a level, and the camera views (JOBS.md 3, 4,
/// 16, 22).
/// </summary>
public class BoardTests : GameTest
{
	[Fact]
	public void TheBoardRisesRowByRowAndEachRowWaitsForAnimComplete()
	{
		Battle battle = new Battle();
		Play.Frame();
		// Sending DeployGoodBlocks straight to the cinematic's object starts the board rising
		// without waiting for the intro that a plain new Battle begins with.
		battle.cinematic.gameObject.SendMessage("DeployGoodBlocks");
		Play.Seconds(2.5f);
		Play.Frame();
		// At 2.5 s plus a frame one good slab is tagged while aSlabAppears already reads 2; the
		// second slab is tagged only between 0.2 and 0.4 s later, so the counter runs ahead of the
		// tagged slabs.
		Assert.Equal(1, Count("GoodSlabs"));
		Assert.Equal(2, SlabScript.aSlabAppears);
		Play.Seconds(0.2f);
		Assert.Equal(1, Count("GoodSlabs"));
		Play.Seconds(0.2f);
		Assert.Equal(2, Count("GoodSlabs"));

		// Eight appearances and one more second give four good slabs and no evil ones yet.
		Assert.True(Play.Until(() => SlabScript.aSlabAppears == 8, 5f));
		Play.Seconds(1f);
		Assert.Equal(4, Count("GoodSlabs"));
		Assert.Equal(0, Count("EvilSlabs"));
	}

	[Theory]
	[InlineData(1, 1)]
	[InlineData(2, 3)]
	[InlineData(3, 5)]
	public void EachLevelBuildsItsLanes(int level, int lanes)
	{
		Battle battle = StartBattle(level);

		// Each lane holds four slabs a side: level 2 has 3 lanes, so 12 good and 12 evil.
		Assert.Equal(4 * lanes, Count("GoodSlabs"));
		Assert.Equal(4 * lanes, Count("EvilSlabs"));
		float[] z = GameObject.FindGameObjectsWithTag("EvilSlabs").Select(slab => slab.transform.position.z).Distinct().ToArray();
		Assert.Equal(lanes, z.Length);
		// The lanes are told apart by their z; the farthest sits at (lanes - 1) * 2.03 / 2, so 5
		// lanes put it at 4.06, checked to three decimals.
		Assert.Equal((lanes - 1) * 2.03f / 2f, z.Max(), 3);
	}

	[Fact]
	public void TipsFollowThePlayersFirstStepsAndReleaseTheEnemy()
	{
		Battle battle = StartBattle();
		Cinematic cinematic = battle.cinematic;
		Play.Seconds(2.1f);
		Assert.Equal("Use Power Crystals to collect mana.", cinematic.dialogueText.text);
		Assert.True(cinematic.arrowUI.enabled);

		Summon(battle, 1, -6.83f);
		Assert.False(cinematic.arrowUI.enabled);
		GameObject pickup = null;
		// The assignment inside the lambda keeps the pickup that ends the wait, so it can be
		// clicked once a further frame has passed.
		Assert.True(Play.Until(() => (pickup = Find("ManaPickUp(Clone)")) != null, 10f));
		Play.Frame();
		Host.Mouse(pickup, "OnMouseDown");
		Play.Frame();
		Assert.Equal("Keep it up!  Spawn a Knight with 100 mana.", cinematic.dialogueText.text);
		// The enemy wizard is held back after the pickup and released only about 5.6 s later.
		Assert.False(battle.evilWizard.spawn);
		Play.Seconds(5.6f);
		Assert.True(battle.evilWizard.spawn);

		// Setting mana directly reaches the 100 the tip asks for; the next tip is expected only
		// after two frames.
		SpawnUnitsScript.mana = 100;
		Play.Frame();
		Play.Frame();
		Assert.StartsWith("Nice! Spawn the Knight", cinematic.dialogueText.text);
		Summon(battle, 2, -0.98f);
		Assert.Equal("The Knight will conquer enemy squares.  Conquer them all to win.", cinematic.dialogueText.text);
		cinematic.OkButtonTutTips();
		Assert.False(cinematic.dialogueBG.enabled);
	}

	[Fact]
	public void OkOnTheFirstTipReleasesTheEnemyAndSkipTipsEndsTheTips()
	{
		Battle battle = StartBattle();
		Cinematic cinematic = battle.cinematic;
		Play.Seconds(2.1f);
		Assert.True(cinematic.skipTipsButton.GetComponent<Image>().enabled && cinematic.skipTipsButton.GetComponent<Button>().enabled);
		cinematic.OkButtonTutTips();
		Assert.True(battle.evilWizard.spawn);
		Assert.False(cinematic.dialogueText.enabled);
		// Setting firstManaCollected directly skips the pickup click of the test above and still
		// brings the second tip a frame later.
		ManaPickUp.firstManaCollected = true;
		Play.Frame();
		Assert.Equal("Keep it up!  Spawn a Knight with 100 mana.", cinematic.dialogueText.text);
		Assert.True(cinematic.dialogueBG.enabled && cinematic.dialogueTitle.enabled && cinematic.dialogueText.enabled);

		cinematic.SkipTipButton();
		// After SkipTipButton the later tips stay hidden even when their mana condition is met,
		// while the spell slots still turn on.
		Assert.False(cinematic.dialogueText.enabled || cinematic.skipTipsButton.GetComponent<Button>().enabled);
		SpawnUnitsScript.mana = 100;
		Play.Frame();
		Play.Frame();
		Assert.False(cinematic.dialogueText.enabled);
		Assert.DoesNotContain("Nice!", cinematic.dialogueText.text);
		Assert.True(cinematic.slot01.enabled && cinematic.slot02.enabled);
	}

	/// <summary>
	/// Turns slabs to the other side as knights and skeletons do: the evil ones first, or the good
	/// ones when toGood is false.
	/// </summary>
	static void Conquer(Battle battle, int slabs, bool toGood)
	{
		// Takes the first slabs in the order FindGameObjectsWithTag returns them; slabs must not
		// exceed that count, or taken[i] is out of range.
		GameObject[] taken = GameObject.FindGameObjectsWithTag(toGood ? "EvilSlabs" : "GoodSlabs");
		for (int i = 0; i < slabs; i++)
		{
			// Destroying the root removes the whole slab hierarchy, and the opposite prefab is
			// placed at the same world position.
			Object.Destroy(taken[i].transform.root.gameObject);
			Object.Instantiate(toGood ? battle.prefabs.slabGood01 : battle.prefabs.slabEvil01, taken[i].transform.position, Quaternion.identity);
		}
		// The frame lets the frame loop remove the destroyed slabs, so later counts no longer see
		// them.
		Play.Frame();
	}

	static void FinishRows()
	{
		// All five final-slab flags are set, so every lane counts as finished whatever the level's
		// lane count.
		FightModeScript.top01FinalSlab = FightModeScript.centerFinalSlab = FightModeScript.bottom01FinalSlab = true;
		FightModeScript.top02FinalSlab = FightModeScript.bottom02FinalSlab = true;
	}

	[Theory]
	[InlineData(1, 4, true, "VictoryLvl01")]
	[InlineData(1, 3, true, null)]
	[InlineData(1, 4, false, "DefeatLvl01")]
	[InlineData(2, 4, true, "VictoryLvl01")]
	[InlineData(2, 3, true, null)]
	[InlineData(2, 4, false, "DefeatLvl01")]
	[InlineData(3, 4, true, "VictoryLvl01")]
	[InlineData(3, 3, true, null)]
	[InlineData(3, 4, false, "DefeatLvl01")]
	public void FinalRowsCountTheSlabsThatWinOrLoseTheLevel(int level, int slabs, bool toGood, string sequence)
	{
		Battle battle = StartBattle(level);
		Conquer(battle, slabs, toGood);
		FinishRows();
		Play.Seconds(3f);

		Animation camera = battle.cinematic.GetComponent<Animation>();
		// The victory and defeat animations are named for level 1 at every level; three conquered
		// slabs start neither.
		Assert.Equal(sequence == "VictoryLvl01", camera.IsPlaying("VictoryLvl01"));
		Assert.Equal(sequence == "DefeatLvl01", camera.IsPlaying("DefeatLvl01"));
		// Only a victory raises the level, so winning level 3 leaves it at 4.
		Assert.Equal(sequence == "VictoryLvl01" ? level + 1 : level, FightModeScript.level);
	}

	[Fact]
	public void AWonLevelShowsTheTallyAndTheNewSpellThenStartsTheNextLevel()
	{
		Battle battle = StartBattle();
		Cinematic cinematic = battle.cinematic;
		Conquer(battle, 4, true);
		FightModeScript.centerFinalSlab = true;
		Assert.True(Play.Until(() => cinematic.okButtonVictory.enabled, 15f));
		// The tally clears the board: four original plus four conquered good slabs show "8", and
		// the score 8 * 10 + 50 mana = 130 follows the rule checked below.
		Assert.Equal(0, Count("GoodSlabs") + Count("EvilSlabs"));
		Assert.Equal("8", cinematic.goodSlabCountDisplay.text);
		Assert.Equal("+50", cinematic.extraManaCount.text);
		Assert.Equal("$15", cinematic.coinCountText.text);
		Assert.True(cinematic.perfectText.enabled);
		Assert.Equal("Score: 130", SpawnUnitsScript.scoreDisplay.text);

		cinematic.OkButtonVictory();
		Play.Frame();
		Assert.True(cinematic.newSpellBG.enabled);
		Assert.Equal("Archer:", cinematic.spellTitle.text);
		cinematic.OkButtonNewSpell();
		// Level 2 needs 16 slab appearances before its 3 lanes of 4 evil slabs stand.
		Assert.True(Play.Until(() => SlabScript.aSlabAppears >= 16, 20f));
		Assert.Equal(2, FightModeScript.level);
		Assert.Equal(12, Count("EvilSlabs"));
		Assert.True(Play.Until(() => cinematic.slot03.enabled, 3f));
		Assert.Equal("Use WASD keys to move the camera and get a better view.", cinematic.dialogueText.text);
	}

	[Fact]
	public void ALostLevelShowsTheCountsAndRetryRestartsIt()
	{
		Battle battle = StartBattle();
		Cinematic cinematic = battle.cinematic;
		Conquer(battle, 4, false);
		FightModeScript.centerFinalSlab = true;
		Assert.True(Play.Until(() => cinematic.defeatBG.enabled, 15f));
		Assert.Equal("8", cinematic.evilSlabCountDisplay_Defeat.text);
		Assert.Equal("0", cinematic.goodSlabCountDisplay_Defeat.text);
		// On defeat the wizard drops below y -10 and the main light dims to between 0.3 and 0.5.
		Assert.True(cinematic.wizard.transform.position.y < -10f);
		Light light = cinematic.mainLight.GetComponent<Light>();
		Assert.InRange(light.intensity, 0.3f, 0.5f);

		cinematic.RestartButton_Defeat();
		Assert.False(cinematic.defeatBG.enabled);
		// Retry brings the light back to exactly 1 within 5.5 s, keeps level 1 and puts the wizard
		// back at its starting position.
		Assert.True(Play.Until(() => light.intensity == 1f, 5.5f));
		Assert.True(Play.Until(() => SlabScript.aSlabAppears >= 16, 20f));
		Assert.Equal(1, FightModeScript.level);
		Assert.Equal(4, Count("GoodSlabs"));
		Assert.Equal(new Vector3(-10.257f, 2.435f, -0.286f), cinematic.wizard.transform.position);
	}

	[Theory]
	[InlineData(2, 8, true)]
	[InlineData(3, 24, true)]
	[InlineData(3, 23, false)]
	[InlineData(4, 40, true)]
	[InlineData(4, 24, false)]
	public void PerfectNeedsTheWholeBoardOfTheLevel(int level, int slabs, bool perfect)
	{
		// The level is set after StartBattle, so only the tally reads it.
		Battle battle = StartBattle();
		FightModeScript.level = level;
		FightModeScript.goodSlabsConquered = slabs;
		battle.cinematic.ShowVictoryUI();
		Play.Seconds(6f);

		// The level here is the one a victory has already raised: level 2 needs 8 slabs, the
		// 1-lane board of level 1; level 3 needs 24 (3 lanes of 8) and level 4 needs 40 (5 lanes),
		// so 23 or 24 fall short.
		Assert.Equal(perfect, battle.cinematic.perfectText.enabled);
	}

	[Fact]
	public void TheTallyGivesTenASlabOneAManaPointAndCountsTheCoins()
	{
		Battle battle = StartBattle();
		FightModeScript.goodSlabsConquered = 5;
		SpawnUnitsScript.mana = 30;
		SpawnUnitsScript.coinsCollected = 3;
		SpawnUnitsScript.score = 0;
		battle.cinematic.ShowVictoryUI();
		Assert.True(Play.Until(() => battle.cinematic.okButtonVictory.enabled, 5f));

		// Ten per slab plus one per mana point: 5 * 10 + 30 = 80, starting from a score of 0.
		Assert.Equal(80, SpawnUnitsScript.score);
		Assert.Equal("5", battle.cinematic.goodSlabCountDisplay.text);
		Assert.Equal("+30", battle.cinematic.extraManaCount.text);
		Assert.Equal("$3", battle.cinematic.coinCountText.text);
	}

	[Fact]
	public void SkipLevelMovesOnWithReadySpellsAndMoreMana()
	{
		Battle battle = StartBattle();
		SpawnUnitsScript.chargeKnightUI = true;
		// Skipping moves on to level 2, turns on slot05, clears a charged knight and sets both
		// sides' mana to 250.
		battle.cinematic.SkipLevel();

		Assert.Equal(2, FightModeScript.level);
		Assert.True(battle.cinematic.slot05.enabled);
		Assert.False(SpawnUnitsScript.chargeKnightUI);
		Assert.Equal(250, SpawnUnitsScript.mana);
		Assert.Equal(250, SpawnUnitsScript.evilMana);
	}

	[Fact]
	public void WasdMovesTheCameraBetweenViewsOnlyAfterTheIntro()
	{
		// A plain new Battle keeps the intro running, so the d key does not yet reach the right
		// iso view.
		Battle battle = new Battle();
		Cinematic cinematic = battle.cinematic;
		Play.Frame();
		Host.PressKey("d");
		Play.Seconds(2f);
		Assert.NotEqual(cinematic.gameCamIsoR.position, cinematic.transform.position);

		cinematic.SkipButton();
		Play.Frame();
		Host.PressKey("d");
		Assert.True(Play.Until(() => cinematic.transform.position == cinematic.gameCamIsoR.position
			&& cinematic.transform.rotation == cinematic.gameCamIsoR.rotation, 3f));
		Play.Frame();
		// Pressing a from the right view sets camNavigationActiveC for the move back to the centre
		// view, and it clears once the camera arrives.
		Host.PressKey("a");
		Play.Frame();
		Assert.True(cinematic.camNavigationActiveC);
		Assert.True(Play.Until(() => !cinematic.camNavigationActiveC, 3f));
		Assert.Equal(cinematic.gameCamPos.position, cinematic.transform.position);
		Host.PressKey("w");
		Assert.True(Play.Until(() => cinematic.transform.position == cinematic.gameCamUp.position, 3f));
	}
}
