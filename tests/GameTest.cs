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
}
