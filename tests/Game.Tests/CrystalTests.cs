/*
 * Tests unit health by handing the colliders of hit prefabs to OnTriggerEnter through SendMessage,
 * so damage is applied without any physical contact. Hit instantiates a prefab and returns its
 * collider. Unit reads a BattlePrefabs field by name, puts the prefab on the side its tag implies,
 * and returns the component that carries a unitHealthFill field. Health then reads that Image's
 * fillAmount. The two facts follow whole crystal lives. The theories tabulate what one hit leaves
 * of the bar and how many hits empty it.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Power crystals (JOBS.md 15), and the damage each hit deals to every unit and the kill at an
/// empty bar.
/// </summary>
public class CrystalTests : GameTest
{
	/// <summary>
	/// The hit is spawned at y -10, below the board. Only its collider is used.
	/// </summary>
	static Collider Hit(GameObject prefab)
	{
		return Object.Instantiate(prefab, new Vector3(0f, -10f, 0f), Quaternion.identity).GetComponent<Collider>();
	}

	[Fact]
	public void AnEvilCrystalGrowsInTakesHitsAndBreaksForTenPoints()
	{
		Battle battle = StartBattle();
		// The crystal is instantiated directly, so the evil count is set by hand. The test expects
		// the break to bring it back to 0.
		EvilWizard.spawnedEvilCrystals = 1;
		PowerCrystal crystal = SpawnEvil(battle, battle.prefabs.evilCrystal, 4.87f).GetComponent<PowerCrystal>();
		// The spawn particle system is reached by its child path. Its start size goes from 0 to
		// 2.5 during the two-second spawn.
		ParticleSystem spawnFX = crystal.transform.GetChild(1).GetChild(0).GetChild(1).GetComponent<ParticleSystem>();
		Assert.True(crystal.GetComponent<Animation>().IsPlaying("Spawn"));
		Assert.Equal(0f, spawnFX.startSize);
		Play.Seconds(2f);
		Assert.Equal(2.5f, spawnFX.startSize);
		Assert.True(crystal.transform.GetChild(3).GetComponent<MeshRenderer>().enabled);

		crystal.SendMessage("OnTriggerEnter", Hit(battle.prefabs.arrowGood));
		// A good arrow takes 0.1 of the bar and each good splash takes 0.25: 1 - 0.1 - 0.25 - 0.25
		// = 0.4.
		Assert.Equal(0.9f, crystal.unitHealthFill.fillAmount, 3);
		Assert.True(crystal.unitHealthBG.enabled && crystal.unitHealthFill.enabled);
		crystal.SendMessage("OnTriggerEnter", Hit(battle.prefabs.damageRangeGood));
		crystal.SendMessage("OnTriggerEnter", Hit(battle.prefabs.damageRangeGood));
		Assert.Equal(0.4f, crystal.unitHealthFill.fillAmount, 3);

		// An energy ball breaks the crystal whatever health is left. It scores 10, lowers the evil
		// crystal count to 0 and sets fireBallGoodCollision.
		crystal.SendMessage("OnTriggerEnter", Hit(battle.prefabs.energyBall));
		Assert.Equal(10, SpawnUnitsScript.score);
		Assert.Equal(0, EvilWizard.spawnedEvilCrystals);
		Assert.True(SpawnUnitsScript.fireBallGoodCollision);
		// The 0.3 seconds let the delayed removal run. The slab under the crystal must then be
		// free again.
		Play.Seconds(0.3f);
		Assert.False(crystal);
		Assert.Equal(0, SpawnUnitsScript.spawnedPowerCrystalsGood);
		Assert.False(battle.Slab(4.87f, 0f).GetComponent<SlabCollider>().occupied);
	}

	[Fact]
	public void APlayersCrystalTakesOneHitPerSwordSwingAndBreaksUnderArrows()
	{
		Battle battle = StartBattle();
		PowerCrystal crystal = Summon(battle, 1, -0.98f).GetComponent<PowerCrystal>();
		skeletonWarriorScript skeleton = SpawnEvil(battle, battle.prefabs.skeleton, 0.97f).GetComponent<skeletonWarriorScript>();
		// The sword collider is switched on by hand. The crystal switches it off after one hit, so
		// a single swing costs only 0.1.
		skeleton.swordCollider.enabled = true;
		crystal.SendMessage("OnTriggerEnter", skeleton.swordCollider);
		Assert.Equal(0.9f, crystal.unitHealthFill.fillAmount, 3);
		Assert.False(skeleton.swordCollider.enabled);

		// Nine evil arrows at 0.1 each take the remaining 0.9 and break the crystal.
		for (int i = 0; i < 9; i++)
			crystal.SendMessage("OnTriggerEnter", Hit(battle.prefabs.arrowEvil));
		Play.Seconds(0.3f);
		Assert.False(crystal);
		Assert.Equal(0, SpawnUnitsScript.spawnedPowerCrystalsGood);
		Assert.False(battle.Slab(-0.98f, 0f).GetComponent<SlabCollider>().occupied);

		// Broken by a splash after arrows, it breaks once: one explosion on its slab.
		Transform slab = battle.Slab(-6.83f, 0f).transform;
		// The crystal is placed on the slab's first child point, where a summon would go, and the
		// good crystal count is set by hand to match.
		crystal = Object.Instantiate(battle.prefabs.goodCrystal, slab.GetChild(0).position, Quaternion.identity).GetComponent<PowerCrystal>();
		SpawnUnitsScript.spawnedPowerCrystalsGood = 1;
		Play.Frame();
		// Five arrows leave 0.5, and the evil splash takes the last 0.5. A single Effect at the
		// slab's position shows that the double trigger still breaks the crystal only once.
		for (int i = 0; i < 5; i++)
			crystal.SendMessage("OnTriggerEnter", Hit(battle.prefabs.arrowEvil));
		crystal.SendMessage("OnTriggerEnter", Hit(battle.prefabs.damageRangeEvil));
		Play.Seconds(0.3f);
		Assert.False(crystal);
		Assert.Single(Host.SceneObjects(), go => go.name == "Effect(Clone)" && go.transform.position == slab.position);
		Assert.Equal(0, SpawnUnitsScript.spawnedPowerCrystalsGood);
	}

	/// <summary>
	/// A unit of the prefab on the red (evil) or blue slab at x 2.92 or -2.93 of the centre lane.
	/// </summary>
	static MonoBehaviour Unit(Battle battle, string prefab)
	{
		// The string must name a public BattlePrefabs field, or GetField returns null and the cast
		// fails.
		GameObject original = (GameObject)typeof(BattlePrefabs).GetField(prefab).GetValue(battle.prefabs);
		// A prefab tagged EvilUnits or ArcherEvil goes on the red slab at 2.92. Any other tag puts
		// it on the blue slab at -2.93.
		bool evil = original.CompareTag("EvilUnits") || original.CompareTag("ArcherEvil");
		GameObject unit = SpawnEvil(battle, original, evil ? 2.92f : -2.93f);
		// A tenth of a second lets the unit start before the test looks up its scripts.
		Play.Seconds(0.1f);
		foreach (MonoBehaviour script in unit.GetComponents<MonoBehaviour>())
		{
			// Returns the first component with a public unitHealthFill field, or null if none has
			// one.
			if (script.GetType().GetField("unitHealthFill") != null)
				return script;
		}
		return null;
	}

	static float Health(MonoBehaviour unit)
	{
		return ((Image)unit.GetType().GetField("unitHealthFill").GetValue(unit)).fillAmount;
	}

	/// <summary>
	/// Each row gives the unit, the hit and the fill left after one hit. For example, a knight
	/// keeps 0.85 after an evil arrow and 0.5 after an evil splash.
	/// </summary>
	[Theory]
	[InlineData("knight", "arrowEvil", 0.85f)]
	[InlineData("knight", "damageRangeEvil", 0.5f)]
	[InlineData("skeleton", "arrowGood", 0.85f)]
	[InlineData("skeleton", "damageRangeGood", 0.75f)]
	[InlineData("goodArcher", "arrowEvil", 0.75f)]
	[InlineData("goodArcher", "damageRangeEvil", 0.5f)]
	[InlineData("evilArcher", "arrowGood", 0.75f)]
	[InlineData("evilArcher", "damageRangeGood", 0.75f)]
	[InlineData("goodCrystal", "arrowEvil", 0.9f)]
	[InlineData("goodCrystal", "damageRangeEvil", 0.5f)]
	[InlineData("evilCrystal", "damageRangeGood", 0.5f)]
	[InlineData("goodCatapult", "arrowEvil", 0.9f)]
	[InlineData("evilCatapult", "arrowGood", 0.9f)]
	public void EachHitTakesItsShareOfTheBar(string unit, string hit, float health)
	{
		Battle battle = StartBattle(4);
		MonoBehaviour target = Unit(battle, unit);
		target.SendMessage("OnTriggerEnter", Hit((GameObject)typeof(BattlePrefabs).GetField(hit).GetValue(battle.prefabs)));

		Assert.Equal(health, Health(target), 3);
	}

	/// <summary>
	/// The hits column is the number of hits that empty the bar. Two evil splashes at 0.5 kill a
	/// knight, and four good hits at 0.25 kill a skeleton. Only kills of evil units score 10.
	/// </summary>
	[Theory]
	[InlineData("knight", "damageRangeEvil", 2, "knightDead", 0)]
	[InlineData("goodArcher", "damageRangeEvil", 2, "archerDead", 0)]
	[InlineData("skeleton", "damageRangeGood", 4, "dead", 10)]
	[InlineData("evilArcher", "arrowGood", 4, "archerDead", 10)]
	public void AnEmptyBarKillsAndAnEnemyKillScoresTen(string unit, string hit, int hits, string dead, int score)
	{
		Battle battle = StartBattle(4);
		MonoBehaviour target = Unit(battle, unit);
		GameObject prefab = (GameObject)typeof(BattlePrefabs).GetField(hit).GetValue(battle.prefabs);
		// All hits but the last land first, with a frame after them, so the dead flag is confirmed
		// false just before the killing hit.
		for (int i = 0; i < hits - 1; i++)
			target.SendMessage("OnTriggerEnter", Hit(prefab));
		Play.Frame();
		// The field name of the dead flag differs by unit type, so it is passed in and read by
		// reflection.
		FieldInfo deadFlag = target.GetType().GetField(dead);
		Assert.False((bool)deadFlag.GetValue(target));
		target.SendMessage("OnTriggerEnter", Hit(prefab));
		Play.Frame();

		Assert.Equal(0f, Health(target));
		Assert.True((bool)deadFlag.GetValue(target));
		Assert.Equal(score, SpawnUnitsScript.score);
	}
}
