using UnityEngine;

/// <summary>
/// The game's tables and settings. The level tables are read by UserPrefs.CurrentLevel; the cost
/// tables by (stat - 4) for stats 4 to 19.
/// </summary>
public static class Constants
{
	// Cumulative: the XP is never reset at a level-up. The last cap is out of reach.
	public static float[] XpRequiredToCompleteLevel = { 100, 250, 450, 700, 1000, 1350, 1750, 2200, 2700, 3250, 3850, 4500, 5200, 5950, 6750, 7600, 8500, 9450, 10450, 1000000 };
	public static float[] IncresePlayerHealthBy = { 100, 110, 120, 130, 140, 150, 160, 170, 180, 190, 200, 210, 220, 230, 240, 250, 260, 270, 280, 290 };
	// Seconds between two drains of hunger and thirst.
	public static float[] HungerDescreaseLevel = { 0.1f, 0.1f, 0.09f, 0.09f, 0.08f, 0.08f, 0.07f, 0.07f, 0.06f, 0.06f, 0.05f, 0.05f, 0.05f, 0.05f, 0.05f, 0.05f, 0.05f, 0.05f, 0.05f, 0.05f };
	public static float[] ThirstDescreaseLevel = { 0.08f, 0.08f, 0.07f, 0.07f, 0.06f, 0.06f, 0.05f, 0.05f, 0.05f, 0.05f, 0.04f, 0.04f, 0.04f, 0.04f, 0.04f, 0.04f, 0.04f, 0.04f, 0.04f, 0.04f };
	// Stamina spent each physics step of a sprint.
	public static float[] StaminaDescreaseLevel = { 0.05f, 0.05f, 0.05f, 0.05f, 0.05f, 0.05f, 0.05f, 0.05f, 0.05f, 0.05f, 0.05f, 0.05f, 0.05f, 0.05f, 0.05f, 0.05f, 0.05f, 0.05f, 0.05f, 0.05f };

	public static int[] Agility_Cost = { 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17 };
	public static int[] Dexterity_Cost = { 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17 };
	public static int[] Vitality_Cost = { 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17 };

	public static float PlayerRunSpeed = 2f;
	public static float PlayerMakeDamage = 5f;
	public static float PlayerStart_Vitality = 22.5f;
	public static float IncreaseEnemyHealthBy = 10f;
	public static int XpKillAnimal = 10;
	public static int MaxPartnerCount = 4;
	public static int GemsForRevive = 5;

	public static string[] Main_Lion_Names = { "Alpha" };
	public static string[] Lion_Names = { "Akela", "Luna", "Shadow", "Storm", "Misty", "Blaze" };
	public static string[] Game_Tips = { "Drink water before a long hunt.", "Mark a den to sleep in it." };

	// The wolf the player controls.
	public static GameObject CurrentPlayer;
	public static bool ShoudIShowCp;
	public static string userName = string.Empty;
}
