/*
 * A per-wolf HUD panel that mirrors the speed, health, hunger and thirst values PlayerStatsSystem
 * pushes into it, and forwards them each LateUpdate to the top bar (PlayerSelectionSystem) found
 * under its grandparent. In single player it also slowly regenerates health while the wolf lives
 * and runs a 60-second revive countdown while it is dead. StatsOf, the wolf this panel belongs to,
 * is assigned right after the panel is instantiated, or found by the "Player" tag when pride is
 * set, and Start needs it before it reads its name. The rest are button handlers for choosing the
 * controlled wolf, recolouring, renaming, leaving the clan and showing one panel at a time.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerHealthSystem : MonoBehaviour {
	
	public float CurrentSpeed;
	public float MaxSpeed;
	
	public float CurrentHealth;
	public float MaxHealth;
	
	public float CurrentHunger;
	public float MaxHunger;
	
	public float CurrentThirst;
	public float MaxThirst;

	public Text DeathTimerText;
	public Text LionName;
	public string Lion_Name = string.Empty;

	Image Face;
	Color FaceColor;

	public GameObject CloseButton;
	public GameObject StatsPanel;
	public GameObject OpenButton;

	/// <summary>
	/// Health regeneration clock: HealthStartTimer marks the last step and Healthdelay is the
	/// interval in seconds between steps.
	/// </summary>
	private float HealthStartTimer;
	float Healthdelay;
	float HealthcurrentTime;

	float HealthIncreaseby = 0.01f;

	/// <summary>
	/// Death countdown state; the bool latches the start time so that calling it every frame does
	/// not restart the count.
	/// </summary>
	float deathTimmerStart;
	bool deathTimerStarted = false;
	float currentDeathTimerTime;

	public InternalHealthSystem TopStats;
	public InternalHealthSystem PlayerOwnStats;

	public GameObject StatsOf;
	/// <summary>
	/// When true, Start binds to the "Player"-tagged wolf in place of the assigned StatsOf, and
	/// SetSystem does not push to the top bar.
	/// </summary>
	public bool pride = false;

	private Color finalColor;

	/// <summary>
	/// StatsOf must be resolved before its name is read; online, the label is then replaced by the
	/// Photon player name, or "Player" plus the player ID when that name is empty.
	/// </summary>
	void Start()
	{
		if (pride)
			StatsOf = GameObject.FindWithTag ("Player");

		LionName.text = StatsOf.name;

		SetSystem();
		Start_Helath ();

		if (GameManager.currentMode == GameManager.GameMode.ONLINE) 
		{
			if(PhotonNetwork.playerName.Length == 0)
				LionName.text = "Player" + PhotonNetwork.player.ID;
			else
				LionName.text = PhotonNetwork.playerName;
		}
	}

	void LateUpdate()
	{
		// A destroyed wolf compares equal to null in Unity, so losing it disconnects and loads
		// scene 0. Regeneration and the countdown only run in single player.
		if (StatsOf == null)
		{
			PhotonNetwork.Disconnect();
			SingletonForScripts<GameManager>.Instance.LoadLevel(0);
		}
		else
		{
			if (GameManager.currentMode == GameManager.GameMode.SINGLEPLAYER)
			{
				if (StatsOf.GetComponent<Controller>().IsDeath){
					Start_DeathTimer();
					Update_DeathTimer();
				}
				else
				{
					DeathTimerText.text = string.Empty;
					Update_IncreaseHelath();
				}
			}
			SetSystem();
		}
	}

	/// <summary>
	/// Only the "Player"-tagged wolf feeds the top bar, and SetTopStats applies the values only if
	/// that wolf is the active one.
	/// </summary>
	void SetSystem()
	{
		if (StatsOf.tag == "Player")
		{
			if(!pride)
				transform.parent.parent.GetComponentInChildren<PlayerSelectionSystem>().SetTopStats(CurrentSpeed,MaxSpeed,CurrentHealth,MaxHealth,CurrentHunger ,MaxHunger,CurrentThirst,MaxThirst);
		}
		// Forces the top health bar empty once the controlled wolf's health is below 1.
		if(CurrentHealth < 1f && StatsOf.GetComponent<Controller>().isActive)	
			transform.parent.parent.GetComponentInChildren<PlayerSelectionSystem>().Health.fillAmount = 0f;
	}

	/// <summary>
	/// These setters are fed by PlayerStatsSystem.setCurrentStatusForStats on each FixedUpdate;
	/// health is set to zero by Die.
	/// </summary>
	public void setSpeed(float _CurrentValue , float _MaxValue)
	{
		CurrentSpeed = _CurrentValue;
		MaxSpeed = _MaxValue;
		
	}

	public void setHealth(float _CurrentValue , float _MaxValue)
	{
		CurrentHealth = _CurrentValue;
		MaxHealth = _MaxValue;
	}

	public void setHunger(float _CurrentValue , float _MaxValue)
	{
		CurrentHunger = _CurrentValue;
		MaxHunger = _MaxValue;
	}

	public void setThirst(float _CurrentValue , float _MaxValue)
	{
		CurrentThirst = _CurrentValue;
		MaxThirst = _MaxValue;
	}


	public void Start_Helath()
	{
		// The table entry is divided by 100 to give seconds; an entry of 50 would give a 0.5 s
		// interval, so about 0.02 health per second.
		Healthdelay = Constants.IncresePlayerHealthBy[UserPrefs.CurrentLevel] / 100f;
		HealthStartTimer = Time.time;
	}
	
	public void Update_IncreaseHelath()
	{
		HealthcurrentTime = Time.time - HealthStartTimer;
		IncreseInHealth(HealthTimeRecord());
	}
	
	/// <summary>
	/// Returns one 0.01 step once the interval has passed and restarts the clock; a long frame
	/// still yields only one step.
	/// </summary>
	public float HealthTimeRecord()
	{
		if(HealthcurrentTime > Healthdelay)
		{
			HealthcurrentTime = 0;
			HealthStartTimer=Time.time;
			return HealthIncreaseby;
		}
		else
			return 0f;
	}

	public void IncreseInHealth(float Value)
	{
		// Health at or below zero never regenerates, so a wolf zeroed by Die stays at zero until
		// something else sets it.
		if (CurrentHealth > 0f)
		{
			CurrentHealth += Value;
			
			if(CurrentHealth >= MaxHealth)
			{
				CurrentHealth = MaxHealth;
			}
		}
	}

	public void Start_DeathTimer()
	{
		if(!deathTimerStarted)
		{
			deathTimmerStart = Time.time;
			deathTimerStarted = true;
		}
	}

	/// <summary>
	/// The label shows 60 minus the whole seconds elapsed: at 12.7 s it shows 48.
	/// </summary>
	public void Update_DeathTimer()
	{
		if(deathTimerStarted)
		{
			currentDeathTimerTime = Time.time - deathTimmerStart;
			DeathTimerText.text = (60 - (int)currentDeathTimerTime).ToString();

			// At 59.0 s this gives 1, so the wolf is revived, and the same frame clears the latch
			// below so a later death starts a fresh count.
			if((60 - (int)currentDeathTimerTime) <=1)
			{
				DeathTimerText.text = string.Empty;
				StatsOf.GetComponent<Controller>().SetPlayerAlive();
			}

			if(currentDeathTimerTime >= 59f)
				deathTimerStarted = false;
		}
	}

	public void OnButtonPress()
	{
		// A dead wolf cannot be selected. The current "Player" is demoted first, then this wolf is
		// promoted and its HUD moved to the top, then every partner is demoted.
		if (!StatsOf.GetComponent<Controller>().IsDeath) 
		{ 
			if(GameObject.FindWithTag ("Player"))
				GameObject.FindWithTag ("Player").GetComponent<Controller> ().setPartnerOrPlayer (false);

			StatsOf.GetComponent<Controller> ().setPartnerOrPlayer (true);
			StatsOf.GetComponent<PlayerStatsSystem>().setActivePlayerAtTop();

			GameObject[] PlayerPartners = GameObject.FindGameObjectsWithTag ("PlayerPartner");
			foreach (GameObject o in PlayerPartners)
				o.GetComponent<Controller> ().setPartnerOrPlayer (false);

			transform.parent.parent.GetComponentInChildren<PlayerSelectionSystem>().setActivePlayer();
		}
	}

	public Color color
	{
		// Reads and writes the material colour of the named child mesh of the wolf; finalColor
		// keeps the last value set.
		get{return StatsOf.transform.FindChild ("wolf_Wolf_polySurface1").GetComponent<SkinnedMeshRenderer>().material.color;}
		set{finalColor = value; StatsOf.transform.FindChild ("wolf_Wolf_polySurface1").GetComponent<SkinnedMeshRenderer>().material.color = finalColor;}
	}

	public void SetColor(Image Code)
	{
		StatsOf.transform.FindChild ("wolf_Wolf_polySurface1").GetComponent<SkinnedMeshRenderer>().material.color = Code.color;
	}

	public void RemoveFromClan()
	{
		// Only a wolf other than the controlled one can leave: its AI and stats stop, it becomes
		// an enemy, and its data is removed.
		if(StatsOf && StatsOf.gameObject.tag != "Player")
		{
			StatsOf.GetComponent<BehaviorDesigner.Runtime.BehaviorTree>().enabled = false;
			StatsOf.GetComponent<Controller>().PlayAnimation("Idle");
			StatsOf.GetComponent<PlayerStatsSystem>().enabled = false;
			StatsOf.GetComponent<Controller>().IsEnemy=true;
			StatsOf.GetComponent<Controller>().RemoveData ();
			// Retagged so partner lookups skip it; the wolf stays, unjoined, and only its panel goes.
			StatsOf.gameObject.tag = "PlayerPartnerUnJoined";
			Destroy(gameObject);
		}
	}

	public void SaveData()
	{
		StatsOf.GetComponent<Controller>().SaveData ();
		CloseButton.SetActive (false);
		StatsPanel.SetActive (false);
	}

	public void OnClanButton()
	{
		// The main menu's Start is called by hand before the Clan page opens; while the menu is
		// active, hunger and thirst stop draining in PlayerStatsSystem.
		SingletonForScripts<UIReferenceManager>.Instance.MainMenuReferance.SetActive(true);
		SingletonForScripts<UIReferenceManager>.Instance.MainMenuReferance.GetComponent<MainMenu>().Start();
		SingletonForScripts<UIReferenceManager>.Instance.MainMenuReferance.GetComponent<MainMenu>().OnButtonPress("Clan");
	}

	public void OpenPanelAndCloseOtherPanel()
	{
		GameObject AllStatusHandler = gameObject.transform.parent.gameObject;
		// Every sibling under the parent is assumed to carry a PlayerHealthSystem. Online, the
		// name field and the Clan button are dimmed to 0.3 alpha and locked.
		for(int count = 0; count < AllStatusHandler.transform.childCount; count++)
		{
			AllStatusHandler.transform.GetChild(count).GetComponent<PlayerHealthSystem>().CloseButton.SetActive(false);
			AllStatusHandler.transform.GetChild(count).GetComponent<PlayerHealthSystem>().StatsPanel.SetActive(false);
		}
		CloseButton.SetActive (true);
		StatsPanel.SetActive (true);

		if (GameManager.currentMode == GameManager.GameMode.ONLINE) 
		{
			InputField Name = GetComponentInChildren<InputField>();
			Name.interactable = false;
			Name.GetComponent<CanvasRenderer>().SetAlpha(0.3f);

			Button[] Buttons = GetComponentsInChildren<Button>();
			foreach(Button o in Buttons)
			{
				if(o.gameObject.name == "Clan")
				{
					o.interactable = false;
					o.GetComponent<CanvasRenderer>().SetAlpha(0.3f);
				}
			}
		}
	}

	public void ChangeName(InputField field)
	{
		// The new name goes to the label, the wolf's game object and its Controller.
		LionName.text = field.text;
		StatsOf.name = LionName.text;
		StatsOf.GetComponent<Controller> ().Name = LionName.text;
	}

	/// <summary>
	/// Groups four bar images; it is serializable so it can be set in the inspector.
	/// </summary>
	[System.Serializable]
	public class InternalHealthSystem
	{
		public Image Speed;
		public Image Health;
		public Image Hunger;
		public Image Thirst;
	}

}
