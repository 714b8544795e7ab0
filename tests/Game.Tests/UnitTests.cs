/*
 * Stages fights between units in a started battle and checks their movement, conquered slabs,
 * damage amounts, deaths and score. Player units come in through Summon on slot numbers and enemy
 * units through SpawnEvil, both at slab x positions. Play.Until then steps until the watched
 * condition holds or its time limit runs out. The nested Swings class is updated on every check
 * inside those loops to record when attack clips start, and its gap figures decide the
 * attack-rhythm asserts.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// Knights, skeleton warriors, melee, archers, catapults and fireballs (JOBS.md 8 to 13).
/// </summary>
public class UnitTests : GameTest
{
	[Fact]
	public void AKnightWalksItsLaneConquersTheRedSlabsAndCompletesTheRow()
	{
		Battle battle = StartBattle();
		SpawnUnitsScript.mana = 100;
		Knight knight = Summon(battle, 2, -0.98f).GetComponent<Knight>();
		// The knight summoned at -0.98 walks to the red slab at 0.97 and starts conquering it. 2.5
		// s later its bar and percentage text read about half.
		Assert.True(Play.Until(() => knight.isConquering, 5f));
		Assert.Equal(0.97f, knight.transform.position.x, 3);
		Play.Seconds(2.5f);
		Assert.InRange(knight.ConqueringChargerBar.fillAmount, 0.48f, 0.52f);
		Assert.Matches("^(49|50|51)%$", knight.percentage.text);

		// Each conquered slab is tagged GoodSlabs and renamed. After the last slab, the particle
		// system on the third child of the row's root is playing 0.2 s later. The knight is gone
		// within two seconds, the row holds 8 good slabs, and a coin and a mana pickup appear.
		Assert.True(Play.Until(() => battle.Slab(0.97f, 0f).CompareTag("GoodSlabs"), 3f));
		Assert.Equal("SlabGood01 (1)", battle.Slab(0.97f, 0f).name);
		Assert.True(Play.Until(() => battle.Slab(2.92f, 0f).CompareTag("GoodSlabs"), 15f));
		Assert.Equal("SlabGood02 (1)", battle.Slab(2.92f, 0f).name);
		Assert.True(Play.Until(() => FightModeScript.centerFinalSlab, 30f));
		Play.Seconds(0.2f);
		Assert.True(battle.Slab(-6.83f, 0f).transform.root.GetChild(2).GetComponent<ParticleSystem>().IsAlive());
		Assert.True(Play.Until(() => !knight, 2f));
		Assert.Equal(8, Count("GoodSlabs"));
		Assert.NotNull(Find("Coin(Clone)"));
		Assert.NotNull(Find("ManaPickUp(Clone)"));
	}

	[Fact]
	public void ASkeletonWalksTowardsThePlayerAndConquersTheBlueSlabs()
	{
		Battle battle = StartBattle();
		skeletonWarriorScript skeleton = SpawnEvil(battle, battle.prefabs.skeleton, 0.97f).GetComponent<skeletonWarriorScript>();
		// The skeleton at 0.97 stays put for 2.9 s, then conquers at -0.98, one slab left. Five
		// slabs turn evil within six seconds, and the fight ends with it at -6.83 and all 8 slabs
		// evil.
		Play.Seconds(2.9f);
		Assert.Equal(0.97f, skeleton.transform.position.x, 3);
		Assert.True(Play.Until(() => skeleton.isConquering, 3f));
		Assert.Equal(-0.98f, skeleton.transform.position.x, 3);
		Assert.True(Play.Until(() => Count("EvilSlabs") == 5, 6f));

		Assert.True(Play.Until(() => FightModeScript.centerFinalSlab, 60f));
		Assert.Equal(-6.83f, skeleton.transform.position.x, 3);
		Assert.Equal(8, Count("EvilSlabs"));
	}

	[Fact]
	public void ASkeletonQueuedBehindAnotherFollowsItDownTheLane()
	{
		Battle battle = StartBattle();
		SpawnEvil(battle, battle.prefabs.skeleton, 0.97f);
		skeletonWarriorScript behind = SpawnEvil(battle, battle.prefabs.skeleton, 2.92f).GetComponent<skeletonWarriorScript>();

		// The second skeleton, starting at 2.92 behind the first, must get past x 0.98 within 15
		// s.
		Assert.True(Play.Until(() => behind.transform.position.x < 0.98f, 15f));
	}

	/// <summary>
	/// When a unit starts a swing: watched each frame, a swing starts when one of the clips begins
	/// or begins again.
	/// </summary>
	sealed class Swings
	{
		/// <summary>
		/// The Animation of the watched unit, read on every Watch.
		/// </summary>
		readonly Animation anims;
		readonly string[] clips;
		/// <summary>
		/// The clip and clip time seen at the previous Watch, which tell a new swing from one still
		/// running.
		/// </summary>
		string clip;
		float time;
		/// <summary>
		/// Time.time of each swing start, in the order they were seen.
		/// </summary>
		public readonly List<float> starts = new List<float>();

		public Swings(Component unit, params string[] clips)
		{
			anims = unit.GetComponent<Animation>();
			this.clips = clips;
		}

		/// <summary>
		/// Takes the last listed clip that is playing, and its time. A start is recorded when the
		/// playing clip differs from the previous one, or when its time went back. Example:
		/// Attack02 at 0.7 s and then at 0.05 s counts as a restart. A frame with no clip playing
		/// sets clip to null, so the next clip that plays counts as a start.
		/// </summary>
		public void Watch()
		{
			string now = null;
			float at = 0f;
			foreach (string name in clips)
			{
				if (anims.IsPlaying(name))
				{
					now = name;
					at = anims[name].time;
				}
			}
			if (now != null && (now != clip || at < time))
				starts.Add(Time.time);
			clip = now;
			time = at;
		}

		/// <summary>
		/// Smallest difference between consecutive starts. With fewer than two starts it stays
		/// float.MaxValue, so the callers also check the count.
		/// </summary>
		public float ShortestGap()
		{
			float gap = float.MaxValue;
			for (int i = 1; i < starts.Count; i++)
				gap = System.Math.Min(gap, starts[i] - starts[i - 1]);
			return gap;
		}

		/// <summary>
		/// Average spacing between the first and last starts: starts at 1, 2.2 and 3.4 give (3.4 -
		/// 1) / 2 = 1.2. It needs at least two starts, and its one caller checks for four.
		/// </summary>
		public float MeanGap()
		{
			return (starts[starts.Count - 1] - starts[0]) / (starts.Count - 1);
		}
	}

	[Fact]
	public void AKnightAndASkeletonTradeBlowsUntilOneDiesForTenPointsAndSinks()
	{
		Battle battle = StartBattle(2);
		SpawnUnitsScript.mana = 100;
		Knight knight = Summon(battle, 2, -0.98f).GetComponent<Knight>();
		skeletonWarriorScript skeleton = SpawnEvil(battle, battle.prefabs.skeleton, 0.97f).GetComponent<skeletonWarriorScript>();
		// The skeleton swings far more often, so here it comes wounded by three splashes.
		for (int i = 0; i < 3; i++)
			skeleton.SendMessage("OnTriggerEnter", Object.Instantiate(battle.prefabs.damageRangeGood, Vector3.down * 10f, Quaternion.identity).GetComponent<Collider>());
		// Attack03 and Attack04 hurt too: their sword is out 0.25 s in, when the script checks.
		Animation swings = skeleton.GetComponent<Animation>();
		// health holds the knight's health from the previous check. A drop seen while Attack03 or
		// Attack04 plays is counted, and the loop ends when either unit dies.
		float health = 1f;
		int hurtBy03Or04 = 0;
		Assert.True(Play.Until(() =>
		{
			if (knight.knightHealth < health && (swings.IsPlaying("Attack03") || swings.IsPlaying("Attack04")))
				hurtBy03Or04++;
			health = knight.knightHealth;
			return skeleton.dead || knight.knightDead;
		}, 30f));
		Assert.True(hurtBy03Or04 > 0);

		// The skeleton loses. The knight is hurt but alive, and both health bars match their
		// script values. Score is 10 and spawnedSkeletons reads -1, a coin appears within a
		// second, and the skeleton's object is removed within five seconds.
		Assert.True(skeleton.dead);
		Assert.True(knight.knightHealth < 1f);
		Assert.Equal(knight.knightHealth, knight.unitHealthFill.fillAmount);
		Assert.Equal(0f, skeleton.unitHealthFill.fillAmount);
		Assert.Equal(10, SpawnUnitsScript.score);
		Assert.Equal(-1, EvilWizard.spawnedSkeletons);
		Assert.True(Play.Until(() => Find("Coin(Clone)") != null, 1f));
		Assert.True(Play.Until(() => !skeleton, 5f));
	}

	[Fact]
	public void InMeleeAKnightSwingsEveryTwoSecondsOrSoAndASkeletonPausesBetweenBlows()
	{
		Battle battle = StartBattle(2);
		SpawnUnitsScript.mana = 100;
		Knight knight = Summon(battle, 2, -0.98f).GetComponent<Knight>();
		skeletonWarriorScript skeleton = SpawnEvil(battle, battle.prefabs.skeleton, 0.97f).GetComponent<skeletonWarriorScript>();
		// The knight's clip names have a space before the number; the skeleton's do not.
		Swings knightSwings = new Swings(knight, "Attack 01", "Attack 02", "Attack 03");
		Swings skeletonSwings = new Swings(skeleton, "Attack02", "Attack03", "Attack04");
		Assert.True(Play.Until(() =>
		{
			knightSwings.Watch();
			skeletonSwings.Watch();
			return skeleton.dead || knight.knightDead;
		}, 30f));

		// A knight's swing comes 1.5 to 2.5 s after the last; a skeleton's 0.8 s clip is followed
		// by a pause of 0.15 to 0.55 s, and by its whole hit reaction when it is struck.
		Assert.True(knightSwings.starts.Count >= 2 && knightSwings.ShortestGap() >= 1.5f);
		Assert.True(skeletonSwings.starts.Count >= 4 && skeletonSwings.MeanGap() >= 1.15f);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void AgainstACrystalEachSwingPlaysItsWholeClip(bool skeletonAttacks)
	{
		Battle battle = StartBattle(2);
		Component unit;
		// One case has a player crystal facing a skeleton, the other a knight facing an evil
		// crystal. The attacker is watched under every clip name of both units, and each swing
		// must start at least 0.8 s after the one before.
		if (skeletonAttacks)
		{
			Summon(battle, 1, -0.98f);
			unit = SpawnEvil(battle, battle.prefabs.skeleton, 0.97f).transform;
		}
		else
		{
			SpawnUnitsScript.mana = 100;
			unit = Summon(battle, 2, -0.98f).transform;
			SpawnEvil(battle, battle.prefabs.evilCrystal, 0.97f);
		}
		Swings swings = new Swings(unit, "Attack01", "Attack02", "Attack03", "Attack04", "Attack 01", "Attack 02", "Attack 03");
		// The condition always returns false, so the loop always runs the full six seconds and its
		// result is not needed.
		Play.Until(() =>
		{
			swings.Watch();
			return false;
		}, 6f);

		Assert.True(swings.starts.Count >= 2 && swings.ShortestGap() >= 0.8f);
	}

	[Fact]
	public void ArchersShootArrowsAlongTheirLane()
	{
		Battle battle = StartBattle(2);
		SpawnUnitsScript.mana = 100;
		GameObject archer = Summon(battle, 3, -0.98f);
		PowerCrystal crystal = SpawnEvil(battle, battle.prefabs.evilCrystal, 4.87f).GetComponent<PowerCrystal>();
		GameObject arrow = null;
		// The archer at -0.98 shoots an arrow above y 1 at the evil crystal at 4.87. The first hit
		// leaves the crystal at 0.9, and the arrow is gone within three seconds.
		Assert.True(Play.Until(() => (arrow = Find("ArrowBlue(Clone)")) != null, 3f));
		Assert.True(arrow.transform.position.y > 1f);
		Assert.True(Play.Until(() => crystal.unitHealthFill.fillAmount < 1f, 2f));
		Assert.Equal(0.9f, crystal.unitHealthFill.fillAmount, 3);
		Assert.True(Play.Until(() => !arrow, 3f));

		// An evil archer at 2.92 shoots back, and its first hit leaves the archer at 0.75. The
		// archer dies within 30 s and its slab is freed.
		SpawnEvil(battle, battle.prefabs.evilArcher, 2.92f);
		Assert.True(Play.Until(() => Find("ArrowEvil(Clone)") != null, 5f));
		Assert.True(Play.Until(() => archer.GetComponent<ArcherGetsHit>().archerHealth < 1f, 3f));
		Assert.Equal(0.75f, archer.GetComponent<ArcherGetsHit>().archerHealth, 3);
		Assert.True(Play.Until(() => !archer, 30f));
		Assert.False(battle.Slab(-0.98f, 0f).GetComponent<SlabCollider>().occupied);
	}

	[Theory]
	[InlineData(4.87f, false)]
	[InlineData(0.97f, true)]
	public void TheCatapultLobsAtFarTargetsRollsAtNearOnesAndTheRockHurts(float target, bool rolls)
	{
		Battle battle = StartBattle(4);
		SpawnUnitsScript.mana = 150;
		GameObject catapult = Summon(battle, 5, -2.93f);
		// spawnedEvilCrystals is set to 1, so a single counted break brings it to 0. A second
		// count would leave -1 instead.
		EvilWizard.spawnedEvilCrystals = 1;
		PowerCrystal crystal = SpawnEvil(battle, battle.prefabs.evilCrystal, target).GetComponent<PowerCrystal>();
		// The rock is the catapult's sixth child, and the wait ends as soon as it leaves its
		// resting place.
		Rigidbody rock = catapult.transform.GetChild(5).GetComponent<Rigidbody>();
		Vector3 rest = rock.transform.position;
		Assert.True(Play.Until(() => rock.transform.position != rest, 5f));

		// The rock stays kinematic against the near crystal at 0.97 and is not kinematic against
		// the far one at 4.87. In both cases the first hit leaves the crystal at 0.66.
		Assert.Equal(rolls, rock.isKinematic);
		Assert.True(Play.Until(() => crystal.unitHealthFill.fillAmount < 1f, 3f));
		Assert.Equal(0.66f, crystal.unitHealthFill.fillAmount, 3);
		// Two more rocks break it, and the break counts once.
		rock.SendMessage("OnTriggerEnter", crystal.GetComponent<Collider>());
		rock.SendMessage("OnTriggerEnter", crystal.GetComponent<Collider>());
		Play.Seconds(0.3f);
		// After two more hits sent by hand, the crystal is gone, score is 10 and both crystal
		// counters read 0.
		Assert.False(crystal);
		Assert.Equal(10, SpawnUnitsScript.score);
		Assert.Equal(0, EvilWizard.spawnedEvilCrystals);
		Assert.Equal(0, SpawnUnitsScript.spawnedPowerCrystalsGood);
	}

	[Fact]
	public void AGoodCatapultRocksASkeletonInReachAndBreaksUnderItsSword()
	{
		Battle battle = StartBattle(4);
		SpawnUnitsScript.mana = 150;
		CatapultGood catapult = Summon(battle, 5, -4.88f).GetComponent<CatapultGood>();
		skeletonWarriorScript skeleton = SpawnEvil(battle, battle.prefabs.skeleton, 0.97f).GetComponent<skeletonWarriorScript>();
		// The catapult at -4.88 switches to proximity attack once the skeleton from 0.97 comes
		// near, and one rock halves the skeleton's health.
		Assert.True(Play.Until(() => catapult.proximityAttackActive, 20f));
		Assert.True(Play.Until(() => skeleton.skeletonWarriorHealth < 1f, 3f));
		Assert.Equal(0.5f, skeleton.skeletonWarriorHealth, 3);

		// The skeleton then breaks the catapult, and its health bar reads 0. Its slab is free 2.1
		// s after the break and the object is gone 4 s after that.
		Assert.True(Play.Until(() => catapult.destroyed, 15f));
		Assert.Equal(0f, catapult.unitHealthFill.fillAmount);
		Play.Seconds(2.1f);
		Assert.False(battle.Slab(-4.88f, 0f).GetComponent<SlabCollider>().occupied);
		Play.Seconds(4f);
		Assert.False(catapult);
	}

	[Fact]
	public void TheEvilCatapultBitesAndSpitsAcidAtKnightsAndDiesOfItsWounds()
	{
		Battle battle = StartBattle(4);
		SpawnUnitsScript.mana = 100;
		Knight far = Summon(battle, 2, -4.88f).GetComponent<Knight>();
		CatapultEvil catapult = SpawnEvil(battle, battle.prefabs.evilCatapult, 6.82f).GetComponent<CatapultEvil>();
		// The knight spawned at -0.98 on row 2.03 faces a second evil catapult at 2.92, while the
		// player's knight at -4.88 faces the one at 6.82. Their first wounds leave them at 0.85
		// and 0.5.
		Knight near = SpawnEvil(battle, battle.prefabs.knight, -0.98f, 2.03f).GetComponent<Knight>();
		SpawnEvil(battle, battle.prefabs.evilCatapult, 2.92f, 2.03f);
		Assert.True(Play.Until(() => near.knightHealth < 1f, 12f));
		Assert.Equal(0.85f, near.knightHealth, 3);
		Assert.True(Play.Until(() => far.knightHealth < 1f, 12f));
		Assert.Equal(0.5f, far.knightHealth, 3);

		// ReduceHealth(1) destroys the catapult within a frame and starts its Death clip. The
		// object is gone within 3.5 s and its slab is freed.
		catapult.ReduceHealth(1f);
		Play.Frame();
		Assert.True(catapult.destroyed);
		Assert.True(catapult.GetComponent<Animation>().IsPlaying("Death"));
		Assert.True(Play.Until(() => !catapult, 3.5f));
		Assert.False(battle.Slab(6.82f, 0f).GetComponent<SlabCollider>().occupied);
	}

	[Fact]
	public void TheEnergyBallFliesFromTheStaffToTheClickedEnemyAndSplashes()
	{
		Battle battle = StartBattle(3);
		skeletonWarriorScript target = SpawnEvil(battle, battle.prefabs.skeleton, 2.92f).GetComponent<skeletonWarriorScript>();
		skeletonWarriorScript neighbour = SpawnEvil(battle, battle.prefabs.skeleton, 2.92f, 2.03f).GetComponent<skeletonWarriorScript>();
		SpawnUnitsScript.mana = 200;
		// With 200 mana, slot 4 and a click on the skeleton at 2.92 spawn the ball within half a
		// unit of the wizard's staff. This spends all the mana and starts the energy ball
		// recharge.
		battle.slots[3].slot04();
		Play.Frame();
		Assert.True(Host.Mouse(target.gameObject, "OnMouseDown"));
		Play.Frame();
		GameObject ball = Find("EnergyBall(Clone)");
		Assert.True(Vector3.Distance(battle.spawnUnits.wizardStaff.position, ball.transform.position) < 0.5f);
		Assert.Equal(0, SpawnUnitsScript.mana);
		Assert.True(SpawnUnitsScript.chargeEnergyBallUI);

		// The target dies within two seconds with health 0. The neighbour on row 2.03 at the same
		// x is hurt by the splash but survives, and the ball is gone one frame later.
		Assert.True(Play.Until(() => target.dead, 2f));
		Assert.Equal(0f, target.skeletonWarriorHealth);
		Assert.True(neighbour.skeletonWarriorHealth < 1f && !neighbour.dead);
		Play.Frame();
		Assert.False(ball);
	}

	[Fact]
	public void TheEvilWizardsFireballKillsTheUnitItsDetectorFinds()
	{
		Battle battle = StartBattle(3);
		SpawnUnitsScript.mana = 100;
		Knight knight = Summon(battle, 2, -2.93f).GetComponent<Knight>();
		SpawnUnitsScript.evilMana = 200;
		// The detector's collider is switched on by hand. Two frames later all 200 evil mana is
		// spent, a fireball exists and the evil wizard plays FireBall_Center.
		GameObject.Find("FireBallEnemyDetector").GetComponent<BoxCollider>().enabled = true;
		Play.Frame();
		Play.Frame();
		Assert.Equal(0, SpawnUnitsScript.evilMana);
		Assert.NotNull(Find("EvilFireBall(Clone)"));
		Assert.True(battle.evilWizard.GetComponent<Animation>().IsPlaying("FireBall_Center"));

		// The knight at -2.93 is destroyed within three seconds and its slab is freed.
		Assert.True(Play.Until(() => !knight, 3f));
		Assert.False(battle.Slab(-2.93f, 0f).GetComponent<SlabCollider>().occupied);
	}
}
