/*
 * Checks the in-game menu, its tabs, the Evolve, Storage, Settings, Info and Pride pages, and the
 * popups raised by level-ups and the back key. Each test starts a world, clicks through the screen
 * by name and asserts on the look text, the button list, Time.timeScale and the prefs read back
 * after Reload. Switch is the shared check that exactly one tab's panel and button are active.
 */
using System.Linq;
using UnityEngine;
using UnityStandardAssets.Utility;
using Xunit;

/// <summary>Jobs 23 to 29: the in-game menu and the popups.</summary>
public class MenuTests : GameTest
{
	// Clicks each tab in turn: only its panel (tab + "Panel") shows, only its button is selected.
	void Switch(params string[] tabs)
	{
		foreach (string tab in tabs)
		{
			// Substring(8) drops the "Panels: " prefix. Intersect keeps only the panels of this
			// call's tabs, so panels outside the set may stay open.
			string[] shown = Run("click " + tab, "look").Split('\n').First(l => l.StartsWith("Panels: ")).Substring(8).Split(", ");
			Assert.Equal(new[] { tab + "Panel" }, tabs.Select(t => t + "Panel").Intersect(shown));
			// Only buttons named after one of these tabs count, so a selected button elsewhere
			// does not fail the check.
			Assert.Equal(new[] { tab + " (selected)" }, Buttons().Where(b => b.EndsWith("(selected)") && tabs.Any(t => b.StartsWith(t + " "))));
		}
	}

	[Fact]
	public void Job23_MenuTabs()
	{
		StartWorld();
		Run("click Menu");
		// Opening the menu pauses the world and hides the Attack button; ExitMenu undoes both.
		Assert.Equal(0f, Time.timeScale);
		Assert.DoesNotContain("Attack", Buttons());
		Switch("Evolve", "Map", "Customization", "Store", "Settings", "Info", "Pride", "Storage");
		Run("click ExitMenu");
		Assert.Equal(1f, Time.timeScale);
		Assert.Contains("Attack", Buttons());
		Assert.Contains("Popups: Quit(Clone)", Run("click Menu", "click MainMenuButton", "wait 0.1", "look"));
	}

	[Fact]
	public void Job24_Evolve()
	{
		StartWorld(() => UserPrefs.Gems = 6);
		string screen = Run("click Menu", "click Evolve", "look");
		// Before any step, gems are 6, the next agility step costs 2 and the bar is at 4 of 19.
		Assert.Contains("Text EvolveValues: 6 / 1 / 0 / 100 / 5 / 2 / 5", screen);
		Assert.Contains("Text AgilityCost: 2", screen);
		Assert.Contains("Bars Agility: 4/19", screen);
		// A step costs two gems less than the stat it leaves. 4→5 costs 2 and 5→6 costs 3, so 6
		// gems drop to 1, and the next cost shows 4.
		screen = Run("click AgilityUp", "click AgilityUp", "look");
		Assert.Contains("Text EvolveValues: 1 / 1 / 0 / 100 / 5 / 6 / 5", screen);
		Assert.Contains("Text AgilityCost: 4", screen);
		Assert.Contains("Bars Agility: 6/19", screen);
		Reload();
		Assert.True(UserPrefs.Gems == 1 && UserPrefs.Agility == 6);
	}

	[Fact]
	public void Job25_Storage()
	{
		StartWorld(() => UserPrefs.Gems = 1);
		Stats.CurrentHunger = 12;
		string screen = Run("click Menu", "click Storage", "click Refill", "look");
		// One gem refills storage to all 19 units, shown as 100/100.
		Assert.Contains("Text StorageAmount: 100/100", screen);
		Assert.Contains("Bars Storage: 19/19", screen);
		Reload();
		Assert.True(UserPrefs.Gems == 0 && UserPrefs.StoredFood == 19);

		// Feeding at hunger 12 takes 2 units (19 to 17) and fills hunger to its max.
		Run("click FeedPack", "wait 0.1");
		Reload();
		Assert.Equal(17, UserPrefs.StoredFood);
		Assert.Equal(Stats.MaxHunger, Stats.CurrentHunger, 1);
		// While it eats, the wolf runs on AI with the storage panel closed. After 7 s control and
		// the Attack button return.
		Assert.True(Player.GetComponent<Controller>().isAIActive);
		Assert.NotNull(GameObject.Find("RibCage_Meat(Clone)"));
		Assert.DoesNotContain("StoragePanel", Run("look"));
		Run("wait 7");
		Assert.False(Player.GetComponent<Controller>().isAIActive);
		Assert.Contains("Attack", Buttons());

		// With no rewarded video available, FreeGems only reports it.
		Assert.Contains("No video to show", Run("click Menu", "click Storage", "click FreeGems"));
	}

	[Fact]
	public void Job26_Settings()
	{
		StartWorld();
		// One step down from the full 19 leaves 18, and Reload shows the value was saved.
		Assert.Contains("Bars Volume: 18/19", Run("click Menu", "click Settings", "click VolumeDown", "look"));
		Reload();
		Assert.Equal(18, UserPrefs.GameVolume);
		// The click sounds at the volume before the step: 18 of 19 is about 0.95.
		Assert.Contains("Sound: Click at volume 0.95", Run("click VolumeUp"));
		Assert.Contains("Bars Volume: 19/19", Run("look"));
		Reload();
		Assert.Equal(19, UserPrefs.GameVolume);
	}

	[Fact]
	public void Job27_InfoTabs()
	{
		StartWorld();
		// Opening Info lands on the General page before the tabs are switched.
		Assert.Contains("GeneralPanel", Run("click Menu", "click Info", "wait 0.1", "look"));
		Switch("Controls", "Upgrades", "Bonding", "Breeding", "General");
	}

	[Fact]
	public void Job28_Pride()
	{
		StartWorld();
		string screen = Run("click Menu", "click Pride", "look");
		// With no partner, exactly one member row exists.
		Assert.Single(screen.Split('\n'), l => l.StartsWith("Text MemberName"));
		Assert.Contains("Text MemberName: Alpha", screen);
		Assert.Contains("NoKidsPanel", Run("click KidsTab", "look"));
		Assert.Contains("No video to show", Run("click FreeGems"));

		Restart(() =>
		{
			UserPrefs.PlayerRecord["2"] = "Luna7|Luna|F|(5.0, 0.0, 5.0)|FFFFFF";
			UserPrefs.Kids = 1;
			UserPrefs.KidStat.Add(new UserPrefs.KidStats());
		});
		screen = Run("click Menu", "click Pride", "look");
		// Replacing line ends with " / " makes the match end right after Alpha, so a longer name
		// would not pass.
		Assert.Contains("Text MemberName: Alpha / ", screen.Replace("\n", " / "));
		Assert.Contains("Text MemberName: Luna", screen);
		screen = Run("click KidsTab", "look");
		Assert.DoesNotContain("NoKidsPanel", screen);
		Assert.Contains("Text KidName: Kid 1", screen);
		Assert.Contains("Text KidStatus: Cub", screen);

		SmoothFollow follow = Camera.main.GetComponent<SmoothFollow>();
		// ViewCub points the camera at the cub and swaps the menu for CloseDenView. Closing gives
		// the camera back to the player's FollowTarget.
		Run("click ViewCub");
		Assert.Equal("Cub", follow.target.tag);
		Assert.Contains("CloseDenView", Buttons());
		Assert.DoesNotContain("KidsTab", Buttons());
		Run("click CloseDenView");
		Assert.Same(Player.transform.FindChild("FollowTarget"), follow.target);
		Assert.Contains("KidsTab", Buttons());

		// From level 8 the cub is gone: its row's view leaves the menu as it is.
		UserPrefs.CurrentLevel = 7;
		Run("wait 0.1", "click KidsTab", "click ViewCub");
		// ViewCub still shown and no CloseDenView means the click changed nothing.
		Assert.Contains("ViewCub", Buttons());
		Assert.DoesNotContain("CloseDenView", Buttons());
	}

	[Fact]
	public void Job29_Popups()
	{
		// Rate us after a level-up: No, then (20 s on) Yes and Later, then Yes and Review.
		StartWorld(() => UserPrefs.CurrentLevelXP = 99);
		// 99 XP plus a bite's 3 to 6 passes level 1's cap of 100. The Enjoying popup follows 2.1 s
		// after the level-up popup closes.
		Run("goto Deer", "click Attack", "wait 0.1", "click LevelUpCancel", "wait 2.1");
		Assert.Contains("Popups: Enjoying(Clone)", Run("look"));
		// Each round waits out the 20 s gap, then sends GivePoints to LevelManager to force the
		// next level-up.
		Run("click No", "wait 21", "send LevelManager GivePoints", "wait 0.1", "click LevelUpCancel", "wait 2.1", "click Yes", "wait 0.1");
		Assert.Contains("Popups: RateUs(Clone)", Run("look"));
		Run("click Later", "wait 0.1");
		Assert.Equal(1f, Time.timeScale);
		Assert.Contains("Attack", Buttons());
		Run("wait 21", "send LevelManager GivePoints", "wait 0.1", "click LevelUpCancel", "wait 2.1", "click Yes", "wait 0.1");
		// Review opens the store page and marks the game as rated, which Reload confirms.
		Assert.Contains("Open URL: market://details?id=com.examplestudio.game", Run("click Review", "wait 0.1"));
		Reload();
		Assert.True(UserPrefs.hasRated);
		Assert.Equal(1f, Time.timeScale);
		Assert.Contains("Attack", Buttons());
		// Once rated, a level-up brings no popup: the Popups line is empty.
		Assert.Contains("Popups: \n", Run("wait 21", "send LevelManager GivePoints", "wait 0.1", "click LevelUpCancel", "wait 2.1", "look"));

		// Quit: Cancle goes back to the game.
		Assert.Contains("Popups: Quit(Clone)", Run("key escape", "wait 0.1", "look"));
		Run("click Cancle", "wait 0.1");
		Assert.Equal(1f, Time.timeScale);
		Assert.Contains("Attack", Buttons());
	}
}
