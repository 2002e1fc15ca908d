/*
 * Survival stats for one wolf: hunger and thirst drain on per-level timers, callers raise and
 * lower stamina, and each FixedUpdate pushes the values to the wolf's HUD panel
 * (PlayerHealthSystem). Awake creates that panel and seeds the values, FixedUpdate drains and
 * checks for starvation, and Die marks the death, retags the wolf and may offer a revive. Online,
 * only the owning client checks for death and pushes values. Cubs skip all of this.
 */
using UnityEngine;

public class PlayerStatsSystem : Photon.MonoBehaviour {

	public float CurrentSpeedStamina;
	public float MaxSpeedStamina;

	public float CurrentHunger;
	public float MaxHunger;

	public float CurrentThirst;
	public float MaxThirst;

	private float ThirstStartTimer;
	float Thirstdelay;
	float ThirstcurrentTime;

	private float HungerStartTimer;
	float Hungerdelay;
	float HungercurrentTime;


	float ThirstDescreaseby = 0.01f;
	float HungerDescreaseby = 0.01f;

	/// <summary>
	/// Read by PlayerSelectionSystem.SetTopStats to decide whether the top bar follows this wolf.
	/// </summary>
	public bool isActivePlayer;

	public bool isCub;

	/// <summary>
	/// Set by InstanciatePlayerHud; every push of values goes through it.
	/// </summary>
	public PlayerHealthSystem PlayerStatsHandler;

	/// <summary>
	/// Latch so the hunger warning appears once; nothing here resets it.
	/// </summary>
	public bool isHungry = false;

	GameObject hudPanel;

	public void Awake()
	{
		// Online, a remote player builds no HUD: it returns before any setup and keeps
		// PlayerStatsHandler unset, which FixedUpdate reads only for the local one.
		if (GameManager.currentMode == GameManager.GameMode.ONLINE 
		    && photonView != null && !photonView.isMine)
			return;

		if (isCub)
			return;

		if (!GetComponent<Controller>().IsEnemy)
		{
			// The panel is created first because getSavedValues pushes into PlayerStatsHandler.
			InstanciatePlayerHud ();

			if (!isCub) {
				getSavedValues ();
				Start_Thirst ();
				Start_Hunger ();
			}
		}
		else
			// An enemy keeps no stats, as a wolf released from the pack (PlayerHealthSystem.RemoveFromClan).
			enabled = false;
	}

	void FixedUpdate () 
	{
		if (!isCub) 
		{
			// Draining pauses while the main menu is open.
			if(!SingletonForScripts<UIReferenceManager>.Instance.MainMenuReferance.activeInHierarchy){
				Update_descreaseThirst ();
				Update_descreaseHunger ();
			}

			if(photonView != null)
			{
				if(!GetComponent<Controller> ().IsDeath)
				{
					if(photonView.isMine)
						CheckDeath ();
				}

				if(photonView.isMine)
					setCurrentStatusForStats (CurrentSpeedStamina, CurrentHunger, CurrentThirst);
			}
			else
			{
				if (!GetComponent<Controller> ().IsDeath)
					CheckDeath ();
				
				setCurrentStatusForStats (CurrentSpeedStamina, CurrentHunger, CurrentThirst);
			}
		}
	}
	
	void CheckDeath()
	{
		// Only hunger kills here; thirst running out only speeds up hunger loss.
		if (CurrentHunger <= 0f)
			Die();
	}

	/// <summary>
	/// The wolf dies, of hunger or of its wounds (Controller.gethit).
	/// </summary>
	public void Die()
	{
		Controller Lion = GetComponent<Controller>();
		Lion.IsDeath = true;
		// The PlayerPartner check comes before the retag, so only the controlled wolf becomes
		// "deadPlayer".
		if(gameObject.tag == "PlayerPartner")
		{
			GetComponent<NavMeshAgent>().enabled = false;
			GetComponent<BehaviorDesigner.Runtime.BehaviorTree>().enabled = false;
			gameObject.tag = "Untagged";
		}
		else
			gameObject.tag = "deadPlayer";
		Lion.PlayAnimation ("Death");
		// Zero health also stops regeneration in the panel and empties the top bar through its
		// SetSystem.
		PlayerStatsHandler.setHealth(0f,Lion.Health);
		Lion.setOtherLeader();

		// A revive offer appears once the controlled wolf dies with no living partner to take
		// over (setOtherLeader leaves it active then); a partner's death waits for its countdown.
		if(Lion.isActive)
		{
			if(GameManager.currentMode == GameManager.GameMode.SINGLEPLAYER)
				Instantiate(Resources.Load("UI/Revive"));
			else
				Instantiate(Resources.Load("UI/ReviveOnline"));
		}
	}

	public void getSavedValues()
	{
		// All three maxima are the base plus vitality minus 4: a vitality of 6 adds 2. On a first
		// run, hunger and thirst start at two thirds, so a max of 30 gives 20.
		MaxSpeedStamina = Constants.PlayerStart_Vitality + (UserPrefs.vitality-4);
		MaxHunger = Constants.PlayerStart_Vitality + (UserPrefs.vitality-4);
		MaxThirst = Constants.PlayerStart_Vitality + (UserPrefs.vitality-4);

		if(!UserPrefs.FirstTimeGameRun)
			setCurrentStatusForStats(MaxSpeedStamina , MaxHunger , MaxThirst);
		else
			setCurrentStatusForStats(MaxSpeedStamina , ((MaxHunger * 2)/3) ,((MaxThirst * 2)/3));
	}

	/// <summary>
	/// The one path that writes the current values and mirrors them to the panel.
	/// </summary>
	public void setCurrentStatusForStats(float Speed_Value  , float Hunger_Value , float Thirst_Value)
	{
		CurrentSpeedStamina	= Speed_Value;
		CurrentHunger = Hunger_Value;
		CurrentThirst = Thirst_Value;

		PlayerStatsHandler.setSpeed (CurrentSpeedStamina, MaxSpeedStamina);
		PlayerStatsHandler.setHunger (CurrentHunger, MaxHunger);
		PlayerStatsHandler.setThirst (CurrentThirst , MaxThirst);
	}

	public float getCurrentStamina()
	{return CurrentSpeedStamina;}

	public float getCurrentThirst()
	{return CurrentThirst;}

	public float getCurrentHunger()
	{return CurrentHunger;}

	public void DescreaseInSpeedStamina( float Value)
	{
		// Values of zero or less are ignored. Stamina can pass below zero by one step (0.3 - 0.5 =
		// -0.2) and is set to 0 on the next call.
		if (CurrentSpeedStamina > 0) 
		{
			if(Value > 0)
				CurrentSpeedStamina -= Value;
		} 
		else if (CurrentSpeedStamina <= 0f)
		{
			CurrentSpeedStamina = 0f;
		}
	}

	public  void IncreaseInSpeedStamina(float Value)
	{
		if (CurrentSpeedStamina < MaxSpeedStamina) {
				CurrentSpeedStamina += Value;
		}
		if (CurrentSpeedStamina >= MaxSpeedStamina) 
		{
			CurrentSpeedStamina = MaxSpeedStamina;
		}
	}


	/// <summary>
	/// Hunger can fall below zero by one step, which CheckDeath catches. Below 5, only the "Player"
	/// wolf shows the warning.
	/// </summary>
	public void DescreaseInHunger( float Value)
	{
		if (CurrentHunger > 0) 
		{
			CurrentHunger -= Value;
			if(CurrentHunger < 5f && gameObject.CompareTag("Player"))
			{
				if(isHungry == false)
				{
					Instantiate(Resources.Load("UI/PlayerIsHungry"));
					isHungry = true;
				}
			}
		}
	}

	public  void IncreaseInHunger(float Value)
	{
		if (CurrentHunger < MaxHunger) 
		{
			CurrentHunger += Value;
			if (CurrentHunger >= MaxHunger)
			{
				CurrentHunger = MaxHunger;
			}
		}
	}

	public void DescreaseInThirst( float Value)
	{
		// Thirst stops draining once it is at or below zero, with no lower clamp.
		if (CurrentThirst > 0) 
		{
			CurrentThirst -= Value;
		}
	}
	
	public void IncreaseInThirst(float Value)
	{
		if (CurrentThirst < MaxThirst) 
		{
			CurrentThirst += Value;
			if (CurrentThirst >= MaxThirst)
			{
				CurrentThirst = MaxThirst;
			}
		}
	}

	public void Start_Thirst()
	{
		// The drain interval in seconds depends on the current level.
		Thirstdelay = Constants.ThirstDescreaseLevel[UserPrefs.CurrentLevel];
		ThirstStartTimer = Time.time;
	}
	
	public void Update_descreaseThirst()
	{
		ThirstcurrentTime = Time.time - ThirstStartTimer;
		DescreaseInThirst(ThirstTimeRecord());
	}
	
	public float ThirstTimeRecord()
	{
		if(ThirstcurrentTime > Thirstdelay)
		{
			ThirstcurrentTime = 0f;
			ThirstStartTimer=Time.time;

			// Stamina below half doubles the thirst step: with a max of 30 and stamina 14 it is
			// 0.02.
			if (getCurrentStamina () < (MaxSpeedStamina / 2f))
				return (ThirstDescreaseby * 2);
			else
				return ThirstDescreaseby;
		}
		else
			return 0f;
	}

	public void Start_Hunger()
	{
		Hungerdelay = Constants.HungerDescreaseLevel[UserPrefs.CurrentLevel];
		HungerStartTimer = Time.time;
	}
	
	public void Update_descreaseHunger()
	{
		HungercurrentTime = Time.time - HungerStartTimer;
		DescreaseInHunger(HungerTimeRecord());
	}
	
	public float HungerTimeRecord()
	{
		if(HungercurrentTime > Hungerdelay)
		{
			HungercurrentTime = 0f;
			HungerStartTimer=Time.time;

			// Thirst below half doubles the hunger step, so low stamina speeds thirst and thirst
			// speeds starvation.
			if (getCurrentThirst () < (MaxThirst / 2f))
				return (HungerDescreaseby * 2);
			else
				return HungerDescreaseby;
		}
		else
			return 0f;
	}

	public void setActivePlayerAtTop()
	{
		// Only for the "Player" wolf when the stats area holds more than one panel: the area moves
		// first under its parent, then the panel moves first in the area.
		if(gameObject.tag == "Player" && hudPanel.transform.parent.childCount > 1)
		{
			hudPanel.transform.parent.SetSiblingIndex(0);
			hudPanel.transform.SetSiblingIndex (0);
		}
	}

	void PlayerStatHUD()
	{
		if(isCub)
			InstanciatePlayerHud ();
		else
		{
			InstanciatePlayerHud ();
			if(!isCub)
			{
				getSavedValues ();
				Start_Thirst();
				Start_Hunger();
			}
		}
	}

	void InstanciatePlayerHud()
	{
		// Needs an "InGameHud"-tagged object. Without its PlayerStatsArea child no panel is made
		// and PlayerStatsHandler stays unset. A cub gets the Cub prefab and no handler.
		if( GameObject.FindWithTag("InGameHud").transform.FindChild("PlayerStatsArea"))
		{
			if (!isCub)
					hudPanel = (GameObject)Instantiate (Resources.Load ("UIPrefabs/Player1"));
			if (isCub)
					hudPanel = (GameObject)Instantiate (Resources.Load ("UIPrefabs/Cub"));

			hudPanel.transform.SetParent (GameObject.FindWithTag ("InGameHud").transform.FindChild ("PlayerStatsArea").transform);
			hudPanel.transform.localScale = new Vector3 (0.8f, 0.8f, 0.8f);
			if (!isCub) {
				PlayerStatsHandler = hudPanel.GetComponent<PlayerHealthSystem> ();
				// Set in the same frame as Instantiate, so it is in place before the panel's Start
				// reads it.
				PlayerStatsHandler.StatsOf = gameObject;
			}
		}
	}
}
