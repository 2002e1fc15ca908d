/*
 * Keeps the player's progress in PlayerPrefs. Load overwrites every static field from its key,
 * falling back to the same defaults the fields start with, and Save writes them all and then
 * flushes. Flags are stored as 0 or 1, and the den and pack records and the kid and member lists
 * are each kept as one string joined with control characters. A change to a field lasts only once
 * Save has run, or saveXp or SaveQuest for their single value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's progress, kept through PlayerPrefs so that it survives a restart. Load reads every
/// value back; Save writes every value.
/// </summary>
public static class UserPrefs
{
	[System.Serializable]
	public class KidStats
	{
		public int isGrown;
	}

	[System.Serializable]
	public class MemberStats
	{
		public string MemberID = string.Empty;
	}

	// FirstTimeGameRun means "the game has run before"; false on the very first run.
	public static bool IsTutorialFinished, FirstTimeGameRun, FirstTimeOffline = true, hasCub, isGrownCubUp;
	public static bool QuestTutorial, isMenuTutorialFinished, isEvolveTutorialFinished, hasRated;

	public static int CurrentLevel;
	public static float CurrentLevelXP;
	public static int Gems;
	// The stat cost tables begin at 4.
	public static int Agility = 4, dexterity = 4, vitality = 4;
	public static int StoredFood;
	public static int CurrentTutorialNumber = 1;
	public static int PowerAttack, ElectricAttack;
	public static int GameVolume = 19;
	public static int QuestCompleted;
	public static int Kids;
	public static string QuestData = string.Empty;

	public static Hashtable DenRecord = new Hashtable();
	public static Hashtable PlayerRecord = new Hashtable();
	public static List<KidStats> KidStat = new List<KidStats>();
	public static MemberStats[] ClanMemberStat = NewClanMemberStat();

	// Record values hold '|', ',' and "(x, y, z)", so the tables are kept with control characters.
	const char EntrySeparator = '\u001e';
	const char KeySeparator = '\u001f';

	public static void Load()
	{
		// Each default matches the field's initial value, so a first run before any Save leaves
		// the fields as declared.
		IsTutorialFinished = GetBool("IsTutorialFinished", false);
		FirstTimeGameRun = GetBool("FirstTimeGameRun", false);
		FirstTimeOffline = GetBool("FirstTimeOffline", true);
		hasCub = GetBool("hasCub", false);
		isGrownCubUp = GetBool("isGrownCubUp", false);
		QuestTutorial = GetBool("QuestTutorial", false);
		isMenuTutorialFinished = GetBool("isMenuTutorialFinished", false);
		isEvolveTutorialFinished = GetBool("isEvolveTutorialFinished", false);
		hasRated = GetBool("hasRated", false);

		// CurrentLevel indexes the 20-entry level tables in Constants, so it must stay between 0
		// and 19.
		CurrentLevel = PlayerPrefs.GetInt("CurrentLevel", 0);
		CurrentLevelXP = PlayerPrefs.GetFloat("CurrentLevelXP", 0f);
		Gems = PlayerPrefs.GetInt("Gems", 0);
		Agility = PlayerPrefs.GetInt("Agility", 4);
		dexterity = PlayerPrefs.GetInt("dexterity", 4);
		vitality = PlayerPrefs.GetInt("vitality", 4);
		StoredFood = PlayerPrefs.GetInt("StoredFood", 0);
		CurrentTutorialNumber = PlayerPrefs.GetInt("CurrentTutorialNumber", 1);
		PowerAttack = PlayerPrefs.GetInt("PowerAttack", 0);
		ElectricAttack = PlayerPrefs.GetInt("ElectricAttack", 0);
		GameVolume = PlayerPrefs.GetInt("GameVolume", 19);
		QuestCompleted = PlayerPrefs.GetInt("QuestCompleted", 0);
		Kids = PlayerPrefs.GetInt("Kids", 0);
		QuestData = PlayerPrefs.GetString("QuestData", string.Empty);

		DenRecord = GetTable("DenRecord");
		PlayerRecord = GetTable("PlayerRecord");

		// The lists are rebuilt rather than added to, so a second Load does not duplicate kids or
		// members.
		KidStat = new List<KidStats>();
		foreach (string grown in GetList("KidStat"))
			KidStat.Add(new KidStats { isGrown = int.Parse(grown) });

		ClanMemberStat = NewClanMemberStat();
		string[] members = GetList("ClanMemberStat");
		// Stored IDs beyond the array's length are dropped, and slots with no stored ID keep an
		// empty ID.
		for (int i = 0; i < members.Length && i < ClanMemberStat.Length; i++)
			ClanMemberStat[i].MemberID = members[i];
	}

	public static void Save()
	{
		SetBool("IsTutorialFinished", IsTutorialFinished);
		SetBool("FirstTimeGameRun", FirstTimeGameRun);
		SetBool("FirstTimeOffline", FirstTimeOffline);
		SetBool("hasCub", hasCub);
		SetBool("isGrownCubUp", isGrownCubUp);
		SetBool("QuestTutorial", QuestTutorial);
		SetBool("isMenuTutorialFinished", isMenuTutorialFinished);
		SetBool("isEvolveTutorialFinished", isEvolveTutorialFinished);
		SetBool("hasRated", hasRated);

		PlayerPrefs.SetInt("CurrentLevel", CurrentLevel);
		saveXp();
		PlayerPrefs.SetInt("Gems", Gems);
		PlayerPrefs.SetInt("Agility", Agility);
		PlayerPrefs.SetInt("dexterity", dexterity);
		PlayerPrefs.SetInt("vitality", vitality);
		PlayerPrefs.SetInt("StoredFood", StoredFood);
		PlayerPrefs.SetInt("CurrentTutorialNumber", CurrentTutorialNumber);
		PlayerPrefs.SetInt("PowerAttack", PowerAttack);
		PlayerPrefs.SetInt("ElectricAttack", ElectricAttack);
		PlayerPrefs.SetInt("GameVolume", GameVolume);
		PlayerPrefs.SetInt("QuestCompleted", QuestCompleted);
		PlayerPrefs.SetInt("Kids", Kids);
		SaveQuest();

		SetTable("DenRecord", DenRecord);
		SetTable("PlayerRecord", PlayerRecord);

		List<string> grown = new List<string>();
		foreach (KidStats kid in KidStat)
			grown.Add(kid.isGrown.ToString());
		// Each kid is kept as its isGrown number, and Load parses the numbers back in the same
		// order.
		PlayerPrefs.SetString("KidStat", string.Join(EntrySeparator.ToString(), grown.ToArray()));

		List<string> members = new List<string>();
		foreach (MemberStats member in ClanMemberStat)
			members.Add(member.MemberID);
		PlayerPrefs.SetString("ClanMemberStat", string.Join(EntrySeparator.ToString(), members.ToArray()));

		PlayerPrefs.Save();
	}

	public static void saveXp()
	{
		// saveXp and SaveQuest flush on their own, so a caller can store one value without writing
		// everything.
		PlayerPrefs.SetFloat("CurrentLevelXP", CurrentLevelXP);
		PlayerPrefs.Save();
	}

	public static void SaveQuest()
	{
		PlayerPrefs.SetString("QuestData", QuestData);
		PlayerPrefs.Save();
	}

	// One slot for the controlled wolf, one for each partner the pack recruits, and one for the grown cub.
	static MemberStats[] NewClanMemberStat()
	{
		// With MaxPartnerCount at 4 this gives 4 + 2 = 6 slots, each starting with an empty ID.
		MemberStats[] stats = new MemberStats[Constants.MaxPartnerCount + 2];
		for (int i = 0; i < stats.Length; i++)
			stats[i] = new MemberStats();
		return stats;
	}

	static bool GetBool(string key, bool defaultValue)
	{
		// Any stored number other than 1 reads as false.
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
	}

	static void SetBool(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}

	static string[] GetList(string key)
	{
		string text = PlayerPrefs.GetString(key, string.Empty);
		// An empty string gives no entries. Splitting it would give one empty entry, which
		// int.Parse and the table reader could not take.
		return text.Length == 0 ? new string[0] : text.Split(EntrySeparator);
	}

	static Hashtable GetTable(string key)
	{
		Hashtable table = new Hashtable();
		foreach (string entry in GetList(key))
		{
			string[] pair = entry.Split(KeySeparator);
			// Each entry holds exactly one key separator. After a Load every key and value is a
			// string, whatever type was stored.
			table[pair[0]] = pair[1];
		}
		return table;
	}

	static void SetTable(string key, Hashtable table)
	{
		List<string> entries = new List<string>();
		// Keys and values are written in their ToString form, so neither may contain a separator.
		foreach (DictionaryEntry entry in table)
			entries.Add(entry.Key + KeySeparator.ToString() + entry.Value);
		PlayerPrefs.SetString(key, string.Join(EntrySeparator.ToString(), entries.ToArray()));
	}
}
