/*
 * Starts battles, runs simulated play time and checks the evil wizard's spending: a crystal on a
 * far red slab, a spawn pause of about twenty seconds, a crystal cap on level one, skeletons from
 * level two, a second crystal after a conquered row, and an emergency skeleton. Each test writes
 * static mana and counters on EvilWizard and SpawnUnitsScript before setting spawn, so the tests
 * depend on that shared static state.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// The evil wizard's spending (JOBS.md 14).
/// </summary>
public class WizardTests : GameTest
{
	[Fact]
	public void TheEvilWizardSpendsItsManaOnACrystalOnAFarRedSlabThenWaitsAndIdles()
	{
		Battle battle = StartBattle();
		EvilWizard wizard = battle.evilWizard;
		wizard.spawn = true;
		Assert.True(Play.Until(() => EvilWizard.spawnedEvilCrystals == 1, 3f));
		Assert.True(Find("PowerCrystal_Evil(Clone)").transform.position.x > 3f);
		// One crystal leaves the wizard's mana at exactly zero.
		Assert.Equal(0, SpawnUnitsScript.evilMana);
		Assert.True(wizard.GetComponent<Animation>().IsPlaying("CastSpell") || wizard.GetComponent<Animation>().IsPlaying("CastSpell02"));

		// Spawn must still be off at 19.8 s and back on by 20.1 s, which pins the pause to that
		// window.
		Play.Seconds(19.8f);
		Assert.False(wizard.spawn);
		Play.Seconds(0.3f);
		Assert.True(wizard.spawn);
		Assert.True(Play.Until(() => wizard.GetComponent<Animation>().IsPlaying("Idle02"), 5f));
	}

	[Theory]
	[InlineData(2, 1)]
	[InlineData(3, 0)]
	public void OnLevelOneTheEvilWizardsCrystalsStopAtThree(int crystals, int more)
	{
		Battle battle = StartBattle();
		SpawnUnitsScript.evilMana = 1000;
		EvilWizard.spawnedEvilCrystals = crystals;
		battle.evilWizard.spawn = true;
		// With 1000 mana, mana cannot be the limit: 2 crystals grow to 3, while 3 stay at 3, and
		// level one sends no skeletons.
		Play.Seconds(10f);

		Assert.Equal(crystals + more, EvilWizard.spawnedEvilCrystals);
		Assert.Equal(0, EvilWizard.spawnedSkeletons);
	}

	[Fact]
	public void FromLevelTwoTheEvilWizardSendsSkeletonsTwentySecondsApart()
	{
		Battle battle = StartBattle(2);
		SpawnUnitsScript.evilMana = 1000;
		EvilWizard.spawnedEvilCrystals = 2;
		battle.evilWizard.spawn = true;
		Assert.True(Play.Until(() => EvilWizard.spawnedSkeletons == 1, 30f));
		Assert.NotNull(Find("SkeletonWarrior(Clone)"));
		Assert.False(battle.evilWizard.skeletonCharged);
		// No second skeleton 19.5 s after the first, yet skeletonCharged turns true within the
		// next second.
		Play.Seconds(19.5f);
		Assert.Equal(1, EvilWizard.spawnedSkeletons);
		Assert.True(Play.Until(() => battle.evilWizard.skeletonCharged, 1f));
	}

	[Fact]
	public void ACrystalOnAConqueredRowRestartsTheRowCycleSoAnotherFollows()
	{
		Battle battle = StartBattle(3);
		foreach (GameObject slab in GameObject.FindGameObjectsWithTag("EvilSlabs"))
			slab.GetComponent<SlabCollider>().rowTop02 = true;
		FightModeScript.top02FinalSlab = true;
		SpawnUnitsScript.evilMana = 1000;
		battle.evilWizard.spawn = true;
		Assert.True(Play.Until(() => EvilWizard.spawnedEvilCrystals == 1, 5f));
		// The first crystal counts one conquered-row case.
		Assert.Equal(1, battle.evilWizard.checkForConqueredRowCases);

		Assert.True(Play.Until(() => EvilWizard.spawnedEvilCrystals == 2, 40f));
	}

	[Theory]
	[InlineData(50, 0)]
	[InlineData(100, 1)]
	public void ARowWithFewRedSlabsGetsAnEmergencySkeletonOnlyWithTheEvilWizardsMana(int evilMana, int skeletons)
	{
		Battle battle = StartBattle(3);
		SpawnUnitsScript.mana = 500;
		SpawnUnitsScript.evilMana = evilMana;
		battle.evilWizard.skeletonWarriorAvailable = true;
		Play.Frame();
		// Removing two slabs on the row at z 4.06 leaves it with few red slabs.
		Object.Destroy(battle.Slab(0.97f, 4.06f).transform.root.gameObject);
		Object.Destroy(battle.Slab(2.92f, 4.06f).transform.root.gameObject);
		Play.Seconds(1f);

		Assert.Equal(skeletons, EvilWizard.spawnedSkeletons);
		// A skeleton costs 100: 100 mana leaves 0, while 50 buys nothing and stays at 50.
		Assert.Equal(evilMana - 100 * skeletons, SpawnUnitsScript.evilMana);
		if (skeletons == 1)
			Assert.Equal(new Vector3(6.82f, 0.142f, 4.06f), Find("SkeletonWarrior(Clone)").transform.position);
	}
}
