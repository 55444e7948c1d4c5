using System;
using System.IO;
using System.Linq;
using System.Text.Json;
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

	public Play(string save = null, int seed = 1, string folder = null)
	{
		Folder = folder ?? Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Folder);
		Environment.SetEnvironmentVariable(Application.DataPathVariable, Folder);
		if (save != null) File.WriteAllText(SaveFile, save);
		Session = new Session();
		UnityEngine.Random.seed = seed;
	}

	/// <summary>The next start of the game, with the same save folder.</summary>
	public Play Restart() { return new Play(null, 1, Folder); }

	/// <summary>A save file with the screen size and options filled in.</summary>
	public static string Save(string fields)
	{
		return "{\"ow\":720,\"oh\":1280,\"o_up\":5,\"o_rf\":1,\"o_sf\":false," + fields + "}";
	}

	public string SaveFile { get { return Path.Combine(Folder, "savegame.dat"); } }

	public JsonElement Saved(string key)
	{
		using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(SaveFile)))
			return doc.RootElement.GetProperty(key).Clone();
	}

	public string Do(params string[] commands)
	{
		string output = string.Empty;
		foreach (string c in commands) output = Session.Execute(c);
		return output;
	}

	public string Screen { get { return Do("screen"); } }

	public string[] Labels { get { return GUI.Drawn.Where(d => d.kind == "label").Select(d => d.text).ToArray(); } }

	public Drawn Button(string text) { return GUI.Drawn.FirstOrDefault(d => d.kind == "button" && d.text == text); }

	public static Drawn Texture(string name) { return GUI.Drawn.FirstOrDefault(d => d.kind == "texture" && d.text == name); }

	/// <summary>From the hangar's main menu into a level: Play, the level's button, takeoff.</summary>
	public void StartLevel(string button)
	{
		Do("click Play", "click " + button, "wait 4.5");
		Assert.Equal(1, Engine.LoadedLevel);
	}

	/// <summary>Holds the finger on the lower half of the screen until the intro is over.</summary>
	public void Fly()
	{
		Do("touch 360 300");
		while (GameValues.gv.levelStage == 0) Engine.Step(Engine.FixedStep);
		Engine.Step(Engine.FixedStep);
	}

	/// <summary>Play without waves: the spawner stops and the level goes straight to stage 1.</summary>
	public void Quiet()
	{
		SpawnController.sc.enabled = false;
		GameValues.gv.levelStage = 1;
		Do("touch 360 300", "wait 0.04");
	}

	public static GameObject Spawn(GameObject prefab, float x, float z)
	{
		Quaternion facing = Quaternion.identity;
		facing.y += 180;
		return (GameObject)UnityEngine.Object.Instantiate(prefab, new Vector3(x, 0, z), facing);
	}

	public static GameObject Player { get { return GameObject.FindGameObjectWithTag("Player"); } }

	public static PlayerController Ship { get { return Player.GetComponent<PlayerController>(); } }

	public static int Count(string tag) { return GameObject.FindGameObjectsWithTag(tag).Length; }
}
