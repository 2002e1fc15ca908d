using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds the game mode and state, loads the levels and sets the controlled wolf up for its level.
/// </summary>
public class GameManager : MonoBehaviour
{
	// LOCAL and SINGLEPLAYER are other names of OFFLINE: the scripts read them for the paths they
	// call "locally" and "single-player".
	public enum GameMode { OFFLINE, ONLINE, LOCAL = OFFLINE, SINGLEPLAYER = OFFLINE }

	public enum GameState { MainMenu, GamePlay }

	public static GameMode currentMode;

	public float SecondsPlayed;

	GameState currentState = GameState.MainMenu;

	public GameState GetCurrentGameState()
	{
		return currentState;
	}

	public void SetGameState(GameState state)
	{
		currentState = state;
	}

	/// <summary>A level starts unpaused, whatever popup paused the one left.</summary>
	public void LoadLevel(int index)
	{
		Time.timeScale = 1f;
		SceneManager.LoadScene(index);
	}

	public void Update_IncreaseTime()
	{
		SecondsPlayed += Time.deltaTime;
	}

	/// <summary>
	/// The controlled wolf takes the values that Evolve shows for the current level and stats.
	/// </summary>
	public void SetCurrentPlayerSetUp()
	{
		GameObject player = GameObject.FindWithTag("Player");
		Controller wolf = player.GetComponent<Controller>();
		PlayerStatsSystem stats = player.GetComponent<PlayerStatsSystem>();

		wolf.setSpeed(Constants.PlayerRunSpeed * (UserPrefs.CurrentLevel + 1 + (UserPrefs.Agility - 4)));
		wolf.setDamageAmount(Constants.PlayerMakeDamage * (UserPrefs.CurrentLevel + 1 + (UserPrefs.dexterity - 4)));
		wolf.Health = Constants.IncresePlayerHealthBy[UserPrefs.CurrentLevel];
		wolf.setHealth(wolf.Health);
		stats.PlayerStatsHandler.setHealth(wolf.Health, wolf.Health);
		stats.Start_Hunger();
		stats.Start_Thirst();
	}

	public void LoadDataAfterUserPrefLoad()
	{
		foreach (DenScript den in FindObjectsOfType<DenScript>())
			den.Call_At_Start();
		SetCurrentPlayerSetUp();
		// From now on the game has run before.
		UserPrefs.FirstTimeGameRun = true;
		UserPrefs.Save();
	}

	/// <summary>
	/// A special attack button is usable only while the player holds a charge of it; otherwise its
	/// lock, which offers to buy one, covers it.
	/// </summary>
	public void SpecialAttackButtons()
	{
		SetSpecialAttackButton("PowerAttack", UserPrefs.PowerAttack);
		SetSpecialAttackButton("ElectricAttack", UserPrefs.ElectricAttack);
	}

	void SetSpecialAttackButton(string name, int count)
	{
		GameObject button = SingletonForScripts<UIReferenceManager>.Instance.GetButtonReferance(name);
		button.GetComponent<Button>().interactable = count > 0;
		button.transform.FindChild(name + "Lock").gameObject.SetActive(count <= 0);
	}
}
