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
}
