/*
 * Checks the rules the jobs depend on, using the scene's own objects: the quest string and its
 * write-back, the pack and den records across restarts, XP over level caps, evolve costs, storage,
 * need drain, enemy health packs and the volume range. Each test changes state through clicks or
 * direct calls. It then uses Reload or Restart to show what was saved and what is read back.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on, each through the scene's own objects.</summary>
public class RuleTests : GameTest
{
	[Fact]
	public void QuestString_ReadAndWrittenBack()
	{
		StartWorld();
		QuestManager quests = QuestManager.Instance;
		// Progress is written with the next completion.
		quests.KillQuestCheck("Deer");
		quests.KillQuestCheck("Buffalo");
		quests.EatQuestCheck("Rabbit");
		quests.TaskQuestCheck("Pride Rocks");
		quests.TaskQuestCheck("FindElectricAtack");
		Reload();
		Assert.Equal(1 + 2 + 1 + 1, UserPrefs.Gems);
		// Splitting on '+' and '|' yields single quest records: kind, count left, target, done
		// flag and more. Eight of the twelve are still open.
		string[] records = UserPrefs.QuestData.Split('+', '|').Where(r => r.Contains(",False,")).ToArray();
		Assert.Equal(12 - 4, records.Length);
		Assert.Contains("kill,2,Deer,False,30,Hunt three deer", records);
		Assert.Contains("Attack,1,FindPowerAtack,False,10,Find a power attack", records);
		Assert.DoesNotContain(records, r => r.Contains("Buffalo") || r.Contains("Eat,1,Rabbit") || r.Contains("Pride Rocks") || r.Contains("FindElectric"));

		// Read back after a restart: the same quests, each kind in its list.
		Restart();
		quests = QuestManager.Instance;
		// After a restart, each record is read back into the list of its kind with its saved
		// count.
		Assert.Equal(new[] { "Deer:2", "Rabbit:2" }, quests.KillObjects.Select(k => k.KillObjectName + ":" + k.killNumberOfObject));
		Assert.Equal(new[] { "Deer:2" }, quests.EatObj.Select(e => e.EatName + ":" + e.EatNumber));
		Assert.Equal(new[] { "ElectricAttack", "FindPowerAtack", "Mate", "PowerAttack", "Water" }, quests.TaskObj.Select(t => t.Name).OrderBy(n => n));
		// Two Deer eats finish that eat quest, adding 2 gems and emptying EatObj.
		quests.EatQuestCheck("Deer");
		quests.EatQuestCheck("Deer");
		Reload();
		Assert.Equal(5 + 2, UserPrefs.Gems);
		Assert.Empty(quests.EatObj);
	}

	[Fact]
	public void PackRecord_RemoveRecruitRestart()
	{
		StartWorld(() => UserPrefs.dexterity = 10);
		Restart(() =>
		{
			UserPrefs.PlayerRecord["2"] = "Luna7|Luna|F|(5.0, 0.0, 5.0)|FFFFFF";
			UserPrefs.PlayerRecord["3"] = "Akela3|Akela|M|(9.0, 0.0, 9.0)|808080";
		});
		// Removes Luna (row 2), then defeats and recruits a wild wolf.
		Run("click Open#2", "click Remove", "goto Wolf");
		Hit(2);
		Run("wait 3", "click JoinClan", "wait 0.1");
		// Recruited after its respawn: one wild wolf, not a second.
		Assert.Single(GameObject.FindGameObjectsWithTag("Enemy"), e => e.name == "Wolf");
		string recruit = GameObject.FindGameObjectsWithTag("PlayerPartner").Select(p => p.GetComponent<Controller>().DataKey).Single(k => k.StartsWith("Wolf"));
		Reload();
		// Keys stay 1 to 3 with no gap: Akela moves from 3 to 2, and the recruit takes 3.
		Assert.Equal(new[] { "1", "2", "3" }, UserPrefs.PlayerRecord.Keys.Cast<string>().OrderBy(k => k));
		Assert.StartsWith("Akela3|", (string)UserPrefs.PlayerRecord["2"]);
		Assert.StartsWith(recruit + "|", (string)UserPrefs.PlayerRecord["3"]);
		// The alpha's record keeps its last position, and the restart below puts it back there.
		Assert.Contains("(1200.0, 0.0, -300.0)", (string)UserPrefs.PlayerRecord["1"]);

		Restart();
		Assert.Equal(new Vector3(1200, 0, -300), Player.transform.position);
		Assert.Equal(new[] { "Akela3", recruit }, GameObject.FindGameObjectsWithTag("PlayerPartner").Select(p => p.GetComponent<Controller>().DataKey).OrderBy(k => k));
		// A removed partner is not spawned again after a restart.
		Assert.Null(GameObject.Find("Luna"));
	}

	[Fact]
	public void DenRecord_FirstAndLaterRun()
	{
		// The first run writes each den unowned; a den marked in the tutorial is not kept.
		Run("click Offline", "wait 1.5", "goto Pride Rocks", "click Pee");
		Assert.True(Get<DenScript>("Pride Rocks").OwnDen);
		Reload();
		// The record written after the tutorial is unowned, even though the den was marked during
		// it.
		Assert.Equal("Pride Rocks|False|0", UserPrefs.DenRecord["Den1"]);
		Restart();
		Assert.False(Get<DenScript>("Pride Rocks").OwnDen);

		// A later run reads the record, online too.
		UserPrefs.DenRecord["Den1"] = "Pride Rocks|True|0";
		UserPrefs.Save();
		// The same record is read when the game is started online.
		Run("key escape", "click Exit", "click Online", "type NameField Bob", "click Submit", "wait 0.2");
		Assert.True(Get<DenScript>("Pride Rocks").OwnDen);
		Reload();
		Assert.Equal("Pride Rocks|True|0", UserPrefs.DenRecord["Den1"]);
	}

	[Fact]
	public void Xp_AcrossLevelUp()
	{
		// No XP in the tutorial.
		Run("click Offline", "wait 1.5");
		LevelManager levels = Get<LevelManager>("LevelManager");
		// XP given during the tutorial is dropped.
		levels.IncreaseInXp(50);
		Assert.Equal(0, UserPrefs.CurrentLevelXP);

		Restart(() =>
		{
			UserPrefs.IsTutorialFinished = true;
			UserPrefs.CurrentLevel = 5;
			UserPrefs.CurrentLevelXP = 1340;
			UserPrefs.hasCub = true;
		});
		levels = Get<LevelManager>("LevelManager");
		// 1340 + 9 = 1349 is still under 1350, so there is no level, gem or grown cub yet.
		levels.IncreaseInXp(9);
		Assert.Equal(5, UserPrefs.CurrentLevel);
		Assert.Equal(0, UserPrefs.Gems);
		Assert.Empty(GameObject.FindGameObjectsWithTag("PlayerPartner"));
		// Reaching 1350 raises CurrentLevel 5 to 6 for 2 gems. After the 0.1 s wait, the cub has
		// grown into the one partner.
		levels.IncreaseInXp(1);
		Assert.Equal("XP : 1350/1750", levels.XpText.text);
		Run("wait 0.1");
		Reload();
		Assert.True(UserPrefs.CurrentLevel == 6 && UserPrefs.Gems == 2 && UserPrefs.CurrentLevelXP == 1350);
		Assert.True(!UserPrefs.hasCub && UserPrefs.isGrownCubUp);
		Assert.Single(GameObject.FindGameObjectsWithTag("PlayerPartner"));

		// Two levels at once: the XP over the cap waits for the next call; one grown cub only.
		levels.IncreaseInXp(1000);
		// 2350 stands over the 2200 cap shown, and the level does not move yet.
		Assert.Equal("XP : 2350/2200", levels.XpText.text);
		// The next call, even of 5, raises the level twice (6 to 8) at 2 gems each: 2 + 4 = 6. The
		// shown count stays 2350.
		levels.IncreaseInXp(5);
		Assert.Equal("XP : 2350/2700", levels.XpText.text);
		Assert.True(UserPrefs.CurrentLevel == 8 && UserPrefs.Gems == 6);
		Assert.Single(GameObject.FindGameObjectsWithTag("PlayerPartner"));
	}

	[Fact]
	public void Evolve_CostsCapAndShortOfGems()
	{
		StartWorld(() =>
		{
			UserPrefs.Gems = 40;
			UserPrefs.vitality = 17;
		});
		string screen = Run("click Menu", "click Evolve", "look");
		// A step costs two gems less than the stat it leaves: 17 costs 15.
		Assert.Contains("Text VitalityCost: 15", screen);
		// 17→18 costs 15 and 18→19 costs 16. The third click, at the cap of 19, does nothing and
		// raises no popup.
		screen = Run("click VitalityUp", "click VitalityUp", "click VitalityUp", "wait 0.1", "look");
		Assert.Contains("Bars Vitality: 19/19", screen);
		Assert.Contains("Popups: \n", screen);
		Reload();
		Assert.True(UserPrefs.vitality == 19 && UserPrefs.Gems == 40 - 15 - 16);
		Assert.Contains("Text EvolveValues: 9 / 1 / 0 / 100 / 5 / 2 / 20", Run("look"));

		// Nine gems go on dexterity steps until the stat reaches 7 with none left. The fourth
		// click opens ShortOfCoins.
		Assert.Contains("Popups: ShortOfCoins(Clone)", Run("click DexterityUp", "click DexterityUp", "click DexterityUp", "click DexterityUp", "wait 0.1", "look"));
		Reload();
		Assert.True(UserPrefs.dexterity == 7 && UserPrefs.Gems == 0);
	}

	[Fact]
	public void Storage_RefillAndEat()
	{
		StartWorld();
		Restart(() => UserPrefs.PlayerRecord["2"] = "Luna7|Luna|F|(5.0, 0.0, 5.0)|FFFFFF");
		PlayerStatsSystem luna = GameObject.Find("Luna").GetComponent<PlayerStatsSystem>();
		// With neither gems nor stored food, both actions answer with a message instead.
		Assert.Contains("Text Message: Do not have enough gems.", Run("click Menu", "click Storage", "click Refill", "look"));
		Assert.Contains("Text Message: Not enough food", Run("click Okay", "click FeedPack", "look"));
		UserPrefs.Gems = 2;
		UserPrefs.Save();
		// With 2 gems one refill succeeds. The second Refill, with one gem left, answers with the
		// gems message.
		Run("click Okay", "click Refill");
		Assert.Contains("Text Message: Do not have enough gems.", Run("click Refill", "look"));
		Stats.CurrentHunger = Stats.MaxHunger;
		// A wolf at full hunger is not fed, so no unit is used.
		Assert.Contains("Text Message: Wolf is not hungry", Run("click Okay", "click FeedPack", "look"));
		Reload();
		Assert.True(UserPrefs.Gems == 1 && UserPrefs.StoredFood == 19);

		// The pack eats: 5.26 hunger a unit, rounded.
		Stats.CurrentHunger = Stats.MaxHunger - 5.26f * 4;
		luna.CurrentHunger = luna.MaxHunger - 5.26f * 2;
		Run("click Okay", "click FeedPack");
		Reload();
		Assert.Equal(19 - 6, UserPrefs.StoredFood);
		Assert.True(Stats.CurrentHunger == Stats.MaxHunger && luna.CurrentHunger == luna.MaxHunger);
	}

	[Fact]
	public void Drain_TwiceAsFastUnderHalf()
	{
		StartWorld();
		PlayerStatsSystem stats = Stats;
		float[] drained = new float[4];
		for (int under = 0; under < 2; under++)
		{
			// Pass 0 holds thirst 5 over half with stamina full. Pass 1 puts thirst 5 under half
			// with stamina at 1, so the drained amounts compare the two states over the same 3 s.
			stats.CurrentThirst = stats.MaxThirst / 2 + (under == 0 ? 5 : -5);
			stats.CurrentSpeedStamina = under == 0 ? stats.MaxSpeedStamina : 1;
			float hunger = stats.CurrentHunger, thirst = stats.CurrentThirst;
			Run("wait 3");
			drained[under] = hunger - stats.CurrentHunger;
			drained[2 + under] = thirst - stats.CurrentThirst;
		}
		// The 1.8 to 2.2 range allows for frame timing around a ratio of 2.
		Assert.InRange(drained[1] / drained[0], 1.8f, 2.2f);
		Assert.InRange(drained[3] / drained[2], 1.8f, 2.2f);
	}

	[Fact]
	public void Charactor_GethitPacksAndDeath()
	{
		StartWorld(() => UserPrefs.dexterity = 10);
		Charactor buffalo = Get<Charactor>("Buffalo");
		// The click 0.5 s after the first does not land. 38 − 35 leaves 3, one bite from a
		// dexterity-10 wolf.
		Run("goto Buffalo", "click Attack", "wait 0.5", "click Attack");
		Assert.Equal(3, buffalo.getHealth(), 1);
		float xp = UserPrefs.CurrentLevelXP;
		Assert.InRange(xp, 3, 6);
		// 3 / 38 ≈ 0.08.
		Assert.Contains("Bar EnemyHealthBar: 0.08", Run("look"));
		// 0.6 s later a bite takes the last 3. The buffalo spends its one health pack and is back
		// at 38, still an Enemy.
		Run("wait 0.6", "click Attack", "wait 1.1");
		Assert.True(buffalo.getHealth() == 38 && buffalo.getHealthPack() == 0 && buffalo.tag == "Enemy");
		Hit(2);
		Assert.True(buffalo.IsDeath && buffalo.tag == "Dead" && buffalo.GetComponent<Rigidbody>().isKinematic);
		// Three landed bites since xp was read, at 3 to 6 each, plus 10 for the kill.
		Assert.InRange(UserPrefs.CurrentLevelXP - xp, 3 * 3 + 10, 6 * 3 + 10);
		Reload();
		Assert.Equal(1, UserPrefs.Gems);
	}

	[Fact]
	public void Volume_AtZeroAndTop()
	{
		StartWorld(() => UserPrefs.GameVolume = 18);
		// From 18, two steps up stop at the cap of 19.
		Assert.Contains("Bars Volume: 19/19", Run("click Menu", "click Settings", "click VolumeUp", "click VolumeUp", "look"));
		// 19 steps down reach 0. The 20th stays at 0 and clicks at volume 0.
		for (int i = 0; i < 19; i++)
			Run("click VolumeDown");
		string screen = Run("click VolumeDown", "look");
		Assert.Contains("Sound: Click at volume 0", screen);
		Assert.Contains("Bars Volume: 0/19", screen);
		Restart();
		// Zero is kept across a restart and shown as an empty bar.
		Assert.Equal(0, UserPrefs.GameVolume);
		Assert.Contains("Bars Volume: 0/19", Run("click Menu", "click Settings", "look"));
	}
}
