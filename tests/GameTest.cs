using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the start program does, on a fresh engine and its own GAME_DATA_DIR, and
/// drives it with the start's typed lines. The game keeps static singletons, so tests run one at a time.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string dataDir;
	protected readonly StringWriter output = new StringWriter();
	protected readonly List<string> errors = new List<string>();

	protected GameTest()
	{
		dataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dataDir);
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", dataDir);
		Engine.Reset();
		// Each test plays the same dice, so a run's map and rolls repeat.
		UnityEngine.Random.InitState(1);
		Localization.language = "English";
		Listen();
	}

	/// <summary>Gathers the errors and exceptions the game logs.</summary>
	void Listen()
	{
		Application.logMessageReceived += (text, stack, type) =>
		{
			if (type == LogType.Error || type == LogType.Exception) errors.Add(type + ": " + text + "\n" + stack);
		};
	}

	protected void Boot(int scene = 0) { Commands.Boot(scene); }

	/// <summary>A new start of the program on the same data folder, at the main menu.</summary>
	protected void Restart()
	{
		Engine.Reset();
		Listen();
		Boot();
		Do("wait 0.3");
	}

	/// <summary>
	/// Starts a run as MainMenuManager.StartGame hands it to scene 1 (a campaign passes the intro,
	/// scene 2, first): a kept "Data" object with GameStartData, then scene 1.
	/// </summary>
	protected void StartRun(GameManager.GameMode mode, int bonus = 0, GameManager.ShipType ship = GameManager.ShipType.Bandit, bool factions = true, bool blackHoles = true)
	{
		GameObject data = new GameObject("Data");
		UnityEngine.Object.DontDestroyOnLoad(data);
		GameStartData starterData = data.AddComponent<GameStartData>();
		starterData.startSquad = new Character[] { Character.GenerateRandomCharacter(), Character.GenerateRandomCharacter(), Character.GenerateRandomCharacter() };
		starterData.loading = false;
		starterData.startSystem = new List<int> { bonus };
		starterData.isHardcore = 0;
		starterData.mode = mode;
		starterData.savedShiptype = ship;
		starterData.permadeath = false;
		starterData.galaxyMapWidth = 25;
		starterData.pursuitSpeed = 1f;
		starterData.factionTerritories = factions;
		starterData.blackHoles = blackHoles;
		starterData.lootAmount = 1f;
		Boot(1);
		Do("wait 1");
	}

	protected void Do(params string[] lines)
	{
		foreach (string line in lines) Commands.Execute(line, output);
	}

	protected string ScreenText { get { return Commands.Show(); } }

	protected void NoErrors() { Assert.True(errors.Count == 0, string.Join("\n", errors)); }

	public void Dispose()
	{
		Engine.Reset();
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", null);
		try { Directory.Delete(dataDir, true); } catch (IOException) { }
	}
}
