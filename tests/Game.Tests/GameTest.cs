using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The scripts keep their state in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a fresh run of the game: a new scene, the scripts' statics back at their
/// first values, normal time and a fixed random seed. A script that throws fails the test.
/// </summary>
public abstract class GameTest : IDisposable
{
	static readonly List<Tuple<FieldInfo, object>> firstStatics = new List<Tuple<FieldInfo, object>>();

	static GameTest()
	{
		foreach (Type type in typeof(Cinematic).Assembly.GetTypes())
		{
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (!field.IsLiteral && !field.IsInitOnly)
					firstStatics.Add(Tuple.Create(field, field.GetValue(null)));
			}
		}
	}

	protected GameTest()
	{
		foreach (Tuple<FieldInfo, object> value in firstStatics)
			value.Item1.SetValue(null, value.Item2);
		Play.NewScene();
		Time.timeScale = 1f;
		Host.log = TextWriter.Null;
		UnityEngine.Random.InitState(1);
	}

	public void Dispose()
	{
		Assert.Empty(Host.exceptions);
	}

	/// <summary>
	/// The battle scene past its intro (skipped) with the board of the level built.
	/// </summary>
	protected static Battle StartBattle(int level = 1)
	{
		Battle battle = new Battle();
		Play.Frame();
		FightModeScript.level = level;
		battle.cinematic.SkipButton();
		Assert.True(Play.Until(() => SlabScript.aSlabAppears >= 16, 30f));
		return battle;
	}

	protected static GameObject Find(string name)
	{
		foreach (GameObject go in Host.SceneObjects())
		{
			if (go.name == name)
				return go;
		}
		return null;
	}

	protected static int Count(string tag)
	{
		return GameObject.FindGameObjectsWithTag(tag).Length;
	}

	/// <summary>
	/// What the player does to summon: the slot's button, then a click on the blue slab at x on
	/// lane z; the unit spawned there.
	/// </summary>
	protected static GameObject Summon(Battle battle, int slot, float x, float z = 0f)
	{
		SpellButtonsUI button = battle.slots[slot - 1];
		if (slot == 1)
			button.slot01();
		if (slot == 2)
			button.slot02();
		if (slot == 3)
			button.slot03();
		if (slot == 5)
			button.slot05();
		Play.Frame();
		Host.Mouse(battle.Slab(x, z), "OnMouseDown");
		Play.Frame();
		Play.Frame();
		string[] units = { "PowerCystal_Good(Clone)", "Medieval Knight Blue(Clone)", "Archer Blue(Clone)", "", "Catapult_Good(Clone)" };
		GameObject unit = null;
		foreach (GameObject go in Host.SceneObjects())
		{
			if (go.name == units[slot - 1] && Mathf.Abs(go.transform.position.z - z) < 0.01f && Mathf.Abs(go.transform.position.x - x) < 0.3f)
				unit = go;
		}
		return unit;
	}

	/// <summary>
	/// An evil unit put on the red slab at x on lane z, where the evil wizard puts it.
	/// </summary>
	protected static GameObject SpawnEvil(Battle battle, GameObject prefab, float x, float z = 0f)
	{
		Vector3 spawnPoint = battle.Slab(x, z).transform.GetChild(0).position;
		return UnityEngine.Object.Instantiate(prefab, spawnPoint, prefab.transform.rotation);
	}
}
