/*
 * Runs the in-scene progression layer: it loads saved progress, draws the XP bar, and turns gained
 * XP into level-ups with gems, popups, effects and a grown cub partner. Each frame it advances
 * game time, handles the Escape key and shows or hides the night vision button from the weather
 * system's hour. UserPrefs is the shared store: XP and level are written there and reread through
 * Start_Xp after a level-up. Popups queue by polling until no object tagged PopUp exists. It also
 * moves the follow camera between cubs and the player, and runs the eat sequence that hands the
 * player to AI for seven seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using System;
using UnityEngine.UI;
using UnityStandardAssets.Utility;

public class LevelManager : MonoBehaviour 
{
	public Text XpText;

	public Image XpFill;

	/// <summary>
	/// Mirrors of the saved XP for the current level and the XP needed to finish it; SetSystem
	/// draws the bar from these two.
	/// </summary>
	float CurrentLevelXP;

	float MaxLevelXP;

	public GameObject Lioness;

	public GameObject Cub;

	public UniStormMobileWeatherSystem_C UniStrom;

	public GameObject DenStats;

	public GameObject closeBtn;

	public GameObject menuHud;
	public GameObject popup;
	public Text popupText;
	public Sprite male;
	public Sprite female;
	bool ActiveNightVision;

	public GameObject QuestTutorial;
	public GameObject MenuTutorial;

	/// <summary>
	/// Together with StartTimer, spaces out the rating popup: the first one shows freely, later
	/// ones only after 20 seconds.
	/// </summary>
	bool isFirstTime = true;

	float StartTimer;
	float elapsedTime;

	// Use this for initialization
	void Start () 
	{
		// Saved data must be loaded before Start_Xp reads the current level and XP from UserPrefs.
		if(UserPrefs.FirstTimeGameRun)
		{
			UserPrefs.Load();
		}

		Start_Xp();
		if(UserPrefs.IsTutorialFinished)
		SingletonForScripts<AdsManager>.Instance.RequestForAd();
		UniStrom = GameObject.FindWithTag ("UniStorm").GetComponent<UniStormMobileWeatherSystem_C>();

		// The quest tutorial appears once, only after the main tutorial, and its flag is saved
		// right away so later scenes skip it.
		if(!UserPrefs.QuestTutorial && UserPrefs.IsTutorialFinished )
		{
			QuestTutorial.SetActive(true);
			UserPrefs.QuestTutorial = true;
			UserPrefs.Save();
		}

		// Online play hides the HUD and the quest tutorial, even one just activated above; its
		// flag stays saved.
		if(GameManager.currentMode == GameManager.GameMode.ONLINE)
		{
			SingletonForScripts<UIReferenceManager>.Instance.HideHud();
			QuestTutorial.SetActive(false);
		}

	}
	
	public void InvokeMenuTutorial()
	{
		Invoke("ShowMenuTutorial", 10f);
	}

	void ShowMenuTutorial()
	{
		// Shown once, offline only, after the main tutorial; the ten second delay comes from
		// InvokeMenuTutorial.
		if(!UserPrefs.isMenuTutorialFinished && UserPrefs.IsTutorialFinished && GameManager.currentMode == GameManager.GameMode.OFFLINE)
		{
			MenuTutorial.SetActive(true);
			UserPrefs.isMenuTutorialFinished = true;
			UserPrefs.Save();
		}
	}

	// Update is called once per frame
	void Update () 
	{
		SingletonForScripts<GameManager>.Instance.Update_IncreaseTime();

		checkifGameQuit();
		// Night covers hours above 18 up to 24 and from 0 to below 7: hour 19 shows the button, 18
		// and 7 hide it. Leaving night also switches the effect off.
		if((UniStrom.Hour>18 && UniStrom.Hour <= 24) || (UniStrom.Hour >= 0 && UniStrom.Hour < 7))
		{
			SingletonForScripts<UIReferenceManager>.Instance.ShowButton("NightVision");
			
		}
		else
		{
			SingletonForScripts<UIReferenceManager>.Instance.HideButton("NightVision");
			SingletonForScripts<EffectReferance>.Instance.SwitchOffNightVision ();
			
		}
	}

	void SetSystem()
	{

		// For example 250 of 1000 XP gives a fill of 0.25 and the label "XP : 250/1000".
		XpFill.fillAmount = CurrentLevelXP / MaxLevelXP;
		XpText.text = "XP : " + CurrentLevelXP + "/" + MaxLevelXP;

	}

	public void setXp(float _CurrentValue,float _MaxValue)
	{
		CurrentLevelXP = _CurrentValue;
		MaxLevelXP = _MaxValue;

		SetSystem ();
		UserPrefs.saveXp ();
	}

	public void Start_Xp()
	{
		// The level indexes the requirement table directly, so UserPrefs.CurrentLevel must be a
		// valid index into it.
		MaxLevelXP = Constants.XpRequiredToCompleteLevel [UserPrefs.CurrentLevel];
		setXp (UserPrefs.CurrentLevelXP,MaxLevelXP);
		CurrentLevelXP = UserPrefs.CurrentLevelXP;
	}

	public void IncreaseInXp(float Value)
	{

		// XP is added only while below the cap and only after the tutorial or in online play;
		// otherwise the value is dropped.
		if(CurrentLevelXP < MaxLevelXP)
		{
			if(UserPrefs.IsTutorialFinished || GameManager.currentMode == GameManager.GameMode.ONLINE)
			{

			CurrentLevelXP+=Value;
			UserPrefs.CurrentLevelXP = CurrentLevelXP;
			}
		}
		if(UserPrefs.IsTutorialFinished || GameManager.currentMode == GameManager.GameMode.ONLINE)
		{
		// Example: 900 of 1000 plus 150 reaches 1050, which triggers the level-up; 900 plus 50
		// only shows the floating "Xp +50" text.
		if(CurrentLevelXP >= MaxLevelXP)
		{
					if(UserPrefs.IsTutorialFinished || GameManager.currentMode == GameManager.GameMode.ONLINE)
			UserPrefs.CurrentLevel++;

			// Each level-up gives two gems.
			UserPrefs.Gems+=2;

			if(GameManager.currentMode == GameManager.GameMode.OFFLINE)
			StartCoroutine(ShowLevelUpPopUp());

			Instantiate(Resources.Load("Effects/LevelUpEffect"),GameObject.FindWithTag("Player").transform.position,Quaternion.identity);

			SingletonForScripts<GameManager>.Instance.SetCurrentPlayerSetUp();
			SingletonForScripts<SoundManager>.Instance.playGameEffectSound("LevelUp");

					if(UserPrefs.IsTutorialFinished || GameManager.currentMode == GameManager.GameMode.ONLINE)
			GameObject.Find("Level").GetComponentInChildren<Text>().text = "Lvl "+(UserPrefs.CurrentLevel+1).ToString();

			if(!UserPrefs.hasRated && GameManager.currentMode == GameManager.GameMode.OFFLINE)
			{
				StartCoroutine(ShowRateUspopup());
			}
			
			// At level 6 or higher a cub the player owns grows into a partner; ActiveCubAsPartner
			// clears hasCub so this runs once.
			if(UserPrefs.CurrentLevel >= 6 && UserPrefs.hasCub && !UserPrefs.isGrownCubUp)
			{
				ActiveCubAsPartner();
			}

			// Rereads the requirement for the new level and the XP from UserPrefs before saving.
			Start_Xp();
			UserPrefs.Save();
		}
		else
		{
			// Floating gain text at a random horizontal offset between -150 and 150, removed after
			// one second.
			GameObject temp = (GameObject)Instantiate(Resources.Load("UIPrefabs/GetPoints"),Vector3.zero,Quaternion.identity);
			temp.GetComponentInChildren<Text>().rectTransform.localPosition = new Vector3(UnityEngine.Random.Range(-150,150),0,0);
			temp.GetComponentInChildren<Text>().text = "Xp +"+Value.ToString();
			Destroy(temp,1f);
		}
	}
	
	setXp(CurrentLevelXP,MaxLevelXP);
	}

	IEnumerator ShowLevelUpPopUp()
	{
		// Waits in one second steps until no popup is open, so the level-up screen never stacks on
		// another popup.
		while(GameObject.FindWithTag("PopUp"))
		{
			yield return new WaitForSeconds(1f);
		}

		SingletonForScripts<GAManager>.Instance.LogDesignEvent("GamePlay:LevelUp"+UserPrefs.CurrentLevel);
		Instantiate(Resources.Load("UI/LevelUp"),Vector3.zero,Quaternion.identity);
	}

	IEnumerator ShowRateUspopup()
	{
		if(isFirstTime)
		{
			yield return new WaitForSeconds(2f);

			while(GameObject.FindWithTag("PopUp"))
			{
				yield return new WaitForSeconds(1f);
			}

			Instantiate(Resources.Load("UI/Enjoying"));
			StartTimer = Time.time;
			isFirstTime = false;
		}
        else if(Time.time - StartTimer > 20f)
		{
			yield return new WaitForSeconds(2f);
			
			while(GameObject.FindWithTag("PopUp"))
			{
				yield return new WaitForSeconds(1f);
			}

			Instantiate(Resources.Load("UI/Enjoying"));
		    StartTimer = Time.time;
		}
	}

	public void GivePoints()
	{
		IncreaseInXp(1000f);
	}

	public void ActiveLioness()
	{
		Instantiate(Resources.Load("WolfPrefabsRagdoll/WolfFemalePartner"),GameObject.FindWithTag("Player").transform.position + new Vector3(15,0,-15),Quaternion.identity);
	}

	public void ActiveCubAsPartner()
	{
		UserPrefs.hasCub = false;
		UserPrefs.isGrownCubUp = true;

		// Spawns the grown cub 15 units right and 15 back of the player with a random name from
		// Constants.Lion_Names.
		GameObject Lion = (GameObject)Instantiate(Resources.Load("WolfPrefabsRagdoll/WolfMalePartner"),GameObject.FindWithTag("Player").transform.position + new Vector3(15,0,-15),Quaternion.identity);

		Lion.GetComponent<Controller>().Name = Constants.Lion_Names[UnityEngine.Random.Range(0,Constants.Lion_Names.Length)];
		Lion.gameObject.name = Lion.GetComponent<Controller>().Name;
		// Keyed and saved as Charactor.JoinClan does its recruits.
		Lion.GetComponent<Controller>().DataKey = Lion.name+"-"+Guid.NewGuid();
		Lion.GetComponent<Controller>().SaveData();

		UserPrefs.Save();
	}

	void checkifGameQuit()
	{
	    if(Input.GetKeyDown(KeyCode.Escape))
	    {
			// Escape closes any open popup except a revive popup; with a revive popup open and no
			// loading UI, Escape does nothing.
			if(GameObject.FindWithTag("PopUp") && !GameObject.FindWithTag("PopUp").name.Contains("Revive"))
			{
				GameObject.FindWithTag("PopUp").GetComponent<PopUp>().OnButtonPress("BackButton");
			}
			else if(GameObject.FindWithTag("LoadingUi"))
			{
				GameObject.FindWithTag("LoadingUi").GetComponent<MainMenu>().ExitMenu();
			}
			else if(!GameObject.FindWithTag("PopUp"))
			{
				Debug.LogError("checkifGameQuit called");
				if(GameManager.currentMode == GameManager.GameMode.OFFLINE)
				{
						Instantiate(Resources.Load("UI/Quit"));
				}
				else if(!GameObject.FindGameObjectWithTag("ConectionStatus"))
				{
                        				Debug.LogError("PhotonNetwork.connectionState"+PhotonNetwork.connectionState);
						Instantiate(Resources.Load("UI/Quit"));
				}

			}
	    }
	}

	public void CubDenView(int cubIndex)
	{

		Time.timeScale = 1;
		// cubIndex must be below the number of objects tagged Cub found now, or the array access
		// throws.
		GameObject[] cubs = GameObject.FindGameObjectsWithTag("Cub");
		Camera.main.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().target = cubs[cubIndex].transform;
		
		DefaultCameraSetting();
		closeBtn.SetActive(true);
	}

	public void CloseDenView()
	{
		closeBtn.SetActive(false);
		// Expects the player to have a child named FollowTarget for the camera to track.
		Camera.main.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().target = GameObject.FindWithTag("Player").transform.FindChild("FollowTarget").transform;
		
		DefaultCameraSetting();
		menuHud.SetActive(true);
	}

	void DefaultCameraSetting()
	{
		Camera.main.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().distance = 6f;
		Camera.main.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().height = 2f;
		Camera.main.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().RotationY = 0f;
		Camera.main.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().rotationDamping = 3f;
		Camera.main.GetComponent<UnityStandardAssets.Utility.SmoothFollow>().heightDamping = 100f;
	}

	public void ShowPopup(string message)
	{
		popupText.text = message;
		popup.SetActive(true);
	}

    public IEnumerator EatClanAnimation()
	{
        Time.timeScale = 1;
		GameObject ActivePlayer = GameObject.FindGameObjectWithTag("Player");
        menuHud.SetActive(false);

		// Places the meat five units in front of the player and two units up.
		GameObject ribCage = Instantiate(Resources.Load("Prefabs/RibCage_Meat"),ActivePlayer.transform.position + ActivePlayer.transform.forward*5 + new Vector3(0,2,0)
		,Quaternion.identity) as GameObject;

		Time.timeScale = 1;


		if(GameObject.FindWithTag("Player").transform.FindChild("ColorCamera"))
        {
            GameObject.FindWithTag("Player").transform.FindChild("ColorCamera").gameObject.SetActive(false);
        }
		// Hands the player to AI: physics frozen, obstacle swapped for a nav agent and the
		// behaviour tree enabled. ShowHud undoes each of these after seven seconds.
		GameObject.FindWithTag("Player").GetComponent<Rigidbody>().isKinematic = true;
		GameObject.FindWithTag("Player").GetComponent<NavMeshObstacle>().enabled = false;
		GameObject.FindWithTag("Player").GetComponent<NavMeshAgent>().enabled = true;
		GameObject.FindWithTag("Player").GetComponent<BehaviorDesigner.Runtime.BehaviorTree>().enabled = true;
		GameObject.FindWithTag("Player").GetComponent<Controller>().isAIActive = true;
        SingletonForScripts<UIReferenceManager>.Instance.HideButton("Eat");

        Invoke("ShowHud",7f);
		

		yield return new WaitForSeconds(3.5f);
		// After 3.5 seconds the rib cage stops responding to physics and stays where it landed.
		ribCage.GetComponent<Rigidbody>().isKinematic = true;
	}

	void ShowHud()
	{
		GameObject.FindWithTag("Player").GetComponent<BehaviorDesigner.Runtime.BehaviorTree>().enabled = false;
		GameObject.FindWithTag("Player").GetComponent<NavMeshAgent>().enabled = false;
		GameObject.FindWithTag("Player").GetComponent<Rigidbody>().isKinematic = false;
		GameObject.FindWithTag("Player").GetComponent<Controller>().isAIActive = false;
		GameObject.FindWithTag("Player").GetComponent<NavMeshObstacle>().enabled = true;



		SingletonForScripts<UIReferenceManager>.Instance.ShowHud();
        SingletonForScripts<UIReferenceManager>.Instance.HideButton("Eat");
	}


}
