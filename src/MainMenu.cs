/*
 * Drives the in-game menu and the title screen buttons. Start decides which panel to show from the
 * game state, the mode and the one-shot DirectOpenShop and DirectOpenMap flags, and pauses time
 * offline. Start is public, and popups run it again after they activate the menu. OnButtonPress
 * first calls ResetAll, which in gameplay hides every panel and restores the unselected button
 * sprites. It then shows one panel and highlights its button by matching names against the sprite
 * arrays. ExitMenu undoes Start's pause and HUD hiding, and MainMenuButtonPress handles
 * title-screen actions such as choosing a mode, naming the player and opening outside links.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour {

    public GameObject Controll;
    public GameObject InGameHud;
    public GameObject Evolove, Map, Setting, Customization, Info, Clan, Store, Storage;
    public Text CurrentLevelText;

    /// <summary>
    /// MenuButtons, UnSelected and Selected are matched by substring on object names, so a button's
    /// name must appear in the names of its sprites; see setSelectedImage and ResetAll.
    /// </summary>
    public Button[] MenuButtons;
    public Sprite[] UnSelected;
    public Sprite[] Selected;

    GameObject Cam2;

    public bool isLoadingScreen;
    public Text LoadingScreenText;
    /// <summary>
    /// DirectOpenShop and DirectOpenMap are set by callers before Start runs, and Start clears each
    /// one after using it, so each opens its panel only once.
    /// </summary>
    public bool DirectOpenShop;
    public bool DirectOpenMap;
	/// <summary>
	/// These are fallback online names, which Submit uses when the typed name is shorter than two
	/// characters.
	/// </summary>
	string[] arrName = {"John","Bob","Alice","Aaron","Ethan","Richard","Henry","Stephen","Emma","Angela","Tiffany","Tom"};
    
    public InputField userName;
    public GameObject btnGamePlay;
    public GameObject UserInfo;
    public GameObject ModeSelection,btnClan,btnCutomization;
    public GameObject PlayerNamePopup;
    public GameObject EvolveTutorial;

    
    public void Start()
    {
        // Prefs are loaded first because the level text, the tutorial flags and the menu choice
        // below all read UserPrefs.
        UserPrefs.Load();
		if (SingletonForScripts<GameManager>.Instance.GetCurrentGameState() == GameManager.GameState.GamePlay  && GameManager.currentMode==GameManager.GameMode.ONLINE)
        {
            if (DirectOpenMap)
            {
                OnButtonPress("Map");
                SingletonForScripts<UIReferenceManager>.Instance.HideHud();
                CurrentLevelText.text = "Lvl : " + (UserPrefs.CurrentLevel + 1);
                // The flag is cleared by the DirectOpenMap branch below, so Evolve does not cover the map.
            }
            else
                OnButtonPress("Evolve");
            // Online, the Pride and Customization buttons are looked up by scene object name,
            // replacing any inspector references. They are then disabled and dimmed to 30%
            // opacity, so they stay visible but cannot be pressed.
            btnClan = GameObject.Find("Pride");
            btnCutomization = GameObject.Find("Customization");
            btnClan.GetComponent<Button>().interactable = false;
            btnCutomization.GetComponent<Button>().interactable = false;
            btnClan.GetComponent<CanvasRenderer>().SetAlpha(0.3f);
            btnCutomization.GetComponent<CanvasRenderer>().SetAlpha(0.3f);
        }

        SingletonForScripts<GAManager>.Instance.LogDesignEvent("GamePlay:MenusButton");
		// Only one of the following branches runs, checked in this order: shop, map, loading
		// screen, then the default menu.
		if (DirectOpenShop)
        {
			// Time is frozen only offline; online the time scale is left as it is, so the
			// networked match keeps running behind the menu.
			if(GameManager.currentMode ==GameManager.GameMode.OFFLINE)
            {
			Time.timeScale = 0f;
			}
			OnButtonPress("Store");
            SingletonForScripts<UIReferenceManager>.Instance.HideHud();
            // CurrentLevel is stored zero-based, so a stored 0 shows as "Lvl : 1".
            CurrentLevelText.text = "Lvl : " + (UserPrefs.CurrentLevel+1);
            DirectOpenShop = false;
        }
        else if (DirectOpenMap)
        {
			if(GameManager.currentMode ==GameManager.GameMode.OFFLINE)
            {
			Time.timeScale = 0f;
			}
            OnButtonPress("Map");
            SingletonForScripts<UIReferenceManager>.Instance.HideHud();
            CurrentLevelText.text = "Lvl : " + (UserPrefs.CurrentLevel+1);
            DirectOpenMap = false;
        }
        else if (isLoadingScreen)
        {
            // Random.Range with ints excludes the upper bound, so with five tips the index runs
            // from 0 to 4 and never goes out of range.
            LoadingScreenText.text = Constants.Game_Tips[Random.Range(0, Constants.Game_Tips.Length)];
        }
        else
        {
            if (SingletonForScripts<GameManager>.Instance.GetCurrentGameState() == GameManager.GameState.GamePlay)
            {
				if(GameManager.currentMode ==GameManager.GameMode.OFFLINE)
                {
				Time.timeScale = 0f;
				}
                // The touch panel is hidden while the menu is open; ExitMenu shows it again.
                SingletonForScripts<UIReferenceManager>.Instance.HideButton("TouchPanel");
                // While the menu tutorial is unfinished and the quest tutorial is on, offline play
                // opens the Clan panel. Online nothing opens here, which leaves the panel opened
                // by the online block at the top.
                if (!UserPrefs.isMenuTutorialFinished && UserPrefs.QuestTutorial)
                {
					if(GameManager.currentMode ==GameManager.GameMode.OFFLINE){
                        OnButtonPress("Clan");
                    }
                }
                else
                {
                    OnButtonPress("Evolve");
                }
                SingletonForScripts<UIReferenceManager>.Instance.HideHud();
                CurrentLevelText.text = "Lvl : " + (UserPrefs.CurrentLevel+1);
            }

            // This also runs outside gameplay, so a MainCamera-tagged object must exist whenever
            // this branch is reached. Its TouchCamera, if present, is disabled so that drags on
            // the menu do not move the camera.
            if (GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TouchCamera>())
            {
                GameObject.FindGameObjectWithTag("MainCamera").GetComponent<TouchCamera>().enabled = false;
            }
            if(!UserPrefs.isEvolveTutorialFinished 
                && SingletonForScripts<GameManager>.Instance.GetCurrentGameState() == GameManager.GameState.GamePlay 
                && GameManager.currentMode==GameManager.GameMode.ONLINE)
            {
                EvolveTutorial.SetActive(true);
                // The flag is saved as soon as the tutorial is shown, so the tutorial appears once
                // even if the player leaves before finishing it.
                UserPrefs.isEvolveTutorialFinished = true;
                UserPrefs.Save();
            }
        }
    }

    /// <summary>
    /// Handles title-screen buttons by id; an unknown id only plays the click sound.
    /// </summary>
    public void MainMenuButtonPress(string ButtonID)
    {
        SingletonForScripts<SoundManager>.Instance.playGameEffectSound("Click");
        switch (ButtonID)
        {
        case "Online":
                Constants.ShoudIShowCp = false;
                SingletonForScripts<GAManager>.Instance.LogDesignEvent("MainMenu:OnlineMode");
                FindObjectOfType<TapdaqUIManager>().HideOverAll();
                GameManager.currentMode = GameManager.GameMode.ONLINE;
                Debug.Log("UserPrefs.OnlineUserName" + PlayerPrefs.GetString("OnlineUserName"));
                // A saved name skips the name popup. Without one, PlayerNamePopup is shown, and
                // its Submit button continues to level 1.
                if (PlayerPrefs.HasKey("OnlineUserName"))
                {
                    PhotonNetwork.playerName = PlayerPrefs.GetString("OnlineUserName");
                    SingletonForScripts<GAManager>.Instance.LogDesignEvent("MainMenu:Play");
                    SingletonForScripts<GameManager>.Instance.LoadLevel(1);
                }
                else
                {
                    PlayerNamePopup.SetActive(true);
                }
            break;
            

        case "Offline":
                Constants.ShoudIShowCp = false;
                SingletonForScripts<GAManager>.Instance.LogDesignEvent("MainMenu:OfflineMode");
                FindObjectOfType<TapdaqUIManager>().HideOverAll();
                GameManager.currentMode = GameManager.GameMode.OFFLINE;
				SingletonForScripts<GameManager>.Instance.LoadLevel (2);
            break;

        case "Submit":
                Constants.ShoudIShowCp = false;
                FindObjectOfType<TapdaqUIManager>().HideOverAll();
                // Names of two or more characters are saved and reused on the next Online press.
                // An empty or one-character entry gets a random name from arrName that is not
                // saved, so the popup appears again next time; for example "A" becomes one of the
                // twelve entries.
                if (userName.text.Length > 1)
                {
                    PlayerPrefs.SetString("OnlineUserName", userName.text);
                    PhotonNetwork.playerName = userName.text;
                }
                else
                {
                    PhotonNetwork.playerName = arrName[Random.Range(0,arrName.Length)];
                }
                Debug.Log("Text"+userName.text);
                SingletonForScripts<GAManager>.Instance.LogDesignEvent("MainMenu:Play");
				SingletonForScripts<GameManager> .Instance.LoadLevel (1);
            break;
        case "Play":
                FindObjectOfType<TapdaqUIManager>().HideOverAll();
                // Unlike Submit, Play uses the field text as typed, even when it is empty, and
                // saves nothing to PlayerPrefs.
                Constants.userName = userName.text;
                PhotonNetwork.playerName = userName.text;
                SingletonForScripts<GAManager>.Instance.LogDesignEvent("MainMenu:Play");
                SingletonForScripts<GameManager>.Instance.LoadLevel(1);
                break;
        case "PrivacyPolicy":
                SingletonForScripts<GAManager>.Instance.LogDesignEvent("MainMenu:PrivacyPolicy");
                Application.OpenURL("http://www.examplestudio.example/privacy");
                break;
            case "facebook":
                SingletonForScripts<GAManager>.Instance.LogDesignEvent("MainMenu:facebook");
                Application.OpenURL("https://www.facebook.com/ExampleStudio/");
                break;
            case "twitter":
                SingletonForScripts<GAManager>.Instance.LogDesignEvent("MainMenu:twitter");
                Application.OpenURL("https://twitter.com/ExampleStudio");
                break;
        }
    }

    /// <summary>
    /// Offline unfreezes time. Online, the local player, if tagged deadPlayer, goes straight back to
    /// the revive popup with the HUD still hidden.
    /// </summary>
    public void ExitMenu()
    {
		if(GameManager.currentMode == GameManager.GameMode.ONLINE)
        {
            // Online, the Evolve tutorial is hidden before any branch runs, including the
            // dead-player one.
            EvolveTutorial.SetActive(false);
        }
		if(GameManager.currentMode == GameManager.GameMode.OFFLINE)
        {
		SingletonForScripts<UIReferenceManager>.Instance.ShowHud ();
		Time.timeScale = 1f;
		Debug.Log ("from exit menu" + gameObject.name);
		gameObject.SetActive (false);
		// The ColorCamera turned on by the Customization panel is turned off on leaving; the child
		// is looked up on the Player-tagged object, which must exist.
		if (GameObject.FindWithTag ("Player").transform.FindChild ("ColorCamera"))
			GameObject.FindWithTag ("Player").transform.FindChild ("ColorCamera").gameObject.SetActive (false);
		SingletonForScripts<UIReferenceManager>.Instance.ShowButton ("TouchPanel");
		} else if (Constants.CurrentPlayer.tag == "deadPlayer") {
			gameObject.SetActive (false);
			Constants.CurrentPlayer.GetComponent<Controller> ().ShowOnlineRevivePopup ();
		}
		else
        {
            // These are the same steps as the offline branch: HUD back, time scale 1, menu hidden,
            // ColorCamera off and touch panel restored.
            SingletonForScripts<UIReferenceManager>.Instance.ShowHud();
            Time.timeScale = 1f;
            Debug.Log("from exit menu" + gameObject.name);
            gameObject.SetActive(false);
            if (GameObject.FindWithTag("Player").transform.FindChild("ColorCamera"))
                GameObject.FindWithTag("Player").transform.FindChild("ColorCamera").gameObject.SetActive(false);
            SingletonForScripts<UIReferenceManager>.Instance.ShowButton("TouchPanel");
        }
    }

    public void LoadMainMenu()
    {
        // The menu hides itself, and the UI/Quit prefab is loaded from Resources and spawned in
        // its place.
        gameObject.SetActive(false);
        Instantiate(Resources.Load("UI/Quit"));
    }

    void Update()
    {
    }

    public void OnButtonPress(string ButtonID)
    {
        // ResetAll runs first so that at most one panel is open and one button is highlighted.
        // Outside gameplay it does nothing, so panels opened earlier stay active.
        ResetAll();
        SingletonForScripts<SoundManager>.Instance.playGameEffectSound("Click");
        switch (ButtonID)
        {
            case "Play":
                SingletonForScripts<GameManager>.Instance.LoadLevel(1);
                break;

            case "Evolve":
                Evolove.SetActive(true);
                // setEvolve is called after activation, each time the Evolve panel is opened.
                Evolove.GetComponent<Evolve>().setEvolve();
                setSelectedImage("Evolve");
                break;

            case "Map":
                Map.SetActive(true);
                setSelectedImage("Map");
                break;

            case "Customization":
                Customization.SetActive(true);
                setSelectedImage("Customization");
				// The player's ColorCamera child is turned on only for this panel; ResetAll
				// (offline) and ExitMenu turn it off.
				if(GameObject.FindWithTag("Player").transform.FindChild("ColorCamera"))
                GameObject.FindWithTag("Player").transform.FindChild("ColorCamera").gameObject.SetActive(true);
                break;

            case "Store":
                Store.SetActive(true);
                setSelectedImage("Store");
                break;

            case "Settings":
                Setting.SetActive(true);
                setSelectedImage("Settings");
                break;

            case "Info":
                Info.SetActive(true);
                setSelectedImage("Info");
                break;

            case "Clan":
                Clan.SetActive(true);
                // The Clan panel's button is matched by "Pride", not "Clan", so its button and
                // sprite names must contain "Pride".
                setSelectedImage("Pride");
                break;

            case "Storage":
                Storage.SetActive(true);
                setSelectedImage("Storage");
                break;
        }
    }

    /// <summary>
    /// Gives the first button in MenuButtons whose name contains the id its selected sprite. Later
    /// matches are skipped, so when one name contains another, the result depends on array order.
    /// </summary>
    void setSelectedImage(string name)
    {
        foreach (Button b in MenuButtons)
        {
            if (b.name.Contains(name))
            {
                b.GetComponent<Image>().sprite = GetSelectedSpriteByName(name);
                break;
            }
        }
    }

    /// <summary>
    /// Both lookups return the first sprite whose name contains the given text, or null when none
    /// does, which leaves the button with no sprite.
    /// </summary>
    Sprite GetUnSelectedSpriteByName(string name)
    {
        foreach (Sprite spr in UnSelected)
        {
            if (spr.name.Contains(name))
            {
                return spr;
            }
        }
        return null;
    }

    Sprite GetSelectedSpriteByName(string name)
    {
        foreach (Sprite spr in Selected)
        {
            if (spr.name.Contains(name))
            {
                return spr;
            }
        }
        return null;
    }

    void ResetAll()
    {
        if (SingletonForScripts<GameManager>.Instance.GetCurrentGameState() == GameManager.GameState.GamePlay)
        {
            foreach (Button b in MenuButtons)
            {
                // Here the lookup uses the full button name, the reverse of setSelectedImage: a
                // button named "MapButton" needs an unselected sprite whose name contains
                // "MapButton".
                b.GetComponent<Image>().sprite = GetUnSelectedSpriteByName(b.name);
            }
            Evolove.SetActive(false);
            Map.SetActive(false);
            Setting.SetActive(false);
            Customization.SetActive(false);
            Info.SetActive(false);
            Clan.SetActive(false);
            Store.SetActive(false);
            Storage.SetActive(false);
            // The ColorCamera is turned off here only offline; online it stays on until ExitMenu.
            if (GameManager.currentMode==GameManager.GameMode.OFFLINE){
            if (GameObject.FindWithTag("Player").transform.FindChild("ColorCamera"))
                GameObject.FindWithTag("Player").transform.FindChild("ColorCamera").gameObject.SetActive(false);
		}
        }
    }
}
