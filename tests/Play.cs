using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One game as a player runs it from the host, with its own save folder; a save file written
/// before the start is the player's earlier progress.
/// </summary>
public sealed class Play
{
	public readonly string Folder;
	public readonly Session Session;

	public Play(string save = null, int seed = 1)
	{
		Folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Folder);
		Environment.SetEnvironmentVariable(Application.DataPathVariable, Folder);
		if (save != null) File.WriteAllText(SaveFile, save);
		Session = new Session();
		UnityEngine.Random.seed = seed;
	}

	public string SaveFile { get { return Path.Combine(Folder, "savegame.dat"); } }

	public string Saved { get { return File.ReadAllText(SaveFile); } }

	public string Do(params string[] commands)
	{
		string output = string.Empty;
		foreach (string c in commands) output = Session.Execute(c);
		return output;
	}

	public string Screen { get { return Do("screen"); } }

	public Drawn Button(string text) { return GUI.Drawn.FirstOrDefault(d => d.kind == "button" && d.text == text); }

	/// <summary>From the hangar's main menu into a level: Play, the level's button, takeoff.</summary>
	public void StartLevel(string button)
	{
		Do("click Play", "click " + button, "wait 4.5");
		Assert.Equal(1, Engine.LoadedLevel);
	}

	public static string Save(string fields)
	{
		return "{\"ow\":720,\"oh\":1280,\"o_up\":5,\"o_rf\":1,\"o_sf\":false,\"p_ul\":1," + fields + "}";
	}
}
