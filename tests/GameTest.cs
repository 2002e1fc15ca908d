using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from an empty save and the main menu, and plays through the host's commands.
/// </summary>
public abstract class GameTest : IDisposable
{
	static bool registered;
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "wolfpack-test-prefs.txt"));
		EngineLoop.Reset();
		PlayerPrefs.DeleteAll();
		UserPrefs.Load();
		GameManager.currentMode = GameManager.GameMode.OFFLINE;
		Constants.CurrentPlayer = null;
		PhotonNetwork.playerName = string.Empty;
		PhotonNetwork.connectionState = ConnectionState.Connected;
		UnityEngine.Random.InitState(1);
		if (!registered)
			Scenes.Register();
		registered = true;
		Console.SetOut(output);
		Host.Start();
	}

	public void Dispose()
	{
		Console.SetOut(console);
	}

	/// <summary>Runs the commands and gives what they printed.</summary>
	protected string Run(params string[] commands)
	{
		int from = output.GetStringBuilder().Length;
		foreach (string command in commands)
			Host.Execute(command);
		Assert.Empty(EngineLoop.Exceptions);
		return output.ToString().Substring(from);
	}

	protected static GameObject Player { get { return GameObject.FindWithTag("Player"); } }

	protected static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }

	protected static PlayerStatsSystem Stats { get { return Player.GetComponent<PlayerStatsSystem>(); } }

	/// <summary>The buttons `look` shows.</summary>
	protected string[] Buttons()
	{
		string line = Array.Find(Run("look").Split('\n'), l => l.StartsWith("Buttons: "));
		return line.Substring(9).Split(", ");
	}

	/// <summary>The full offline world: the tutorial done, the HUD up; setup runs on the save first.</summary>
	protected void StartWorld(Action setup = null)
	{
		UserPrefs.IsTutorialFinished = true;
		setup?.Invoke();
		UserPrefs.Save();
		Run("click Offline", "wait 1.5");
	}

	/// <summary>Saves what setup changes, leaves by the back key's Quit popup and comes back offline.</summary>
	protected void Restart(Action setup = null)
	{
		setup?.Invoke();
		UserPrefs.Save();
		Run("key escape", "wait 0.1", "click Exit", "click Offline", "wait 1.5");
	}

	/// <summary>What a restart reads: the save file, loaded again.</summary>
	protected static void Reload()
	{
		PlayerPrefs.Reload();
		UserPrefs.Load();
	}

	protected string Hit(int times)
	{
		string shown = "";
		for (int i = 0; i < times; i++)
			shown += Run("click Attack", "wait 1.1");
		return shown;
	}
}
