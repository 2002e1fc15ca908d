/*
 * Shows a level as a row of bar segments under FillBar, lighting a segment by setting its
 * CanvasGroup alpha to 1, and lets buttons step the level up or down. Awake and SetStartVolume
 * light the first CurrentVolume segments. Each step then calls GetVolume, which turns the count
 * into a 0–1 fraction and, outside evolution, writes the count to GameVolume and saves it.
 */
using UnityEngine;
using UnityEngine.UI;

public class VolumeSetting : MonoBehaviour
{
	public bool Evolve; // Stats will update in different way in evolution so assing this bool accordingly, this assigned in Inspector
	public GameObject FillBar = null;
	public int CurrentVolume;
	public int MaxVolume = 19;
	public float finalVolume;
	public Text UpgradText = null;
    public CanvasGroup[] AllBars;
    public bool isAgility;
    public bool isDexterity;
    public bool isVitality;

    public bool Food;

    
    void Awake ()
	{
		if(FillBar.GetComponentsInChildren<CanvasGroup>().Length>0){
	        AllBars = FillBar.GetComponentsInChildren<CanvasGroup>();
            if(!Evolve)
            {
                CurrentVolume = UserPrefs.GameVolume;
            }
            // This check runs after the Evolve branch, so when Food is set the stored food count
            // replaces the saved volume.
            if(Food)
            {
                CurrentVolume = UserPrefs.StoredFood;
            }
			foreach(CanvasGroup Data in AllBars)
			{
				Data.alpha = 0.0f;
			}
			for(int i = 0; i <  CurrentVolume; ++i)
			{
				AllBars[i].alpha = 1.0f;
			}
		}
	}

    public void ShowUpgradPoint()
    {
        if (isAgility)
        {
            // The cost table is indexed from stat level 4, so level 4 reads entry 0.
            UpgradText.text = "" + Constants.Agility_Cost[UserPrefs.Agility - 4];
        }
        if (isDexterity)
        {
            UpgradText.text = "" + Constants.Dexterity_Cost[UserPrefs.dexterity - 4];
        }
        if (isVitality)
        {
            UpgradText.text = "" + Constants.Vitality_Cost[UserPrefs.vitality - 4];
        }
    }

    //This is Used Evolution Menu To Set Our Stats
    public void SetStartVolume()
    {
        AllBars = FillBar.GetComponentsInChildren<CanvasGroup>();
        foreach (CanvasGroup Data in AllBars)
        {
            Data.alpha = 0.0f;
        }
        for (int i = 0; i < CurrentVolume; ++i)
        {
            // Lit segments are capped at 19, the default MaxVolume, even if CurrentVolume is
            // larger.
            if(i < 19)
            {
                if (AllBars[i] != null)
                {
                    AllBars[i].alpha = 1.0f;
                }
            }
           
        }
    }
    /*-----------------------------------------------------------------
         * Increase Volume by Each Bar
     -----------------------------------------------------------------*/
    public void IncreaseInVolume ()
	{
        SingletonForScripts<SoundManager>.Instance.playGameEffectSound("Click");
        
		if(CurrentVolume >= 0){
			if(CurrentVolume < MaxVolume){
				AllBars[CurrentVolume].alpha = 1.0f;
				// When an UpgradText is assigned, the segment is lit but the count does not rise
				// here.
				if(!UpgradText){
					CurrentVolume++;
				}
			}else if(CurrentVolume >= MaxVolume){
				CurrentVolume =  MaxVolume;
				// The last of the MaxVolume bars stays lit.
				AllBars[CurrentVolume - 1].alpha = 1.0f;
			}
			GetVolume ();
		}
	}
	/*----------------------------------------------------------------
	* Decrease Volume by each Bar 
-----------------------------------------------------------------*/
	public void DescreaseInVolume ()
	{
		SingletonForScripts<SoundManager>.Instance.playGameEffectSound("Click");
		
		if(CurrentVolume > 0){
			// Decrements first, so the bar hidden is the last one lit.
			CurrentVolume--;
			AllBars[CurrentVolume].alpha = 0.0f;
		}else if(CurrentVolume <= 0){
			// The count is clamped at 0, and the first segment is kept dark.
			CurrentVolume =  0;
			AllBars[CurrentVolume].alpha = 0.0f;
		}
		GetVolume ();
	}

    public float GetVolume()
    {
        if(!Evolve)
        {
            setAndSave();
        }
        
        // With 9 of 19 bars lit, the result is 9 / 19 ≈ 0.47; the float cast avoids integer
        // division, which would give 0.
        finalVolume = (float)CurrentVolume / MaxVolume;
        return finalVolume;
    }
    void setAndSave()
    {
        UserPrefs.GameVolume = CurrentVolume;
        UserPrefs.Save();
    }
}
