using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each case starts from nothing: a cleared engine, the game's statics at their first values, its own PlayerPrefs file.
public abstract class GameTest : IDisposable
{
	protected readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid().ToString("N") + ".txt");

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("PLAYER_PREFS", prefs);
		Environment.SetEnvironmentVariable("GAME_SERVER", null);
		Environment.SetEnvironmentVariable("PLAYER_PLATFORM", null);
		Reset();
	}

	public virtual void Dispose()
	{
		File.Delete(prefs);
	}

	static Dictionary<FieldInfo, object> firstValues;

	// as a fresh start of the program: the engine and the game's static fields as they first were
	protected static void Reset()
	{
		Host.Clear();
		if (firstValues == null)
		{
			firstValues = new Dictionary<FieldInfo, object>();
			foreach (Type t in typeof(GameManager).Assembly.GetTypes())
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsLiteral && !f.IsInitOnly)
						firstValues[f] = f.GetValue(null);
		}
		foreach (KeyValuePair<FieldInfo, object> f in firstValues)
		{
			f.Key.SetValue(null, f.Value);
			(f.Value as IList)?.Clear();
		}
		Scenes.Register();
	}

	// starts the program as the player does, and waits out the title's fade
	protected static void StartGame()
	{
		Host.LoadScene(Scenes.First);
		Host.Frames(40);
	}

	protected static void Load(string scene, int frames = 2)
	{
		Host.LoadScene(scene);
		Host.Frames(frames);
	}

	protected static void Click(string label, int frames = 2)
	{
		Host.Click(label);
		Host.Frames(frames);
	}

	protected static List<string> Screen() { return Host.Screen(); }

	protected static bool Shows(string line) { return Host.Screen().Contains(line); }

	protected static T Find<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
}
