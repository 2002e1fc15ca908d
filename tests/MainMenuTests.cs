/*
 * Drives the main menu through scripted clicks, waits and looks, and checks what each entry
 * starts: the offline game with its tutorial and saved pack, the online game with its name popup,
 * the leaderboard without sign-in, and the outside links. Assertions read the text Run returns,
 * the saved prefs and the spawned objects.
 */
using System.Linq;
using UnityEngine;
using UnityStandardAssets.Utility;
using Xunit;

/// <summary>Jobs 1 to 4: what the main menu starts.</summary>
public class MainMenuTests : GameTest
{
	[Fact]
	public void Job01_OfflineGame()
	{
		string screen = Run("click Offline", "wait 1.5", "look");
		Assert.Contains("Panels: Tutorial1Panel", screen);
		foreach (string shown in new[] { "WolfName: Alpha", "LevelText: Lvl : 1", "XpText: XP : 0/100", "HealthBar: 1.00", "HungerBar: 0.99" })
			Assert.Contains(shown, screen);
		Reload();
		// A single entry, under key "1", holds only the controlled wolf; its first '|' field is
		// the DataKey its Controller carries.
		Assert.Single(UserPrefs.PlayerRecord);
		string alpha = (string)UserPrefs.PlayerRecord["1"];
		Assert.Equal(alpha.Split('|')[0], Player.GetComponent<Controller>().DataKey);

		// A returning player: the saved partner and kid (as mating saves it) come back.
		Restart(() =>
		{
			// Fields between '|' are the DataKey, the name, F for female, the position and the
			// colour; the asserts below read the first four back from the spawned partner.
			UserPrefs.PlayerRecord["2"] = "Luna7|Luna|F|(5.0, 0.0, 5.0)|FF0000";
			UserPrefs.Kids = 1;
			UserPrefs.hasCub = true;
			UserPrefs.KidStat.Add(new UserPrefs.KidStats());
		});
		Assert.Equal(alpha.Split('|')[0], Player.GetComponent<Controller>().DataKey);
		Controller luna = GameObject.FindGameObjectsWithTag("PlayerPartner").Single().GetComponent<Controller>();
		Assert.True(luna.name == "Luna" && luna.isFemale && luna.DataKey == "Luna7");
		Assert.Equal(new Vector3(5, 0, 5), luna.transform.position);
		Assert.Single(GameObject.FindGameObjectsWithTag("Cub"));
		Assert.Contains("WolfName: Luna", Run("look"));
	}

	[Fact]
	public void Job02_OnlineGame()
	{
		Assert.Contains("Panels: NamePanel", Run("click Online", "look"));
		Run("type NameField B", "click Submit", "wait 0.2");
		// A one-letter name is not saved, yet the player still gets a network name longer than one
		// character.
		Assert.False(PlayerPrefs.HasKey("OnlineUserName"));
		Assert.True(PhotonNetwork.playerName.Length > 1);

		Run("key escape", "click Exit");
		string screen = Run("click Online", "type NameField Bob", "click Submit", "wait 1.2", "look");
		Assert.Equal("Bob", PlayerPrefs.GetString("OnlineUserName"));
		// The online player becomes Constants.CurrentPlayer, and the camera follows its
		// FollowTarget child.
		Assert.Same(Player, Constants.CurrentPlayer);
		Assert.Same(Player.transform.FindChild("FollowTarget"), Camera.main.GetComponent<SmoothFollow>().target);
		Assert.Equal(5f, Player.GetComponent<Controller>().getDamageAmount());
		Assert.Contains("WolfName: Bob", screen);
		Assert.Contains("Attack", Buttons());

		// Once saved, the name skips the popup.
		Run("key escape", "click Exit", "click Online", "wait 0.2");
		Assert.NotNull(Constants.CurrentPlayer);
		Assert.Equal("Bob", PhotonNetwork.playerName);
	}

	[Fact]
	public void Job03_Leaderboard()
	{
		string shown = Run("click SignIn", "click Leaderboard");
		// Without a sign-in only the error line shows, while the analytics event is still logged.
		Assert.Contains("Error Sign-in to LeaderBoard", shown);
		Assert.Contains("Analytics: MainMenu:LeaderBoard", shown);
		Assert.DoesNotContain("Leaderboard: ", shown);
	}

	[Fact]
	public void Job04_Links()
	{
		string shown = Run("click PrivacyPolicy", "click facebook", "click twitter");
		Assert.Contains("Open URL: http://www.examplestudio.example/privacy", shown);
		Assert.Contains("Open URL: https://www.facebook.com/ExampleStudio/", shown);
		Assert.Contains("Open URL: https://twitter.com/ExampleStudio", shown);
	}
}
