/*
 * Runs a family of modal popups chosen by inspector flags: XP or level-up results, gem purchases
 * of special attacks, revive offers and in-app purchase results. Start pauses time offline and
 * hides the HUD, then fills in the text for the XP and purchase kinds. OnButtonPress dispatches by
 * button id. Most ids destroy the popup and undo the pause and HUD hiding, while some reopen the
 * main menu through UIReferenceManager and run its public Start again. resurrectForFree revives
 * the dead player and closes any revive popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopUp : MonoBehaviour {
	public bool XpPopUp;

	public Text Xp;
	public Text CurrentLevel;
	public int Value;
	public bool BuyPowerAttack;
	public bool BuyElectricAttack;
	public bool revive;
	public bool InappPurchase;
	public GameObject Gem;

	void Start () {
        if (GameManager.currentMode==GameManager.GameMode.OFFLINE)
        {
		Time.timeScale = 0f;
		}
		SingletonForScripts<UIReferenceManager>.Instance.HideHud ();
		// The in-app purchase and revive kinds set no text here; for in-app purchase,
		// InappPurchaseText fills it in.
		if (InappPurchase) {

		} else {
			if (revive) {
            } else {
			//XP 
			if(Xp!=null)
			Xp.text = Value.ToString ();
			if(CurrentLevel!=null)
				CurrentLevel.text = (UserPrefs.CurrentLevel+1).ToString ();

			// Both purchase kinds write to Xp without a null check, so those popups need Xp
			// assigned. If both flags are set, the electric text is written last and is the one
			// shown.
			if (BuyPowerAttack) {
					Gem.SetActive (true);
					Xp.text = "Buy Power Attack for 5 Gems";
				}
				if (BuyElectricAttack) {
					Gem.SetActive (true);
					Xp.text = "Buy Electric Attack for 10 Gems";
				}
			}
		}

	}

	public void InappPurchaseText(int Amount){
		// An Amount of 50 shows " +50".
		Xp.text = " +" + Amount.ToString ();
	}

	public void OnButtonPress(string ID)
	{
		SingletonForScripts<SoundManager>.Instance.playGameEffectSound ("Click");
		switch(ID)
		{
		case "BackButton":
			// Destroy takes effect at the end of the frame, so the lines after it in each case
			// still run.
			Destroy(gameObject);
			SingletonForScripts<UIReferenceManager>.Instance.MainMenuReferance.SetActive(false);
			SingletonForScripts<UIReferenceManager>.Instance.ShowHud();
			Time.timeScale = 1f;
			break;

		case "Cancle":
                    // Same as BackButton, with a level-end ad shown first.
                    SingletonForScripts<AdsManager>.Instance.ShowAdOnLevelEnd ();
			    Destroy(gameObject);
			    SingletonForScripts<UIReferenceManager>.Instance.MainMenuReferance.SetActive(false);
			    SingletonForScripts<UIReferenceManager>.Instance.ShowHud();
			    Time.timeScale = 1f;
                break;

		case "LevelUpCancel":

				if(GameManager.currentMode ==  GameManager.GameMode.OFFLINE){
			Destroy(gameObject);
			SingletonForScripts<UIReferenceManager>.Instance.MainMenuReferance.SetActive(false);
			SingletonForScripts<UIReferenceManager>.Instance.ShowHud();
			Time.timeScale = 1f;
			}
			else{
				// Online, a dead local player is sent back to the revive popup instead of
				// resuming; a remote player's death leaves it alone.
				if (Constants.CurrentPlayer.tag == "deadPlayer") {
					
					Destroy(gameObject);
					SingletonForScripts<UIReferenceManager>.Instance.MainMenuReferance.SetActive(false);
					Constants.CurrentPlayer.GetComponent<Controller> ().ShowOnlineRevivePopup ();
				}else{
					Destroy(gameObject);
					SingletonForScripts<UIReferenceManager>.Instance.MainMenuReferance.SetActive(false);
					SingletonForScripts<UIReferenceManager>.Instance.ShowHud();
					Time.timeScale = 1f;
				}
			}
				
			break;
			
		case "BuyCancel":
			Destroy(gameObject);
			SingletonForScripts<UIReferenceManager>.Instance.MainMenuReferance.SetActive(false);
			SingletonForScripts<UIReferenceManager>.Instance.ShowHud();
			Time.timeScale = 1f;
			break;

		// Later and No close only this popup and leave the main menu's state as it is.
		case "Later":
			Destroy(gameObject);
			SingletonForScripts<UIReferenceManager>.Instance.ShowHud();
			Time.timeScale = 1f;
			break;

		// OK goes back to what is under it: the menu or another popup stays as it is, the game
		// resumes.
		case "OK":
			Destroy(gameObject);
			// Because the destroy is deferred, this popup is still found if it carries the PopUp
			// tag, so a count of one means no other PopUp-tagged object is open. Only then, and
			// only with the main menu also inactive, are the HUD and time scale restored.
			if (!SingletonForScripts<UIReferenceManager>.Instance.MainMenuReferance.activeSelf && GameObject.FindGameObjectsWithTag("PopUp").Length == 1)
			{
				SingletonForScripts<UIReferenceManager>.Instance.ShowHud();
				Time.timeScale = 1f;
			}
			break;
		case "Okay":
			// Okay hides the popup instead of destroying it, and leaves the HUD and time scale
			// alone.
			gameObject.SetActive(false);
			break;
		case "Review":
			// The rated flag is saved before the store page opens.
			UserPrefs.hasRated = true;
			UserPrefs.Save();
			
			Application.OpenURL("market://details?id=com.examplestudio.game");
			Destroy(gameObject);
			SingletonForScripts<UIReferenceManager>.Instance.ShowHud();
			Time.timeScale = 1f;
			break;

		case "HungryYes":
			SingletonForScripts<UIReferenceManager>.Instance.MainMenuReferance.SetActive(true);
			// Start runs again so the menu sets itself up anew. Opening Storage afterwards calls
			// ResetAll, which in gameplay hides whatever panel Start opened.
			SingletonForScripts<UIReferenceManager>.Instance.MainMenuReferance.GetComponent<MainMenu>().Start();
			SingletonForScripts<UIReferenceManager>.Instance.MainMenuReferance.GetComponent<MainMenu>().OnButtonPress("Storage");
			Destroy(gameObject);
			break;

		case "Yes":
			Destroy(gameObject);
			Instantiate(Resources.Load("UI/RateUs"));
			break;

		case "No":
			Destroy(gameObject);
			SingletonForScripts<UIReferenceManager>.Instance.ShowHud();
			Time.timeScale = 1f;
			break;

		case "Buy":
			BuyWithGems();
			Destroy(gameObject);
			break;


		case "BuyGems":
			SingletonForScripts<UIReferenceManager>.Instance.MainMenuReferance.SetActive(true);
			// The flag must be set before Start runs; Start then takes the shop branch and clears
			// it.
			SingletonForScripts<UIReferenceManager>.Instance.MainMenuReferance.GetComponent<MainMenu>().DirectOpenShop = true;
			SingletonForScripts<UIReferenceManager>.Instance.MainMenuReferance.GetComponent<MainMenu>().Start();
			Destroy(gameObject);
			break;
		case "StartOver":
                // The score is updated and an interstitial requested before the level changes.
                // Online, the connection is dropped before level 1 loads; offline, level 2 is
                // loaded.
                Config.UpdateScore();
                SingletonForScripts<AdsManager>.Instance.ShowInterstitial();
                
			if(GameManager.currentMode == GameManager.GameMode.ONLINE)
            {
				PhotonNetwork.Disconnect();
                SingletonForScripts<GameManager>.Instance.LoadLevel(1);
            }
            if (GameManager.currentMode==GameManager.GameMode.OFFLINE)
            {
                SingletonForScripts<GameManager>.Instance.LoadLevel(2);
            }
			Destroy(gameObject);
			break;
		case "Exit":
			SingletonForScripts<AdsManager>.Instance.ShowInterstitial ();
			Config.UpdateScore();
			if(GameManager.currentMode == GameManager.GameMode.ONLINE)
            {
				PhotonNetwork.Disconnect();
            }
            SingletonForScripts<GameManager>.Instance.LoadLevel(0);
            break;

        case "WatchVideo":
            if (GameManager.currentMode == GameManager.GameMode.ONLINE)
            {
                // The check is >=, so a balance equal to Constants.GemsForRevive is enough and
                // leaves 0 gems. The new balance is saved before the revive.
                if(UserPrefs.Gems >= Constants.GemsForRevive)
                {
                    UserPrefs.Gems = UserPrefs.Gems - Constants.GemsForRevive;
                    UserPrefs.Save();
                    resurrectForFree();
                }
                else
                {
                    Instantiate(Resources.Load("UI/ShortOfCoins"));
                }
                
            }
			else
            {
                // Offline, no revive happens here; only the rewarded video is requested.
                SingletonForScripts<AdsManager>.Instance.ShowRewardedVideo ();
            }
                break;
		}
	}

	/// <summary>
	/// The HUD is shown before either branch runs.
	/// </summary>
	public void resurrectForFree(){
		SingletonForScripts<UIReferenceManager>.Instance.ShowHud ();
		if (GameManager.currentMode == GameManager.GameMode.OFFLINE) {
            // Offline, one object tagged deadPlayer is retagged Player before the Player lookup,
            // so that lookup can find it and revive it.
            GameObject.FindWithTag("deadPlayer").gameObject.tag = "Player";
            GameObject.FindWithTag("Player").GetComponent<Controller>().AliveAfterWatchVideo();
            Destroy(gameObject);
            // The first object tagged PopUp is destroyed if its name contains "Revive"; because of
            // the deferred destroy above, that object can be this popup.
            if (GameObject.FindWithTag("PopUp").name.Contains("Revive"))
            {
                Destroy(GameObject.FindWithTag("PopUp"));
            }
        } else {
			GameObject[] deadPlayers = GameObject.FindGameObjectsWithTag("deadPlayer");
			foreach (GameObject go in deadPlayers) {
				// Only the dead player whose PhotonView belongs to this client is revived; other
				// clients' dead avatars keep their tag.
				if (go.GetComponent<PhotonView>().isMine) {
					go.gameObject.tag = "Player";
					go.GetComponent<Controller> ().AliveAfterWatchVideo ();
					Destroy(gameObject);
					if (GameObject.FindWithTag("PopUp").name.Contains("Revive"))
					{
						Destroy(GameObject.FindWithTag("PopUp"));
					}
				}
			}
		} 
	}

	void BuyWithGems()
	{
		// The two purchases are checked in turn against the current balance. With 12 gems and both
		// flags set, Power Attack costs 5 and leaves 7, then Electric Attack needs 10 and shows
		// ShortOfCoins.
		if (BuyPowerAttack)
		{
            if (UserPrefs.Gems >= 5)
            {
                UserPrefs.Gems -= 5;
                UserPrefs.PowerAttack++;
                UserPrefs.Save();
                Instantiate(Resources.Load("UI/Unlocked Successfully"));
                // Each successful purchase saves first, then asks GameManager to refresh the
                // special attack buttons.
                SingletonForScripts<GameManager>.Instance.SpecialAttackButtons();
            }
            else
                Instantiate(Resources.Load("UI/ShortOfCoins"));
		}

		if (BuyElectricAttack)
		{
            if (UserPrefs.Gems >= 10)
            {
                UserPrefs.Gems -= 10;
                UserPrefs.ElectricAttack++;
                UserPrefs.Save();
                Instantiate(Resources.Load("UI/Unlocked Successfully"));
                SingletonForScripts<GameManager>.Instance.SpecialAttackButtons();
            }
            else
                Instantiate(Resources.Load("UI/ShortOfCoins"));
		}

	}
}
