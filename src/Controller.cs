/*
 * Drives one wolf on top of its Animal base. Awake caches its components and fills current health
 * from Health, and setPartnerOrPlayer switches it between the controlled wolf and an AI-driven
 * partner. The HUD's buttons arrive by name at UIButtonPress and AttackButtonPress, which read
 * what PlayerCollisionSystem has found in reach and change PlayerStatsSystem, UserPrefs and the
 * quest, tutorial and UI singletons. Online, hits and food changes go through the target's Rpc
 * calls; offline they are applied directly. Damage lands in gethit, the revive methods restore
 * health from Health, and SaveData and SetData write and read the wolf's pack record through
 * PlyerSaveData.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using UnityStandardAssets.Utility;

/// <summary>
/// Every wolf: the one the player controls (tagged Player), the partners of the pack (tagged
/// PlayerPartner) and wild wolves (IsEnemy, beside a Charactor). Its health is the Animal's;
/// Health holds the maximum.
/// </summary>
public class Controller : Animal
{
	public string Name;
	/// <summary>
	/// Key of this wolf's pack record entry: SetData takes it from the record's first field, and
	/// SaveData and RemoveData use it.
	/// </summary>
	public string DataKey;
	public string Data;
	public bool isFemale;
	public bool isActive;
	public bool isAIActive;
	public bool IsDeath;
	public bool IsEnemy;
	public bool m_IsGrounded;
	/// <summary>
	/// Awake, Sleep and both revives copy this maximum into the Animal's current health, and the
	/// HUD shows current health against it.
	/// </summary>
	public float Health;
	public GameObject DragPoint;

	// What one bite, one drink and one power hit are worth.
	const float EatValue = 5f;
	const float DrinkValue = 5f;
	const float PowerHitFactor = 3f;

	PlayerCollisionSystem collision;
	PlayerStatsSystem stats;
	/// <summary>
	/// The object this wolf carries, or null when it carries none; the next Grab press drops it.
	/// </summary>
	GrabObject carried;

	void Awake()
	{
		CharactorAnimator = GetComponent<Animator>();
		collision = GetComponent<PlayerCollisionSystem>();
		stats = GetComponent<PlayerStatsSystem>();
		setHealth(Health);
		// Wild wolves keep their AI and tag. Every other wolf is set up by its tag, so the one
		// placed as Player becomes the controlled wolf.
		if (!IsEnemy)
			setPartnerOrPlayer(gameObject.CompareTag("Player"));
	}

	void Start()
	{
		// The wolf's HUD panel shows its health from the start.
		if (stats && stats.PlayerStatsHandler)
			stats.PlayerStatsHandler.setHealth(getHealth(), Health);
	}

	void FixedUpdate()
	{
		// Only the controlled, living wolf spends or regains stamina here. The table is indexed by
		// CurrentLevel, so the level must stay within its 20 entries.
		if (!isActive || IsDeath)
			return;
		// A sprint spends stamina each step and stops when it runs out; otherwise stamina comes back.
		float step = Constants.StaminaDescreaseLevel[UserPrefs.CurrentLevel];
		if (collision.isSprint)
		{
			stats.DescreaseInSpeedStamina(step);
			if (stats.getCurrentStamina() <= 0f)
				collision.isSprint = false;
		}
		else
			stats.IncreaseInSpeedStamina(step);
	}

	public void setPartnerOrPlayer(bool player)
	{
		// Only the controlled wolf runs the stamina steps and setOtherLeader. A partner is steered
		// by its behaviour tree and nav agent, and both are switched off for the controlled wolf.
		isActive = player;
		gameObject.tag = player ? "Player" : "PlayerPartner";
		if (stats)
			stats.isActivePlayer = player;
		if (GetComponent<BehaviorTree>())
			GetComponent<BehaviorTree>().enabled = !player;
		if (GetComponent<NavMeshAgent>())
			GetComponent<NavMeshAgent>().enabled = !player;
		if (player)
		{
			Camera.main.GetComponent<SmoothFollow>().target = transform.FindChild("FollowTarget");
			// Online, FindCurrentPlayer sets the current player.
			if (GameManager.currentMode == GameManager.GameMode.OFFLINE)
				Constants.CurrentPlayer = gameObject;
		}
	}

	/// <summary>
	/// When the controlled wolf dies, the first living partner becomes the controlled wolf.
	/// </summary>
	public void setOtherLeader()
	{
		// Only the controlled wolf hands on the lead; if every partner is dead, nothing changes.
		if (!isActive)
			return;
		foreach (GameObject partner in GameObject.FindGameObjectsWithTag("PlayerPartner"))
		{
			if (partner.GetComponent<Controller>().IsDeath)
				continue;
			// The dying wolf gives up control before the partner takes it, and the return after
			// the first living partner keeps the lead with one wolf.
			isActive = false;
			stats.isActivePlayer = false;
			partner.GetComponent<Controller>().setPartnerOrPlayer(true);
			partner.GetComponent<PlayerStatsSystem>().setActivePlayerAtTop();
			FindObjectOfType<PlayerSelectionSystem>().setActivePlayer();
			return;
		}
	}

	/// <summary>
	/// A name with no case does nothing, and each case returns before changing anything when its
	/// precondition fails.
	/// </summary>
	public void UIButtonPress(string source)
	{
		Charactor food;
		Charactor target = Target();
		switch (source)
		{
		case "Eat":
			if (!collision.canEat || !collision.TargetEatObject)
				return;
			// Hunger rises by 5 on each press. The food is then removed over the network when
			// online, or at once when offline.
			stats.IncreaseInHunger(EatValue);
			PlayAnimation("Eat");
			food = collision.TargetEatObject.GetComponent<Charactor>();
			if (food && GameManager.currentMode == GameManager.GameMode.ONLINE)
				food.CallEatObjectRpc();
			else if (food)
				food.EatObject();
			NextTutorialState(4);
			break;

		case "Store":
			// With 19 in store the press is ignored. The count is saved before the food is taken.
			if (!collision.canEat || !collision.TargetEatObject || UserPrefs.StoredFood >= 19)
				return;
			UserPrefs.StoredFood++;
			UserPrefs.Save();
			food = collision.TargetEatObject.GetComponent<Charactor>();
			if (GameManager.currentMode == GameManager.GameMode.ONLINE)
				food.CallStoreObjectRpc();
			else
				food.StoreObject();
			break;

		case "Drink":
			if (!collision.canDrink)
				return;
			stats.IncreaseInThirst(DrinkValue);
			PlayAnimation("Drink");
			SingletonForScripts<QuestManager>.Instance.TaskQuestCheck("Water");
			NextTutorialState(2);
			break;

		case "Pee":
			// A den can be marked only once; marking saves it and swaps the Pee button for Sleep.
			if (!collision.DenObject || collision.DenObject.GetComponent<DenScript>().OwnDen)
				return;
			DenScript den = collision.DenObject.GetComponent<DenScript>();
			den.OwnDen = true;
			den.saveRecord();
			SingletonForScripts<UIReferenceManager>.Instance.HideButton("Pee");
			SingletonForScripts<UIReferenceManager>.Instance.ShowButton("Sleep");
			den.DisplayStats();
			NextTutorialState(5);
			break;

		case "Sleep":
			// Needs a den the pack has marked. Sleeping refills health and stamina, but not hunger
			// or thirst.
			if (!collision.DenObject || !collision.DenObject.GetComponent<DenScript>().OwnDen)
				return;
			setHealth(Health);
			stats.PlayerStatsHandler.setHealth(Health, Health);
			ResetStamina();
			PlayAnimation("Sleep");
			NextTutorialState(6);
			break;

		case "Mate":
			if (!collision.MateObject)
				return;
			// A new KidStats starts with isGrown 0, which the Kids list shows as "Cub". The record
			// is saved before the cub is activated.
			UserPrefs.Kids++;
			UserPrefs.KidStat.Add(new UserPrefs.KidStats());
			UserPrefs.hasCub = true;
			UserPrefs.Save();
			GameObject.FindWithTag("LevelManager").GetComponent<PlyerSaveData>().ActiveCub();
			SingletonForScripts<QuestManager>.Instance.TaskQuestCheck("Mate");
			break;

		case "JoinClan":
			if (!collision.ClanObject)
				return;
			// The wolf in reach is either a wild Charactor or a Controller released from the pack.
			// ClanObject is cleared afterwards so the same wolf cannot be asked twice.
			if (collision.ClanObject.GetComponent<Charactor>())
				collision.ClanObject.GetComponent<Charactor>().JoinClan();
			else
				collision.ClanObject.GetComponent<Controller>().JoinClanAgain();
			collision.ClanObject = null;
			SingletonForScripts<UIReferenceManager>.Instance.HideButton("JoinClan");
			break;

		case "Grab":
			if (carried)
			{
				carried.UnJoinObject();
				carried = null;
			}
			else if (collision.TargetEatObject && collision.TargetEatObject.GetComponent<GrabObject>())
			{
				carried = collision.TargetEatObject.GetComponent<GrabObject>();
				carried.JoinObject();
			}
			break;

		case "Sprint":
			// Starting a sprint also ends sneaking and hides the Sneak button. FixedUpdate ends
			// the sprint when stamina reaches 0.
			collision.isSprint = !collision.isSprint;
			if (collision.isSprint)
			{
				collision.isSneak = false;
				SingletonForScripts<UIReferenceManager>.Instance.HideButton("Sneak");
			}
			break;

		case "Sneak":
			collision.isSneak = !collision.isSneak;
			break;

		case "PowerAttack":
			// Example: a damage amount of 5 gives a power hit of 5 × 3 = 15.
			if (UserPrefs.PowerAttack <= 0 || !target)
				return;
			PlayAnimation("PowerAttack");
			if (GameManager.currentMode == GameManager.GameMode.ONLINE)
				target.CallGetPowerhitRpc(getDamageAmount() * PowerHitFactor);
			else
				target.getPowerhit(getDamageAmount() * PowerHitFactor);
			SpendSpecialAttack(source);
			break;

		case "ElectricAttack":
			if (UserPrefs.ElectricAttack <= 0 || !target)
				return;
			PlayAnimation("ElectricAttack");
			if (GameManager.currentMode == GameManager.GameMode.ONLINE)
				target.CallQuickDeathRpc();
			else
				target.QuickDeath();
			SpendSpecialAttack(source);
			break;

		case "NightVision":
			EffectReferance effects = SingletonForScripts<EffectReferance>.Instance;
			if (effects.transform.FindChild("NightVision").gameObject.activeSelf)
				effects.SwitchOffNightVision();
			else
				effects.ShowEffect("NightVision");
			break;
		}
	}

	public void AttackButtonPress()
	{
		// The animation plays on every press, even when there is no target in reach.
		PlayAnimation("Attack");
		Charactor target = Target();
		if (!target)
			return;
		if (GameManager.currentMode == GameManager.GameMode.ONLINE)
			target.CallGetHitRpc(getDamageAmount());
		else
			target.gethit(getDamageAmount());
	}

	/// <summary>The living animal in reach, or null.</summary>
	Charactor Target()
	{
		if (!collision.canAttack || !collision.TargetObject)
			return null;
		Charactor target = collision.TargetObject.GetComponent<Charactor>();
		return target && !target.IsDeath ? target : null;
	}

	void SpendSpecialAttack(string attack)
	{
		// Any name other than PowerAttack spends an electric charge. The refresh afterwards locks
		// a button whose count has reached 0.
		if (attack == "PowerAttack")
			UserPrefs.PowerAttack--;
		else
			UserPrefs.ElectricAttack--;
		UserPrefs.Save();
		SingletonForScripts<GameManager>.Instance.SpecialAttackButtons();
		SingletonForScripts<QuestManager>.Instance.TaskQuestCheck(attack);
	}

	void NextTutorialState(int step)
	{
		// The tutorial advances only when the action matches the step shown, so drinking during
		// the eat step does nothing. Online, or once the tutorial is finished, this never advances
		// it.
		if (!UserPrefs.IsTutorialFinished && UserPrefs.CurrentTutorialNumber == step && GameManager.currentMode == GameManager.GameMode.OFFLINE)
			GameObject.FindWithTag("TutorialManager").GetComponent<TutorialManager>().NextState();
	}

	public void gethit(float damage)
	{
		if (IsDeath)
			return;
		// Example: 20 health and a 25 hit leave 0, and the wolf dies. A dead wolf ignores any
		// further hits.
		setHealth(Mathf.Max(getHealth() - damage, 0f));
		stats.PlayerStatsHandler.setHealth(getHealth(), Health);
		if (getHealth() <= 0f)
			stats.Die();
	}

	public void ShowOnlineRevivePopup()
	{
		Instantiate(Resources.Load("UI/ReviveOnline"));
	}

	/// <summary>The dead controlled wolf lives again, full in every bar.</summary>
	public void AliveAfterWatchVideo()
	{
		IsDeath = false;
		setHealth(Health);
		stats.PlayerStatsHandler.setHealth(Health, Health);
		stats.setCurrentStatusForStats(stats.MaxSpeedStamina, stats.MaxHunger, stats.MaxThirst);
		PlayAnimation("Idle");
		setPartnerOrPlayer(true);
	}

	/// <summary>A wolf released from the pack (PlayerHealthSystem.RemoveFromClan) joins it again.</summary>
	public void JoinClanAgain()
	{
		IsEnemy = false;
		stats.enabled = true;
		// Awake is called directly so the stats set themselves up again; SaveData then adds the
		// wolf back to the pack record.
		stats.Awake();
		setPartnerOrPlayer(false);
		SaveData();
	}

	/// <summary>A dead partner lives again when its countdown ends.</summary>
	public void SetPlayerAlive()
	{
		IsDeath = false;
		setHealth(Health);
		stats.PlayerStatsHandler.setHealth(Health, Health);
		// Only health and hunger are refilled; thirst and stamina stay as they were at death.
		stats.CurrentHunger = stats.MaxHunger;
		setPartnerOrPlayer(false);
		PlayAnimation("Idle");
	}

	public void SaveData()
	{
		GameObject.FindWithTag("LevelManager").GetComponent<PlyerSaveData>().SaveUnit(DataKey, Name, isFemale ? "F" : "M", transform.position,
			transform.FindChild("wolf_Wolf_polySurface1").GetComponent<SkinnedMeshRenderer>().material.color.ToHexStringRGB());
	}

	public void RemoveData()
	{
		GameObject.FindWithTag("LevelManager").GetComponent<PlyerSaveData>().RemoveUnit(DataKey);
	}

	/// <summary>Reads Data, "ID|Name|Gender|Position|TintHex" as PlyerSaveData writes it.</summary>
	public void SetData()
	{
		string[] field = Data.Split('|');
		DataKey = field[0];
		Name = field[1];
		gameObject.name = Name;
		isFemale = field[2] == "F";
		// Example: "(1.5, 0, -3.2)" loses its brackets and splits into "1.5", " 0" and " -3.2",
		// and each part is trimmed by ParseFloat.
		string[] position = field[3].Trim('(', ')').Split(',');
		transform.position = new Vector3(ParseFloat(position[0]), ParseFloat(position[1]), ParseFloat(position[2]));
		Color tint;
		// The stored hex has no '#', so one is added. A value that fails to parse leaves the tint
		// unchanged.
		if (ColorUtility.TryParseHtmlString("#" + field[4], out tint))
			transform.FindChild("wolf_Wolf_polySurface1").GetComponent<SkinnedMeshRenderer>().material.color = tint;
	}

	static float ParseFloat(string text)
	{
		// The invariant culture reads "1.5" the same on a device whose culture uses ',' as the
		// decimal mark.
		return float.Parse(text.Trim(), System.Globalization.CultureInfo.InvariantCulture);
	}

	public void ResetStamina()
	{
		stats.CurrentSpeedStamina = stats.MaxSpeedStamina;
	}
}
