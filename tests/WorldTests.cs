/*
 * Plays the offline world job by job: the tutorial, fights and special attacks, eating, storing
 * and drinking, dens, recruiting, mating and cubs, XP, needs and revive, the pack HUD, night, the
 * graveyard, quests and the back key. Each test starts a world, often with prefs preset, acts
 * through scripted moves and clicks, and asserts on the look text, the buttons, the scene objects
 * and the prefs read back. Hit and KillDeer repeat bites, so the numbers below count in bites.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Jobs 5 to 22: the offline world.</summary>
public class WorldTests : GameTest
{
	[Fact]
	public void Job05_Tutorial()
	{
		Assert.Contains("Panels: Tutorial2Panel", Run("click Offline", "wait 1.5", "click TutorialOk", "look"));
		Run("goto Water");
		// "(indicated)" marks the button the tutorial is pointing at.
		Assert.Contains("Drink (indicated)", Buttons());
		Assert.Contains("Panels: Tutorial3Panel", Run("click Drink", "look"));
		Assert.Contains("Attack (indicated)", Buttons());
		// Bites are spaced by 1.1 s waits so that each one lands.
		Run("goto Rabbit", "click Attack", "wait 1.1", "click Attack", "wait 1.1");
		Assert.Contains("Panels: Tutorial4Panel", Run("look"));
		Assert.Contains("Attack", Buttons()); // no longer indicated
		Run("goto Pride Rocks", "goto Rabbit");
		Assert.Contains("Eat (indicated)", Buttons());
		Assert.Contains("Panels: Tutorial5Panel", Run("click Eat", "look"));
		Run("goto Pride Rocks");
		Assert.Contains("Pee (indicated)", Buttons());
		Assert.Contains("Panels: Tutorial6Panel", Run("click Pee", "look"));
		Run("goto Water", "goto Pride Rocks");
		Assert.Contains("Sleep (indicated)", Buttons());
		// No XP is earned during the tutorial, not even for the rabbit.
		Assert.Equal(0, UserPrefs.CurrentLevelXP);

		// Sleeping ends the tutorial. The buffalo and a plain Attack button show the full world
		// has taken over.
		string screen = Run("click Sleep", "wait 1.5", "look");
		Reload();
		Assert.True(UserPrefs.IsTutorialFinished);
		Assert.DoesNotMatch("Tutorial[0-9]Panel", screen);
		Assert.NotNull(GameObject.Find("Buffalo"));
		Assert.Contains("Attack", Buttons());
	}

	[Fact]
	public void Job06_Fight()
	{
		StartWorld();
		Charactor deer = Get<Charactor>("Deer");
		Run("goto Deer", "click Attack");
		// A bite takes 5 from the deer's 18.
		Assert.Equal(13f, deer.getHealth());
		Assert.InRange(UserPrefs.CurrentLevelXP, 3, 6);
		// 13 / 18 ≈ 0.72.
		Assert.Contains("Bar EnemyHealthBar: 0.72", Run("look"));
		Hit(4);
		Assert.Equal("Dead", deer.tag);
		// Four bites at 3 to 6 XP plus 10 for the kill: 4·3+10 = 22 to 4·6+10 = 34.
		Assert.InRange(UserPrefs.CurrentLevelXP, 22, 34);
		// One kill toward the three-deer quest leaves 2.
		Assert.Equal(2, QuestManager.Instance.KillObjects.Find(k => k.KillObjectName == "Deer").killNumberOfObject);
		Run("wait 4");
		// 4 s after the death, a fresh deer with full health of 18 spawns within 45 of DeerArea.
		Charactor next = GameObject.FindGameObjectsWithTag("Enemy").Single(e => e.name == "Deer").GetComponent<Charactor>();
		Assert.Equal(18f, next.getHealth());
		Assert.InRange(Vector3.Distance(next.transform.position, GameObject.Find("DeerArea").transform.position), 0, 45);

		// The deer strikes back: 5 a blow; at no health left the wolf dies.
		Assert.Contains("Bar HealthBar: 0.95", Run("send Deer Attack", "look"));
		// At health 5, one more blow reaches 0: the wolf is retagged deadPlayer and Revive pops
		// up.
		Player.GetComponent<Controller>().setHealth(5);
		Run("send Deer Attack", "wait 0.1");
		Assert.NotNull(GameObject.FindWithTag("deadPlayer"));
		Assert.Contains("Popups: Revive(Clone)", Run("look"));
	}

	[Fact]
	public void Job07_SpecialAttacks()
	{
		StartWorld();
		Assert.Contains("PowerAttack (locked)", Buttons());
		Run("goto PowerAttackPickup");
		// Walking onto the pickup removes it and gives one charge.
		Assert.Null(GameObject.Find("PowerAttackPickup"));
		Assert.Equal(1, UserPrefs.PowerAttack);
		Assert.Contains("Text Count: 1", Run("look"));
		Assert.Contains("PowerAttack", Buttons());
		Run("goto Deer", "click PowerAttack");
		// The power attack takes 15 of 18, three times a bite.
		Assert.Equal(3f, Get<Charactor>("Deer").getHealth());
		Reload();
		// The spent charge locks the button again.
		Assert.Equal(0, UserPrefs.PowerAttack);
		Assert.Equal(2, UserPrefs.Gems);
		Assert.Contains("PowerAttack (locked)", Buttons());

		// The lock: 5 gems for a power attack (2 are not enough), 10 for an electric one.
		Run("click PowerAttackLock", "wait 0.1");
		Assert.Contains("Text Value: Buy Power Attack for 5 Gems", Run("look"));
		// 2 gems fall short of 5; OK returns to the running game.
		Assert.Contains("Popups: ShortOfCoins(Clone)", Run("click Buy", "wait 0.1", "look"));
		Run("click OK", "wait 0.1");
		Assert.Contains("Attack", Buttons());
		Assert.Equal(1f, Time.timeScale);
		UserPrefs.Gems = 10;
		// 10 gems buy the electric attack exactly, leaving 0.
		Run("click ElectricAttackLock", "wait 0.1", "click Buy", "wait 0.1");
		Assert.Contains("Popups: Unlocked Successfully(Clone)", Run("look"));
		Run("click BuyCancel", "wait 0.1");
		Reload();
		Assert.Equal(0, UserPrefs.Gems);
		Assert.Equal(1, UserPrefs.ElectricAttack);
		Assert.Contains("ElectricAttack", Buttons());
	}

	// Kills the deer the wolf stands by: 4 bites of 5.
	void KillDeer()
	{
		Run("goto Deer");
		Hit(4);
		// Four bites of 5 are enough, since 20 ≥ 18.
		Assert.Equal("Dead", Get<Charactor>("Deer").tag);
	}

	[Fact]
	public void Job08_Eat()
	{
		StartWorld();
		KillDeer();
		Stats.CurrentHunger = 5;
		Charactor deer = Get<Charactor>("Deer");
		// Each Eat adds 5 hunger (5 → 15 after two) and takes one portion. The carcass goes from 3
		// to 1.
		Run("click Eat", "click Eat");
		Assert.Equal(15, Stats.CurrentHunger, 1);
		Assert.Equal(1, deer.DeadPack);
		Run("click Eat");
		Assert.Equal(0, deer.DeadPack);
		// With the last portion eaten, Eat goes, the eat quest counts down to 1, and the carcass
		// is destroyed 2.1 s later.
		Assert.DoesNotContain("Eat", Buttons());
		Assert.Equal(1, QuestManager.Instance.EatObj.Find(e => e.EatName == "Deer").EatNumber);
		Run("wait 2.1");
		Assert.True(deer == null);
	}

	[Fact]
	public void Job09_Store()
	{
		StartWorld();
		KillDeer();
		Run("click Store");
		Reload();
		// Storing adds one unit per carcass.
		Assert.Equal(1, UserPrefs.StoredFood);
		UserPrefs.StoredFood = 19;
		UserPrefs.Save();
		Run("click Store");
		Reload();
		// At the cap of 19, storing adds nothing.
		Assert.Equal(19, UserPrefs.StoredFood);
	}

	[Fact]
	public void Job10_Drink()
	{
		StartWorld();
		Stats.CurrentThirst = 10;
		Run("goto Water");
		string[] buttons = Buttons();
		Assert.Contains("Drink", buttons);
		// At the water, Drink replaces Sprint and the special-attack buttons; away from it they
		// return.
		Assert.DoesNotContain("Sprint", buttons);
		Assert.DoesNotContain(buttons, b => b.StartsWith("PowerAttack") || b.StartsWith("ElectricAttack"));
		Run("click Drink");
		// Drinking adds 5 thirst and counts the water quest down from 3 to 2.
		Assert.Equal(15, Stats.CurrentThirst, 1);
		Assert.Equal(2, QuestManager.Instance.TaskObj.Find(t => t.Name == "Water").Number);
		Run("goto PlayerStartPosition");
		buttons = Buttons();
		Assert.DoesNotContain("Drink", buttons);
		Assert.Contains("Sprint", buttons);
		Assert.Contains("PowerAttack (locked)", buttons);

		// A partner wading out of the water leaves the HUD alone.
		Restart(() => UserPrefs.PlayerRecord["2"] = "Luna7|Luna|F|(5.0, 0.0, 5.0)|FFFFFF");
		// The partner is moved into the water and out again. The HUD must still show the alpha's
		// PowerAttack.
		Transform luna = GameObject.Find("Luna").transform;
		luna.position = GameObject.Find("Water").transform.position;
		Run("wait 0.1");
		luna.position = Vector3.zero;
		Run("wait 0.1");
		Assert.Contains("PowerAttack (locked)", Buttons());
	}

	[Fact]
	public void Job11_Dens()
	{
		StartWorld();
		Run("goto Pride Rocks");
		Assert.Contains("Pee", Buttons());
		Assert.Contains("Text DenStatsText: Pride Rocks / Owned? : NO", Run("look"));
		Run("click Pee");
		Assert.Contains("Text DenStatsText: Pride Rocks / Owned? : YES", Run("look"));
		Assert.Contains("Sleep", Buttons());
		Assert.DoesNotContain("Pee", Buttons());
		Reload();
		// The den record holds the name, the owned flag and a third field, here 0. Marking the den
		// gives a gem.
		Assert.Equal("Pride Rocks|True|0", UserPrefs.DenRecord["Den1"]);
		Assert.Equal(1, UserPrefs.Gems);

		Run("send Deer Attack");
		// Sleeping in an owned den restores health from 0.95 to full.
		Assert.Contains("Bar HealthBar: 1.00", Run("click Sleep", "look"));

		Restart();
		Run("goto Pride Rocks");
		// Ownership read back after a restart keeps Sleep and drops Pee.
		Assert.True(Get<DenScript>("Pride Rocks").OwnDen);
		Assert.Contains("Sleep", Buttons());
		Assert.DoesNotContain("Pee", Buttons());
	}

	[Fact]
	public void Job12_Recruit()
	{
		// A dexterity of 10 bites for 35; each wolf joins at once after its defeat.
		StartWorld(() => UserPrefs.dexterity = 10);
		foreach (string wild in new[] { "Wolf", "SheWolf", "Wolf", "SheWolf" })
		{
			Run("goto " + wild);
			Hit(2);
			// Two bites of 35 defeat a wild wolf and tag it JoinClan.
			Assert.Equal("JoinClan", Get<Controller>(wild).tag);
			Assert.Contains("JoinClan", Buttons());
			Run("click JoinClan", "wait 0.1");
			// Its respawn still comes, in its area.
			Assert.Equal("Enemy", Get<Controller>(wild).tag);
			Assert.InRange(Vector3.Distance(GameObject.Find(wild).transform.position, GameObject.Find(wild + "Area").transform.position), 0, 45);
		}

		// All five come back, each under a key no other entry holds, and a cub grown into the full pack with them.
		Restart(() => UserPrefs.PlayerRecord["6"] = "Misty-1|Misty|M|(0.0, 0.0, 100.0)|808080");
		// Four recruits plus Misty make five partners.
		Assert.Equal(5, GameObject.FindGameObjectsWithTag("PlayerPartner").Length);
		string[][] entries = UserPrefs.PlayerRecord.Values.Cast<string>().Select(r => r.Split('|')).ToArray();
		string[] ids = entries.Select(e => e[0]).ToArray();
		// Six records: the alpha, four recruits and Misty.
		Assert.Equal(6, ids.Length);
		// No id is contained in another, so even the two Wolf recruits got distinct keys.
		Assert.All(ids, id => Assert.Single(ids, other => other.Contains(id)));
		// The two SheWolf recruits are the only females.
		Assert.Equal(2, entries.Count(e => e[2] == "F"));

		// The pack is full: the next defeated wolf does not offer to join.
		Run("goto Wolf");
		Hit(2);
		// Five partners fill the pack: the wolf is still defeated, but JoinClan is not offered.
		Assert.Equal("JoinClan", Get<Controller>("Wolf").tag);
		Assert.DoesNotContain("JoinClan", Buttons());
	}

	[Fact]
	public void Job13_Mate()
	{
		StartWorld();
		Restart(() =>
		{
			UserPrefs.PlayerRecord["2"] = "Luna7|Luna|F|(0.0, 0.0, 100.0)|FFFFFF";
			UserPrefs.DenRecord["Den1"] = "Pride Rocks|True|0";
		});
		Run("goto Pride Rocks");
		// At the starting level Mate is not offered. CurrentLevel 1 is shown as level 2.
		Assert.DoesNotContain("Mate", Buttons());
		UserPrefs.CurrentLevel = 1;
		Run("goto Water", "goto Pride Rocks");
		Assert.Contains("Mate", Buttons());
		Run("click Mate", "wait 0.1");
		Reload();
		// Mating records one kid, sets hasCub, gives a gem and places the cub at Cub Area.
		Assert.True(UserPrefs.Kids == 1 && UserPrefs.KidStat.Count == 1 && UserPrefs.hasCub);
		Assert.Equal(1, UserPrefs.Gems);
		Assert.Equal(GameObject.Find("Cub Area").transform.position, GameObject.FindWithTag("Cub").transform.position);
	}

	[Fact]
	public void Job14_Cubs()
	{
		StartWorld();
		Restart(() =>
		{
			UserPrefs.Kids = 1;
			UserPrefs.KidStat.Add(new UserPrefs.KidStats());
			UserPrefs.hasCub = true;
			UserPrefs.CurrentLevel = 5;
			UserPrefs.CurrentLevelXP = 1349;
		});
		GameObject cub = GameObject.FindWithTag("Cub");
		Assert.Equal("Cub Area", cub.GetComponent<Cub>().WalkAreaName);
		// The cub's walk area is also set as the WalkArea variable of its behaviour tree.
		Assert.Contains(GameObject.Find("Cub Area"), (System.Collections.Generic.List<GameObject>)cub.GetComponent<BehaviorDesigner.Runtime.BehaviorTree>().GetVariable("WalkArea").GetValue());
		// Grab carries the cub, so it moves with the wolf to the water.
		Run("goto Cub(Clone)", "click Grab", "goto Water");
		Assert.Equal(GameObject.Find("Water").transform.position, cub.transform.position);
		// A second Grab drops it: its tree and collider are enabled again, and it stays within 1
		// of the water as the wolf leaves.
		Run("click Grab", "goto PlayerStartPosition");
		Assert.Null(cub.transform.parent);
		Assert.True(cub.GetComponent<BehaviorDesigner.Runtime.BehaviorTree>().enabled && cub.GetComponent<Collider>().enabled);
		Assert.InRange(Vector3.Distance(GameObject.Find("Water").transform.position, cub.transform.position), 0, 1);

		// Level 7: the cub grows into a partner, saved under its own key; from level 8 cubs are gone.
		Run("goto Deer", "click Attack", "wait 0.1", "click LevelUpCancel");
		string alpha = (string)UserPrefs.PlayerRecord["1"];
		Restart();
		Controller grown = GameObject.FindGameObjectsWithTag("PlayerPartner").Single().GetComponent<Controller>();
		// The grown cub's DataKey is its name followed by a dash.
		Assert.StartsWith(grown.name + "-", grown.DataKey);
		Run("click Open#2", "click Save");
		Reload();
		// Saving the grown wolf's row leaves the alpha's record as it was.
		Assert.Equal(alpha, UserPrefs.PlayerRecord["1"]);
		Assert.StartsWith(grown.DataKey + "|", (string)UserPrefs.PlayerRecord["2"]);
		// CurrentLevel 7 is shown as level 8, where cubs are removed.
		UserPrefs.CurrentLevel = 7;
		Run("wait 0.1");
		Assert.Empty(GameObject.FindGameObjectsWithTag("Cub"));
	}

	[Fact]
	public void Job15_XpAndLevels()
	{
		// 98 + 3..6 = 101..104, over level 1's cap of 100. CurrentLevel becomes 1, shown as Lvl 2,
		// with 2 gems and a next cap of 250.
		StartWorld(() => UserPrefs.CurrentLevelXP = 98);
		string screen = Run("goto Deer", "click Attack", "wait 0.1", "look");
		Reload();
		Assert.Equal(1, UserPrefs.CurrentLevel);
		Assert.Equal(2, UserPrefs.Gems);
		Assert.Contains("Popups: LevelUp(Clone)", screen);
		Assert.Contains("Text Level: 2", screen);
		Assert.Contains("Text LevelText: Lvl 2", screen);
		Assert.Matches("XpText: XP : 10[1-4]/250", screen);
		Assert.NotNull(GameObject.Find("LevelUpEffect(Clone)"));
		// Health is 110 after the level-up.
		Assert.Equal(110f, Player.GetComponent<Controller>().Health);
		Assert.Contains("Popups: Enjoying(Clone)", Run("click LevelUpCancel", "wait 2.1", "look"));
	}

	[Fact]
	public void Job16_Needs()
	{
		StartWorld();
		PlayerStatsSystem stats = Stats;
		float hunger = stats.CurrentHunger, thirst = stats.CurrentThirst;
		Run("wait 1");
		// One second drains 0.07 to 0.1 hunger and 0.09 to 0.12 thirst.
		Assert.InRange(hunger - stats.CurrentHunger, 0.07f, 0.1f);
		Assert.InRange(thirst - stats.CurrentThirst, 0.09f, 0.12f);

		Run("goto SneakArea", "click Sneak");
		Assert.True(Player.GetComponent<PlayerCollisionSystem>().isSneak);
		// Sprinting cancels sneak and hides the Sneak button; one second of sprint uses about 2.5
		// stamina.
		Run("click Sprint", "wait 1");
		Assert.False(Player.GetComponent<PlayerCollisionSystem>().isSneak);
		Assert.DoesNotContain("Sneak", Buttons());
		Assert.InRange(stats.MaxSpeedStamina - stats.CurrentSpeedStamina, 2.4f, 2.6f);

		// Starting at 5.005, 0.2 s of drain brings up the hungry popup, whose Yes opens storage.
		stats.CurrentHunger = 5.005f;
		Assert.Contains("Popups: PlayerIsHungry(Clone)", Run("wait 0.2", "look"));
		Assert.Contains("StoragePanel", Run("click HungryYes", "look"));
	}

	[Fact]
	public void Job17_Revive()
	{
		StartWorld();
		// Zero hunger kills the wolf. Offline, WatchVideo finds no video and Revive stays.
		Stats.CurrentHunger = 0;
		Assert.Contains("No video to show", Run("wait 0.1", "click WatchVideo"));
		Assert.Contains("Popups: Revive(Clone)", Run("look"));
		// StartOver resumes the world at normal speed.
		Run("click StartOver", "wait 1.5");
		Assert.Equal(1f, Time.timeScale);
		Assert.Contains("Attack", Buttons());
		Stats.CurrentHunger = 0;
		Run("wait 0.1", "click Exit");
		// Exit from the Revive popup returns to the main menu.
		Assert.Contains("Offline", Buttons());

		// Online the revive costs gems.
		UserPrefs.Gems = Constants.GemsForRevive;
		UserPrefs.Save();
		Run("click Online", "type NameField Bob", "click Submit", "wait 1.2");
		Stats.CurrentHunger = 0;
		Assert.Contains("Popups: ReviveOnline(Clone)", Run("wait 0.1", "look"));
		Run("click WatchVideo", "wait 0.1");
		Assert.Equal("Player", Constants.CurrentPlayer.tag);
		Assert.Equal(0, UserPrefs.Gems);
		Stats.CurrentHunger = 0;
		Run("wait 0.1", "click WatchVideo", "wait 0.1");
		Assert.Contains("ShortOfCoins(Clone)", Run("look"));
		Assert.Equal("deadPlayer", Constants.CurrentPlayer.tag);
	}

	[Fact]
	public void Job18_PackHud()
	{
		StartWorld();
		Restart(() =>
		{
			UserPrefs.PlayerRecord["2"] = "Luna7|Luna|F|(5.0, 0.0, 5.0)|FFFFFF";
			UserPrefs.PlayerRecord["3"] = "Akela3|Akela|M|(9.0, 0.0, 9.0)|808080";
		});
		Run("click Open#2", "type WolfNameField Lily", "click Red", "click Save");
		Reload();
		// Only the name and colour change: Lily, and FF0000 from Red.
		Assert.Equal("Luna7|Lily|F|(5.0, 0.0, 5.0)|FF0000", UserPrefs.PlayerRecord["2"]);
		Assert.Contains("Text WolfName: Lily", Run("look"));

		Run("click Select#2");
		// Select#2 gives control to row 2, the alpha becomes a partner, and the bars follow the
		// controlled wolf.
		Assert.True(Player.name == "Lily" && Constants.CurrentPlayer == Player);
		Assert.Equal("PlayerPartner", GameObject.Find("Alpha").tag);
		Stats.CurrentHunger = Stats.MaxHunger / 2;
		Assert.Contains("Bar HungerBar: 0.50", Run("wait 0.1", "look"));
		Run("click Select#2");
		// Selecting row 2 again hands control back to the alpha.
		Assert.Equal("Alpha", Player.name);

		// Lily leaves the pack and stays, unjoined; Akela dies and comes back a minute later.
		Run("click Open#2", "click Remove", "wait 0.1");
		GameObject lily = GameObject.Find("Lily");
		Assert.Equal("PlayerPartnerUnJoined", lily.tag);
		Assert.DoesNotContain("Text WolfName: Lily", Run("look"));
		Reload();
		// Lily's record is removed, and Akela moves up to key 2.
		Assert.Equal(2, UserPrefs.PlayerRecord.Count);
		Assert.StartsWith("Akela3", (string)UserPrefs.PlayerRecord["2"]);
		GameObject akela = GameObject.Find("Akela");
		Run("send Deer Attack");
		// The deer's blow hits the alpha while Akela is starved to death.
		akela.GetComponent<PlayerStatsSystem>().CurrentHunger = 0;
		// The top bars stay the controlled wolf's.
		Assert.Contains("Bar HealthBar: 0.95", Run("wait 0.1", "look"));
		// 30.4 s after the death the timer shows 30 left; 0.1 + 30.4 + 29.5 = 60 s brings Akela
		// back.
		Assert.Contains("Text DeathTimer: 30", Run("wait 30.4", "look"));
		Run("wait 29.5");
		Assert.True(akela.tag == "PlayerPartner" && !akela.GetComponent<Controller>().IsDeath);

		// Lily joins again.
		Assert.Contains("Text WolfName: Lily", Run("goto Lily", "click JoinClan", "wait 0.1", "look"));
		Reload();
		Assert.True(lily.tag == "PlayerPartner" && UserPrefs.PlayerRecord.Count == 3);

		// The alpha's row offers Clan offline.
		Assert.Contains("ClanPanel", Run("click Open#1", "click Clan", "look"));
	}

	[Fact]
	public void Job19_Night()
	{
		StartWorld();
		Assert.DoesNotContain("NightVision", Buttons());
		GameObject vision = GameObject.Find("EffectReferance").transform.FindChild("NightVision").gameObject;
		// NightVision is offered only after 61 s. Each click toggles the effect.
		Run("wait 61", "click NightVision");
		Assert.True(vision.activeSelf);
		Run("click NightVision");
		Assert.False(vision.activeSelf);
		Run("click NightVision");
		// Setting the hour to 8 switches the effect off and removes the button.
		GameObject.FindWithTag("UniStorm").GetComponent<UniStormMobileWeatherSystem_C>().Hour = 8;
		Run("wait 0.1");
		Assert.False(vision.activeSelf);
		Assert.DoesNotContain("NightVision", Buttons());
	}

	[Fact]
	public void Job20_Graveyard()
	{
		StartWorld();
		GameObject dust = GameObject.Find("EffectReferance").transform.FindChild("DustStorm").gameObject;
		Run("goto Graveyard");
		// The dust storm is on inside the graveyard and off once the wolf leaves.
		Assert.True(dust.activeSelf);
		Run("goto PlayerStartPosition");
		Assert.False(dust.activeSelf);
	}

	[Fact]
	public void Job21_Quests()
	{
		StartWorld();
		string bundled = System.IO.File.ReadAllText(System.IO.Path.Combine(System.AppContext.BaseDirectory, "Resources/Quest/Quest.txt"));
		// The first start stores the bundled quest file as it is, minus line breaks.
		Assert.Equal(bundled.Replace("\n", ""), UserPrefs.QuestData);
		Run("goto Water", "click Drink", "wait 2", "goto PowerAttackPickup");
		Assert.Equal(1, UserPrefs.Gems);
		string screen = Run("wait 3", "look");
		// The power-attack quest completes 3 s later with a reward of 10, shown as XP 10/100.
		Assert.Contains("Popups: Quest Complete(Clone)", screen);
		Assert.Contains("Text Value: 10", screen);
		Assert.Contains("XpText: XP : 10/100", screen);
		Run("click LevelUpCancel");

		// The completion wrote every list back, the drink's progress too.
		Restart();
		screen = Run("click Quests", "look");
		// The drink quest's 2 left shows its open progress was saved with the completion.
		Assert.Contains("Drink water three times : 2 left", screen);
		Assert.DoesNotContain("Find a power attack", screen);
		Assert.Contains("Find an electric attack : 1 left", screen);
	}

	[Fact]
	public void Job22_BackKey()
	{
		StartWorld();
		Assert.Contains("Popups: Quit(Clone)", Run("key escape", "wait 0.1", "look"));
		// A second escape closes Quit and resumes the game.
		Run("key escape", "wait 0.1");
		Assert.Equal(1f, Time.timeScale);
		Assert.Contains("Attack", Buttons());
		Stats.CurrentHunger = 0;
		// With the wolf dead, escape brings up Revive.
		Assert.Contains("Popups: Revive(Clone)", Run("wait 0.1", "key escape", "wait 0.1", "look"));
	}
}
