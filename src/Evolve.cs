/*
 * Shows the player's stats panel and lets gems be spent to raise agility, dexterity and vitality.
 * Start zeroes the three fields and then loads them from UserPrefs through setEvolve. Each
 * Increase method plays a sound and checks the cap and the gem cost. It then writes the new value
 * back to UserPrefs, saves, and redraws the VolumeSetting bar and both text columns. Costs are
 * read at index stat - 4, so a stat of 4 prices from entry 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class Evolve : MonoBehaviour {
		
	/// <summary>
	/// Label column; EvolveValueString holds the matching values, one per line, shown side by side
	/// in the two Text fields.
	/// </summary>
	public string EvolveString;
	public string EvolveValueString;
	public Text EvolveText;
	public Text EvolveValue;
	
	
	// Stats
	public VolumeSetting AgilityVolume;
	public VolumeSetting DexterityVolume;
	public VolumeSetting VitalityVolume;
	public int CurrentAgility;
	public int CurrentDexterity;
	public int CurrentVitality;
	
	
	// Use this for initialization
	void Start () {	
		CurrentAgility = 0;
		CurrentDexterity = 0;
		CurrentVitality = 0;

		
		setEvolve();
	}
	
	public void setEvolve()
	{
		Update_EvolveData();
		CurrentAgility = UserPrefs.Agility;
		CurrentDexterity = UserPrefs.dexterity;
		CurrentVitality = UserPrefs.vitality;
		SetAgility();
		SetDexterity();
		SetVitality();
	}
	
	void Update_EvolveData(){
		EvolveString = "Gems : " + "\t" +
					   "\nLevel : " + "\t" +
					   "\nXp : " + "\t" +
					   "\nHealth : " + "\t" +
					   "\nAttack : " + "\t" +
					   "\nSpeed : " + "\t" +
					   "\nEnergy : " + "\t";
		// Level is shown 1-based. Attack is PlayerMakeDamage * (level + 1 + dexterity - 4): at
		// level 0 and dexterity 4 the factor is 1, and at dexterity 6 it is 3. Speed follows the
		// same form using agility. Energy is StaminaDescreaseLevel[level] * 100 plus vitality - 4.
		EvolveValueString = UserPrefs.Gems + "\n" +
							(UserPrefs.CurrentLevel+1) + "\n" +
							UserPrefs.CurrentLevelXP + "\n" +
							Constants.IncresePlayerHealthBy[UserPrefs.CurrentLevel] + "\n" +
							Constants.PlayerMakeDamage * (UserPrefs.CurrentLevel + 1 + (UserPrefs.dexterity - 4) ) + "\n" +
							Constants.PlayerRunSpeed * (UserPrefs.CurrentLevel + 1 + (UserPrefs.Agility - 4) ) + "\n" +
							(Constants.StaminaDescreaseLevel[UserPrefs.CurrentLevel] * 100f + (UserPrefs.vitality - 4));
		EvolveText.text = EvolveString;
		EvolveValue.text = EvolveValueString;
	}
	
	void SetAgility(){
		// The bar is only refreshed up to 19, which is the highest value IncreaseAgility can
		// reach.
		if (CurrentAgility <= 19) {
			AgilityVolume.isAgility = true;
			AgilityVolume.CurrentVolume = CurrentAgility;
			AgilityVolume.SetStartVolume ();		// Upgrade point is based on this function
			AgilityVolume.ShowUpgradPoint ();						
		}		
	}
	public void IncreaseAgility ()
	{
		SingletonForScripts<SoundManager>.Instance.playGameEffectSound ("PowerUp");
		// The sound plays before any check, so it plays even when capped or short of gems. At 18 a
		// purchase still goes through and gives 19. At 19 it stops here.
		if (CurrentAgility > 18) {
			return;
		}	
		// Priced from UserPrefs.Agility, which equals CurrentAgility after setEvolve. At agility 4
		// this is Agility_Cost[0]; after buying, agility is 5 and the next price is
		// Agility_Cost[1].
		if (UserPrefs.Gems >= Constants.Agility_Cost[UserPrefs.Agility - 4]) {
			UserPrefs.Gems-= Constants.Agility_Cost[UserPrefs.Agility - 4];
			CurrentAgility++;
			UserPrefs.Agility = CurrentAgility;
			SetAgility();
			// Saving after the stat is written keeps the gem deduction and the new stat together.
			// Update_EvolveData then shows the new gem count and speed.
			UserPrefs.Save();
			Update_EvolveData();
		}else {
			Instantiate (Resources.Load ("UI/ShortOfCoins"));
		}
		
	}
	void SetDexterity(){
		if (CurrentDexterity <= 19) {
			DexterityVolume.isDexterity = true;
			DexterityVolume.CurrentVolume = CurrentDexterity;
			DexterityVolume.SetStartVolume ();
			DexterityVolume.ShowUpgradPoint ();				
		}		
	}
	/// <summary>
	/// Same flow as IncreaseAgility, priced from Dexterity_Cost; dexterity feeds the attack value.
	/// </summary>
	public void IncreaseDexterity ()
	{
		SingletonForScripts<SoundManager>.Instance.playGameEffectSound ("PowerUp");
		if (CurrentDexterity > 18) {
			return;
		}	
		if (UserPrefs.Gems >= Constants.Dexterity_Cost[UserPrefs.dexterity - 4]) {
			UserPrefs.Gems -= Constants.Dexterity_Cost[UserPrefs.dexterity - 4];
			CurrentDexterity++;
			UserPrefs.dexterity = CurrentDexterity;
			SetDexterity();
			UserPrefs.Save();
			Update_EvolveData();
		}else {
			Instantiate (Resources.Load ("UI/ShortOfCoins"));
		}
	}
	void SetVitality(){
		if (CurrentVitality <= 19) {
			VitalityVolume.isVitality = true;
			VitalityVolume.CurrentVolume = CurrentVitality;
			VitalityVolume.SetStartVolume ();
			VitalityVolume.ShowUpgradPoint ();					
		}		
	}
	/// <summary>
	/// Same flow as IncreaseAgility, priced from Vitality_Cost; vitality feeds the energy value.
	/// </summary>
	public void IncreaseVitality ()
	{
		SingletonForScripts<SoundManager>.Instance.playGameEffectSound ("PowerUp");
		if (CurrentVitality > 18) {
			return;
		}	
		if (UserPrefs.Gems >= Constants.Vitality_Cost[UserPrefs.vitality - 4]) {
			UserPrefs.Gems -= Constants.Vitality_Cost[UserPrefs.vitality - 4];
			CurrentVitality++;
			UserPrefs.vitality = CurrentVitality;
			SetVitality();
			UserPrefs.Save();
			Update_EvolveData();
		}else {
			Instantiate (Resources.Load ("UI/ShortOfCoins"));
		}
	}
}
