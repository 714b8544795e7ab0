/*
 * Exercises the battle's spell bar, summoning, mana pickups and destroy mode. Each test starts a
 * battle, sets the static mana and recharge fields of SpawnUnitsScript directly, and presses slots
 * or sends mouse messages to slabs and units. It then asserts the selected spell, the spawned
 * objects and the UI. Because mana, the charge flags and the counters are static, each test sets
 * the ones it depends on before acting. The Pickups helper counts dropped mana for the timing
 * test.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The spell bar, summoning, mana and destroy mode (JOBS.md 5, 6, 7, 17).
/// </summary>
public class SpellTests : GameTest
{
	[Fact]
	public void SlotsShowWhatIsAffordableAndTheGhostFollowsTheHover()
	{
		Battle battle = StartBattle();
		SpellButtonsUI crystal = battle.slots[0];
		SpellButtonsUI knight = battle.slots[1];
		Play.Frame();
		// At the start the crystal slot shows its available colour and the knight slot its
		// charging colour. Pressing the knight slot leaves spell 2 unselected.
		Assert.Equal(crystal.buttonAvailable, crystal.GetComponent<Image>().color);
		Assert.Equal(knight.buttonCharging, knight.GetComponent<Image>().color);
		knight.slot02();
		Assert.False(battle.spawnUnits.spell02Selected);

		// With the crystal selected, hovering the slab at x -4.88 puts the ghost on it at y 0.142.
		// Leaving the slab parks the ghost at (0, -30, 0). A right click while hovering cancels
		// the selection and parks the ghost again.
		crystal.slot01();
		Play.Frame();
		Assert.True(battle.spawnUnits.spell01Selected && battle.spawnUnits.slot01Selected.enabled);
		GameObject slab = battle.Slab(-4.88f, 0f);
		GameObject ghost = GameObject.Find("PowerCrystal_Ghost");
		Host.Mouse(slab, "OnMouseEnter");
		Assert.Equal(new Vector3(-4.88f, 0.142f, 0f), ghost.transform.position);
		Host.Mouse(slab, "OnMouseExit");
		Assert.Equal(new Vector3(0f, -30f, 0f), ghost.transform.position);
		Host.Mouse(slab, "OnMouseEnter");
		Host.MouseButton(1, true);
		Play.Frame();
		Host.MouseButton(1, false);
		Assert.Equal(new Vector3(0f, -30f, 0f), ghost.transform.position);
		Assert.False(battle.spawnUnits.spell01Selected);
		crystal.slot01();
		Play.Seconds(1f);

		// Clicking the slab summons a crystal. Five seconds later the slot's second child is shown
		// as a fill about half full, and the slot shows its charging colour.
		Host.Mouse(slab, "OnMouseDown");
		Play.Seconds(5f);
		Image fill = crystal.transform.GetChild(1).GetComponent<Image>();
		Assert.True(fill.enabled);
		Assert.InRange(fill.fillAmount, 0.48f, 0.52f);
		Assert.Equal(crystal.buttonCharging, crystal.GetComponent<Image>().color);
	}

	[Theory]
	[InlineData(1, 50)]
	[InlineData(2, 100)]
	[InlineData(3, 100)]
	[InlineData(4, 200)]
	[InlineData(5, 150)]
	public void ASpellIsSelectableOnlyWithItsManaAndNoRecharge(int spell, int cost)
	{
		Battle battle = StartBattle(3);
		SpellButtonsUI slot = battle.slots[spell - 1];
		// Cost minus one (49 for spell 1, 199 for spell 4) is the largest amount that must still
		// be refused.
		SpawnUnitsScript.mana = cost - 1;
		slot.SpellSelect(spell);
		Assert.Equal(0, battle.spawnUnits.spellNumber);

		SpawnUnitsScript.mana = cost;
		// Enough mana is still refused while every recharge flag is set. Only after all flags are
		// cleared does the slot select its spell, and fireBallSelected follows only for spell 4.
		SpawnUnitsScript.chargePowerCrystalUI = SpawnUnitsScript.chargeKnightUI = SpawnUnitsScript.chargeArcherUI = true;
		SpawnUnitsScript.chargeEnergyBallUI = SpawnUnitsScript.chargeCatapultUI = true;
		slot.SpellSelect(spell);
		Assert.Equal(0, battle.spawnUnits.spellNumber);

		SpawnUnitsScript.chargePowerCrystalUI = SpawnUnitsScript.chargeKnightUI = SpawnUnitsScript.chargeArcherUI = false;
		SpawnUnitsScript.chargeEnergyBallUI = SpawnUnitsScript.chargeCatapultUI = false;
		slot.SpellSelect(spell);
		Assert.Equal(spell, battle.spawnUnits.spellNumber);
		Assert.Equal(spell == 4, SpawnUnitsScript.fireBallSelected);
	}

	[Fact]
	public void PickedSpellsFillTheSlotsFromTheFirst()
	{
		Battle battle = StartBattle(3);
		GameObject selection = GameObject.Find("SpellSelection");
		// SendMessage calls the named handler on the selection object. Picks are made in the order
		// knight, then crystal, one frame apart.
		selection.SendMessage("Knight");
		Play.Frame();
		selection.SendMessage("PowerCrystalSpell");
		Play.Frame();
		// The first pick fills slot 1 (knight, 2) and the second fills slot 2 (crystal, 1). So
		// pressing slot 1 with 100 mana selects spell 2.
		Assert.Equal(2, SpellSelection.slot01Selection);
		Assert.Equal(1, SpellSelection.slot02Selection);

		SpawnUnitsScript.mana = 100;
		battle.slots[0].slot01();
		Assert.Equal(2, battle.spawnUnits.spellNumber);
	}

	[Theory]
	[InlineData(1, false)]
	[InlineData(4, true)]
	public void TheRechargeEndsOnlyWhenTheSpellIsAffordableButTheEnergyBallsAlways(int spell, bool endsWithoutMana)
	{
		Battle battle = StartBattle(3);
		Play.Frame();
		// Both recharges start with no mana. After 34 seconds the crystal's recharge is still
		// waiting, while the energy ball's has ended anyway. Giving 200 mana then ends both within
		// a frame, and the slot's fill reads 1.
		SpawnUnitsScript.mana = 0;
		SpawnUnitsScript.chargePowerCrystalUI = SpawnUnitsScript.chargeEnergyBallUI = true;
		Play.Seconds(34f);
		bool charging = spell == 1 ? SpawnUnitsScript.chargePowerCrystalUI : SpawnUnitsScript.chargeEnergyBallUI;
		Assert.Equal(!endsWithoutMana, charging);

		SpawnUnitsScript.mana = 200;
		Play.Frame();
		Assert.False(SpawnUnitsScript.chargePowerCrystalUI || SpawnUnitsScript.chargeEnergyBallUI);
		Assert.Equal(1f, battle.slots[spell - 1].transform.GetChild(1).GetComponent<Image>().fillAmount);
	}

	[Theory]
	[InlineData(1, false)]
	[InlineData(2, true)]
	public void NumberKeysSelectSpellsFromLevelTwo(int level, bool selected)
	{
		Battle battle = StartBattle(level);
		SpawnUnitsScript.mana = 100;
		Play.Frame();
		// Key 2 with 100 mana selects spell 2 at level 2, but leaves it unselected at level 1.
		Host.PressKey("2");
		Play.Frame();

		Assert.Equal(selected, battle.spawnUnits.spell02Selected);
	}

	[Theory]
	[InlineData(1, 50, "PowerCystal_Good(Clone)", 0f)]
	[InlineData(2, 100, "Medieval Knight Blue(Clone)", 0f)]
	[InlineData(3, 100, "Archer Blue(Clone)", 0f)]
	[InlineData(5, 150, "Catapult_Good(Clone)", 0.22f)]
	public void ClickingAFreeBlueSlabSummonsTheSelectedUnitForItsMana(int slot, int cost, string unit, float offset)
	{
		Battle battle = StartBattle(4);
		// Mana equals the cost exactly, so a summon leaves 0 and the text reads "0". The unit
		// stands at the slab x at y 0.142, and the catapult stands 0.22 further right. The
		// selection is cleared, and only the summoned unit's own flag among the crystal and knight
		// recharge flags is set.
		SpawnUnitsScript.mana = cost;
		Summon(battle, slot, -2.93f);

		GameObject summoned = Find(unit);
		Assert.Equal(new Vector3(-2.93f + offset, 0.142f, 0f), summoned.transform.position);
		Assert.Equal(0, SpawnUnitsScript.mana);
		Assert.Equal("0", battle.cinematic.manaText.text);
		Assert.Equal(0, battle.spawnUnits.spellNumber);
		Assert.Equal(slot == 1, SpawnUnitsScript.chargePowerCrystalUI);
		Assert.Equal(slot == 2, SpawnUnitsScript.chargeKnightUI);
	}

	[Fact]
	public void AnOccupiedSlabTakesNoSecondUnit()
	{
		Battle battle = StartBattle();
		SpawnUnitsScript.mana = 100;
		Summon(battle, 1, -2.93f);
		Play.Frame();
		// Clearing the crystal recharge removes that block, so only the occupied slab can refuse
		// the second crystal. One Units object stays and 50 of the 100 mana is left.
		SpawnUnitsScript.chargePowerCrystalUI = false;
		Summon(battle, 1, -2.93f);

		Assert.Equal(1, Count("Units"));
		Assert.Equal(50, SpawnUnitsScript.mana);
	}

	[Fact]
	public void CrystalsDropManaThatAClickCollects()
	{
		Battle battle = StartBattle();
		Summon(battle, 1, -6.83f);
		// No pickup exists 6.8 s after the crystal is summoned at -6.83, but one appears within
		// the next 0.4 s. So the first drop falls between 6.8 and 7.2 s.
		Play.Seconds(6.8f);
		Assert.Null(Find("ManaPickUp(Clone)"));
		GameObject pickup = null;
		Assert.True(Play.Until(() => (pickup = Find("ManaPickUp(Clone)")) != null, 0.4f));
		Play.Frame();

		// Clicking the pickup adds 50 mana, updates the mana text, plays CollectMana on the wizard
		// and destroys the pickup.
		Assert.True(Host.Mouse(pickup, "OnMouseDown"));
		Play.Frame();
		Assert.Equal(50, SpawnUnitsScript.mana);
		Assert.Equal("50", battle.cinematic.manaText.text);
		Assert.True(battle.wizard.GetComponent<Animation>().IsPlaying("CollectMana"));
		Assert.False(pickup);
	}

	[Fact]
	public void AnEvilCrystalsManaGoesToTheEvilWizardWithoutAClick()
	{
		Battle battle = StartBattle();
		SpawnEvil(battle, battle.prefabs.evilCrystal, 4.87f);
		// evilMana is zeroed after the crystal is spawned. It then reaches 50 without any click,
		// while the player's mana reads 50 and both evil pickup flags are cleared.
		SpawnUnitsScript.evilMana = 0;
		Assert.True(Play.Until(() => SpawnUnitsScript.evilMana == 50, 8f));

		Assert.Equal(50, SpawnUnitsScript.mana);
		Assert.True(battle.evilWizard.GetComponent<Animation>().IsPlaying("CollectMana"));
		Assert.False(SpawnUnitsScript.evilManaSpawned || SpawnUnitsScript.pickUpManaEvil);
		// One frame later no mana pickup is left in the scene.
		Play.Frame();
		Assert.Null(Find("ManaPickUp(Clone)"));
	}

	// A player's crystal follows the player's crystal count alone.
	[Theory]
	[InlineData(1, 2, 0, 5f)]
	[InlineData(2, 1, 2, 5f)]
	[InlineData(2, 2, 0, 8f)]
	[InlineData(4, 2, 0, 12f)]
	public void TheCrystalsManaIntervalFollowsTheLevelAndTheCrystalCounts(int level, int goodCrystals, int evilCrystals, float interval)
	{
		Battle battle = StartBattle(level);
		SpawnUnitsScript.spawnedPowerCrystalsGood = goodCrystals;
		EvilWizard.spawnedEvilCrystals = evilCrystals;
		// The counters are set before a crystal is placed on the first child of the slab at -6.83.
		// Timing starts at the second pickup and runs to the third, and is compared to one decimal
		// place. Example: with level 2 the interval is 5 s for one good crystal but 8 s for two,
		// while two evil crystals change nothing.
		Object.Instantiate(battle.prefabs.goodCrystal, battle.Slab(-6.83f, 0f).transform.GetChild(0).position, Quaternion.identity);
		Assert.True(Play.Until(() => Pickups() == 2, 20f));
		float second = Time.time;
		Assert.True(Play.Until(() => Pickups() == 3, 20f));

		Assert.Equal(interval, Time.time - second, 1);
	}

	/// <summary>
	/// Counts the scene objects named ManaPickUp(Clone) on each call, so collected pickups drop out
	/// of the count.
	/// </summary>
	static int Pickups()
	{
		int pickups = 0;
		foreach (GameObject go in Host.SceneObjects())
		{
			if (go.name == "ManaPickUp(Clone)")
				pickups++;
		}
		return pickups;
	}

	[Fact]
	public void DestroyModeRemovesAUnitForManaAndARightClickLeavesIt()
	{
		Battle battle = new Battle();
		Play.Frame();
		// Before the cinematic is skipped, the x key does not turn destroy mode on.
		Host.PressKey("x");
		Play.Frame();
		Assert.False(Cursors.destroyButtonActive);

		battle.cinematic.SkipButton();
		// After the skip, the test waits for aSlabAppears to reach 16 before summoning. Pressing x
		// then turns on destroy mode within two frames, hides the destroy button image and sets
		// the destroy cursor.
		Assert.True(Play.Until(() => SlabScript.aSlabAppears >= 16, 30f));
		GameObject crystal = Summon(battle, 1, -4.88f);
		Host.PressKey("x");
		Play.Frame();
		Play.Frame();
		Assert.True(Cursors.destroyButtonActive);
		Assert.False(battle.destroyButton.GetComponent<Image>().enabled);
		Assert.Equal(battle.cursors.cursorDestroySpells, Cursor.current);
		// Hovering the crystal puts the destroy selector on it. A click removes the crystal within
		// 0.3 s, frees its slab and leaves a mana pickup 2 units above the slab. A right click
		// then leaves destroy mode and restores the button and the default cursor.
		Assert.True(Host.Mouse(crystal, "OnMouseEnter"));
		Assert.Equal(crystal.transform.position, battle.destroySelector.transform.position);

		Host.Mouse(crystal, "OnMouseDown");
		Play.Seconds(0.3f);
		Assert.False(crystal);
		Assert.False(battle.Slab(-4.88f, 0f).GetComponent<SlabCollider>().occupied);
		Assert.Equal(new Vector3(-4.88f, 2f, 0f), Find("ManaPickUp(Clone)").transform.position);

		Host.MouseButton(1, true);
		Play.Frame();
		Assert.False(Cursors.destroyButtonActive);
		Assert.True(battle.destroyButton.GetComponent<Image>().enabled);
		Assert.Equal(battle.cursors.cursorDefault, Cursor.current);
	}
}
