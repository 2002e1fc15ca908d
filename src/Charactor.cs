/*
 * Runs an AI animal for both local and Photon online play: base stats, health with health packs
 * and slow regeneration, taking hits, dying, being eaten or stored, respawning, and attacking the
 * player. Each network action has a Call...Rpc method that runs on the acting client. It does the
 * mode-dependent bookkeeping (XP, quest reports, kill messages) and then sends the matching
 * [PunRPC] method, which applies the state change on every client. In LOCAL mode the RPC bodies do
 * that bookkeeping instead. The ishit and IsDeath flags gate hits, rewards and regeneration, and
 * FixedUpdate handles both regeneration and the online carcass timeout.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using UnityStandardAssets.ImageEffects;
using UnityStandardAssets.Utility;

public class Charactor : Animal
{
	public int speed;
	public int damge;
	/// <summary>
	/// Maximum health. Current health lives in the base class behind getHealth/setHealth; refills
	/// and the regeneration cap both use this value.
	/// </summary>
	public float Health;
	/// <summary>
	/// Number of extra refills. Each time health reaches 0, one pack is spent and health goes back
	/// to Health.
	/// </summary>
	public int HealthPack;
	/// <summary>
	/// Number of bites a carcass takes; EatObject counts it down and clears the carcass at 0.
	/// </summary>
	public int DeadPack;
	/// <summary>
	/// Seconds after eating or storing starts the timer before FixedUpdate destroys the carcass
	/// online.
	/// </summary>
	public float DestroyDelay = 10;
	public bool IsDeath;
	public bool IsAiActive;
	/// <summary>
	/// Stays true for one second after a normal hit; gethit ignores further hits while it is set.
	/// </summary>
	public bool ishit;
	public bool isAttacked;
	public Vector3 HealthBarDisplayHeight;
	public GameObject Follower;
	public string WalkAreaName;
	/// <summary>
	/// Filled in Start with the walk area object and all of its child transforms;
	/// GetComponentsInChildren also returns the parent itself.
	/// </summary>
	public SharedGameObjectList AreaList;
	Controller						Player;
	/// <summary>
	/// Enemy health bar instance, created on a hit and destroyed shortly after.
	/// </summary>
	private GameObject 				HealthSystem;
	private SharedGameObjectList 	PlayerList;
	public GameObject 				HitObject;
	public GameObject 				HitEffect;
	public GameObject 				ClawEffect;

	LevelManager 					levelManager;
	private int count;

	public BehaviorTree 			PartnerAI;
	public BehaviorTree 			EnemeyAI;

	/// <summary>
	/// Set by the eat and store calls together with startTime; FixedUpdate counts DestroyDelay from
	/// that time.
	/// </summary>
	private bool 					DeathTimerStarted;
	private float 					startTime;
	private float 					elapsedTime;

	private PhotonView 				photonview;

	//Regeneratration of HEALTH
	private float 					HealthStartTime;
	/// <summary>
	/// Seconds between regeneration steps; each step adds HealthIncreaseby.
	/// </summary>
	private float 					Healthdelay;
	private float 					HealthcurrentTime;
	private float 					HealthIncreaseby = 0.01f;

	//Water Block
	private float 					storeSpeed;
	
	// Use this for initialization
	void Start ()
	{
		// Cached before the IsDeath return, so the RPC calls below still work on an object that
		// starts dead.
		photonview = GetComponent<PhotonView>();

		if(IsDeath) {
			return;
		}

		// Pushes the inspector values into the base class; getHealth afterwards starts at Health.
		setHealthPack (HealthPack);
		setSpeed(speed);
		setHealth(Health);
		setDamageAmount(damge);

		CharactorAnimator = GetComponent<Animator>();

		if (GameObject.FindWithTag("LevelManager")) {
			levelManager = GameObject.FindWithTag("LevelManager").GetComponent<LevelManager>();
		}

		// When a walk area is named, that object and its children become the behavior tree's
		// WalkArea list.
		if (WalkAreaName != string.Empty) {
			foreach (Transform area in GameObject.Find(WalkAreaName).transform.GetComponentsInChildren<Transform>()) {
				AreaList.Value.Add(area.gameObject);
			}
			transform.GetComponent<BehaviorTree>().SetVariable("WalkArea", AreaList);
		}

		if(Follower) {
			transform.GetComponent<BehaviorTree>().SetVariableValue("Leader", Follower);
		}
		// The behavior tree, Animator and NavMeshAgent all start disabled here.
		if (transform.GetComponent<BehaviorTree>()) {
			GetComponent<BehaviorTree>().enabled = false;
		}
		GetComponent<Animator>().enabled = false;
		if(transform.GetComponent<NavMeshAgent>()) {
			GetComponent<NavMeshAgent>().enabled = false;
		}
	}
	
	public void CallQuickDeathRpc()
	{
		// Online, the kill message and quest report go out from this client before the buffered
		// RPC; a buffered RPC also reaches clients that join later.
		GameObject.Find("PlayerList").GetComponent<PlayersInfo>().KillMessage(gameObject.name);
		// Locally QuickDeath sends the kill quest itself.
		if(GameManager.currentMode != GameManager.GameMode.LOCAL)
		QuestKillDataSend();
		photonview.RPC("QuickDeath",PhotonTargets.AllBufferedViaServer);	
	}

	[PunRPC]
	public void QuickDeath()
	{
		Debug.Log("QuickDeath RPC CAlled for"+gameObject.name);
		SoundManager.Instance.playAnimalSound("Roar");
		// Health is set to 0 and ishit to true, so gethit ignores later normal hits. No ResetHit
		// is scheduled here.
		setHealth(0);
		ishit = true;
		IsDeath = true;
		if(GameManager.currentMode == GameManager.GameMode.LOCAL)
		{
			QuestKillDataSend();
			// Locally, a replacement spawns in the animal's area after 4 seconds.
			Invoke("initNewAndDestroyOld",4);
		}
		gameObject.tag = "Dead";
		PlayAnimation("Death");
		// The collider stays on while the body turns kinematic and the agent stops, so the carcass
		// holds its place and can still be found.
		GetComponent<CapsuleCollider>().enabled = true;
		GetComponent<Rigidbody>().isKinematic = true;
		gameObject.GetComponent<NavMeshAgent>().enabled = false;

		if (QualitySetting.Instance.Blood)
		{	
			GameObject KillBloodPool = (GameObject)Instantiate(Resources.Load("Effects/" + "bloodSpread"), transform.position, Quaternion.identity);
			KillBloodPool.transform.parent = gameObject.transform;
		}
	}

	public void CallGetHitRpc(float damageAmount)
	{
		// This health bar is created on the calling client only and destroyed after 2 seconds.
		if(!HealthSystem)
		{
			HealthSystem = (GameObject)Instantiate (Resources.Load ("UIPrefabs/" + "EnemyHealthBar"), Vector3.zero, Quaternion.identity);
			Invoke("DestroyHealthSystem",2);
		}

		// Random.Range with int arguments excludes the upper bound, so this awards 3 to 6 XP, and
		// only when the hit is not inside the one-second window that ishit marks. Locally gethit
		// awards it.
		if(!ishit && GameManager.currentMode != GameManager.GameMode.LOCAL) {levelManager.IncreaseInXp(Random.Range(3,7));}

		photonview.RPC("gethit",PhotonTargets.AllBufferedViaServer,damageAmount);

	}

	[PunRPC]
	public void gethit(float damageAmount)
	{
		// The whole hit is skipped while ishit is set, so normal hits land at most once per
		// second.
		if(!ishit){
		Start_Helath();
		PlaySound();

		if(GameManager.currentMode == GameManager.GameMode.LOCAL)
		{
			levelManager.IncreaseInXp(Random.Range(3,7));
			if(!HealthSystem)
			{
				HealthSystem = (GameObject)Instantiate (Resources.Load ("UIPrefabs/" + "EnemyHealthBar"), Vector3.zero, Quaternion.identity);
				Invoke("DestroyHealthSystem",2);
			}
		}
		ishit = true;
		isAttacked = true;

		// Example: Health 100, HealthPack 1, current 30, damage 50. Health drops to -20, one pack
		// is spent and health goes back to 100. A later lethal hit with no packs left kills the
		// animal.
		setHealth(getHealth() - damageAmount);
		Invoke("ResetHit", 1f);
		
		if(HealthSystem) 
		{
			HealthSystem.transform.GetChild(0).GetComponent<HealthSystem>().SetReferanceHealth(Health, getHealth(), HealthPack, getHealthPack());
		}

		if (getHealth() <= 0) {
			if (getHealthPack() > 0) {
				setHealthPack(getHealthPack()-1);
				setHealth(Health);
			}
			else {
				if(!IsDeath){
					IsDeath = true;
					
					// During local tutorial step 3, a kill advances the tutorial instead of giving
					// XP, reporting the quest and respawning.
					if(!UserPrefs.IsTutorialFinished && UserPrefs.CurrentTutorialNumber == 3 && GameManager.currentMode == GameManager.GameMode.LOCAL)
					{
						GameObject.FindWithTag("TutorialManager").GetComponent<TutorialManager>().NextState();
					}
					else if(GameManager.currentMode == GameManager.GameMode.LOCAL)
					{
						levelManager.IncreaseInXp(Constants.XpKillAnimal);
						QuestKillDataSend();
						Invoke("initNewAndDestroyOld",4);
					}

					Destroy(HealthSystem);
	
					// An animal with a Controller, unless it is the boss, is tagged JoinClan
					// instead of Dead, so JoinClan can recruit it.
					if(GetComponent<Controller>() && !gameObject.name.Contains("PolarBearBoss"))
					{
						gameObject.tag = "JoinClan";
					}
					else
					{
						// The boss resets the camera effects, gives ten times the kill XP and is
						// destroyed after 3 seconds. It then also gets the Dead setup below.
						if(gameObject.name.Contains("PolarBearBoss"))
						{
							GameObject.FindWithTag("MainCamera").GetComponent<ScreenOverlay>().enabled = false;
							GameObject.FindWithTag("MainCamera").GetComponent<SmoothFollow>().RotationY = 0;  
							levelManager.IncreaseInXp(Constants.XpKillAnimal * 10);
							Destroy(gameObject,3f);
						}
						
						if(!UserPrefs.IsTutorialFinished && UserPrefs.CurrentTutorialNumber == 4)
						{
							UIReferenceManager.Instance.GetButtonReferance("Attack").transform.GetChild(0).gameObject.SetActive(false);
						}
						GetComponent<CapsuleCollider>().enabled = true;
						GetComponent<Rigidbody>().isKinematic = true;
						gameObject.GetComponent<NavMeshAgent>().enabled = false;
						gameObject.tag = "Dead";

						if (QualitySetting.Instance.Blood)
						{	
							GameObject KillBloodPool = (GameObject)Instantiate(Resources.Load("Effects/" + "bloodSpread"), transform.position, Quaternion.identity);
							KillBloodPool.transform.parent = gameObject.transform;
						}
					}


					
				}
			}
			
		}
		}
	}

	public void CallGetPowerhitRpc(float damageAmount)
	{
		// Locally getPowerhit gives the hit's XP and the kill's rewards itself. Online the kill's
		// go only with the hit that kills: no health pack left and the health emptied.
		if(GameManager.currentMode != GameManager.GameMode.LOCAL)
		{
		levelManager.IncreaseInXp(Random.Range(3,7));	
		// The kill is predicted from the current values before the RPC applies the damage.
		// Example: health 30, no packs, damage 40 gives 30 - 40 = -10, which is 0 or less, so the
		// rewards are given.
		if(!IsDeath && getHealthPack() <= 0 && getHealth() - damageAmount <= 0)
		{
		GameObject.Find("PlayerList").GetComponent<PlayersInfo>().KillMessage(gameObject.name);
		levelManager.IncreaseInXp(Constants.XpKillAnimal);
		QuestKillDataSend();
		}
		}
		photonview.RPC("getPowerhit",PhotonTargets.AllBufferedViaServer,damageAmount);
		
	}

	[PunRPC]
	public void getPowerhit(float damageAmount)
	{

		// Unlike gethit, this path ignores ishit and never sets it, so power hits land even within
		// the one-second window. Its health bar lasts only 0.05 seconds.
		if(!HealthSystem)
		{
			HealthSystem = (GameObject)Instantiate (Resources.Load ("UIPrefabs/" + "EnemyHealthBar"), Vector3.zero, Quaternion.identity);
			Invoke("DestroyHealthSystem",0.05f);
		}

		PlaySound();
		Start_Helath();
		setHealth(getHealth() - damageAmount);
		if(GameManager.currentMode == GameManager.GameMode.LOCAL)
		{
			levelManager.IncreaseInXp(Random.Range(3,7));
		}
	

		if(HealthSystem) 
		{
			HealthSystem.transform.GetChild(0).GetComponent<HealthSystem>().SetReferanceHealth(Health, getHealth(), HealthPack, getHealthPack());
		}

		if (getHealth() <= 0) {
			if (getHealthPack() > 0) {
				setHealthPack(getHealthPack()-1);
				setHealth(Health);
			}
			else {
				if(!IsDeath){
					IsDeath = true;
					if(GameManager.currentMode == GameManager.GameMode.LOCAL)
					{
						levelManager.IncreaseInXp(Constants.XpKillAnimal);
						QuestKillDataSend();
						// The local respawn after a power kill waits 14 seconds, against 4 in
						// gethit.
						Invoke("initNewAndDestroyOld",14);
					}
					Destroy(HealthSystem);
	
					if(GetComponent<Controller>() && !gameObject.name.Contains("PolarBearBoss")) 
					{
						gameObject.tag = "JoinClan";
					}
					else 
					{
						if(gameObject.name.Contains("PolarBearBoss"))
						{
							GameObject.FindWithTag("MainCamera").GetComponent<ScreenOverlay>().enabled = false;
							GameObject.FindWithTag("MainCamera").GetComponent<SmoothFollow>().RotationY = 0;  
							levelManager.IncreaseInXp(Constants.XpKillAnimal * 10);
							Destroy(gameObject,3f);
						}
						GetComponent<CapsuleCollider>().enabled = true;
						GetComponent<Rigidbody>().isKinematic = true;
						gameObject.GetComponent<NavMeshAgent>().enabled = false;
						gameObject.tag = "Dead";

						if (QualitySetting.Instance.Blood)
						{	
							GameObject KillBloodPool = (GameObject)Instantiate(Resources.Load("Effects/" + "bloodSpread"), transform.position, Quaternion.identity);
							KillBloodPool.transform.parent = gameObject.transform;
						}
					}
				}
			}
			
		}
	}

	void initNewAndDestroyOld()
	{
		// The prefab name is the object name without "(Clone)": "Zebra(Clone)" becomes "Zebra",
		// which needs a "ZebraArea" object. The copy appears at the area position offset by x in
		// [-20, 20) and z in [-40, 40), because int Random.Range excludes the upper bound.
		if(GameObject.Find(gameObject.name.Replace("(Clone)",string.Empty)+"Area")) {
		GameObject temp = (GameObject)Instantiate (Resources.Load ("WolfPrefabsRagdoll/" + gameObject.name.Replace("(Clone)",string.Empty)),
		                                              GameObject.Find(gameObject.name.Replace("(Clone)",string.Empty)+"Area").transform.position + new Vector3(Random.Range(-20, 20), 0, Random.Range(-40, 40)), Quaternion.identity);
		
			// The copy is renamed without "(Clone)", so its own later respawn finds the same
			// prefab and area.
			temp.gameObject.name = gameObject.name.Replace("(Clone)",string.Empty);
		}
	}

	[PunRPC]
	void ReInstantiateObjectRpc()
	{
		Debug.Log("Rpc Called from ReInstantiateObjectRpc   :"+gameObject.name);
		// The area name strips "Photon(Clone)", but the prefab name strips only "(Clone)". For
		// "ZebraPhoton(Clone)" the area is "ZebraArea" and the prefab is "ZebraPhoton".
		if(GameObject.Find(gameObject.name.Replace("Photon(Clone)",string.Empty)+"Area")) 
		{
		GameObject temp = PhotonNetwork.InstantiateSceneObject(gameObject.name.Replace("(Clone)",string.Empty), 
		                                                  GameObject.Find(gameObject.name.Replace("Photon(Clone)",string.Empty)+"Area").transform.position 
		                                                  + new Vector3(Random.Range(-20,20), 
		                                                                0, 
		                                                                Random.Range(-40, 40)), Quaternion.identity, 0,null);
		}
	}
	
	public void CallEatObjectRpc()
	{
		// Locally EatObject reports the eaten carcass itself.
		if(GameManager.currentMode != GameManager.GameMode.LOCAL)
		QuestManager.Instance.EatQuestCheck(gameObject.name);
		// Sent to all clients unbuffered, so only clients already present apply the bite.
		photonview.RPC("EatObject",PhotonTargets.All);

		// Eating meat does not start the despawn timer or spawn a replacement; nor does a bite
		// after the first (or after storing), so a carcass has one of each.
		if(gameObject.tag != "Meat" && !DeathTimerStarted)
		{
		startTime = Time.time;
		DeathTimerStarted = true;
		photonview.RPC("ReInstantiateObjectRpc",PhotonTargets.MasterClient);
		}
	}

	
	[PunRPC]
	public void EatObject()
	{
		Debug.Log("Rpc Called from EatObject   :"+gameObject.name);
		
		// Each bite on a Dead or Meat object lowers DeadPack. Example: DeadPack 3 is cleared on
		// the third bite.
		if(gameObject.tag == "Dead" || gameObject.tag == "Meat")
		{
			
			DeadPack--;
			if(DeadPack <= 0)
			{
				DeadPack = 0;
				gameObject.tag = "Untagged";
				// RibCage_Meat keeps its collider and agent enabled.
				if(!gameObject.name.Contains("RibCage_Meat"))
				{
				gameObject.GetComponent<CapsuleCollider>().enabled = false;
				gameObject.GetComponent<NavMeshAgent>().enabled = false;
				}
				// Turning kinematic off hands the emptied carcass back to physics.
				gameObject.GetComponent<Rigidbody>().isKinematic = false;
				
				if(GameManager.currentMode == GameManager.GameMode.LOCAL)
				{
					QuestManager.Instance.EatQuestCheck(gameObject.name);
				}

				UIReferenceManager.Instance.HideButton("Store");
				UIReferenceManager.Instance.HideButton("Eat");
				
				// Online, removal goes through DestroyNpc, where only the master client destroys
				// the object for everyone; locally the object is destroyed directly after 2
				// seconds.
				if(GameManager.currentMode == GameManager.GameMode.ONLINE){
				Invoke("DestroyNpc", 2f);
				}
				else{
					Destroy(gameObject,2f);
				}
			}
		}

		// A Meat-tagged object schedules DestroyNpc on every bite while it is still tagged Meat,
		// even when DeadPack is not yet used up.
		if(gameObject.tag == "Meat")
		{
			Invoke("DestroyNpc", 2f);
		}
	}

	public void CallStoreObjectRpc()
	{
		Debug.Log("CallStoreObjectRpc:"+gameObject.name);
		// first is read before the flag is set, so the master is asked for a replacement only
		// once. The despawn timer restarts on every call.
		bool first = !DeathTimerStarted;
		startTime = Time.time;
		DeathTimerStarted = true;
		photonview.RPC("StoreObject",PhotonTargets.All);
		if(first)
		photonview.RPC("ReInstantiateObjectRpc",PhotonTargets.MasterClient);
	}

	[PunRPC]
	public void StoreObject()
	{
		Debug.Log("StoreObjectRpc Called :"+gameObject.name);

		
		// Only in online mode: the mesh and every child capsule collider are hidden, and the
		// object is removed after 4 seconds. In local mode this RPC changes nothing.
		if(GameManager.currentMode == GameManager.GameMode.ONLINE){
		gameObject.GetComponentInChildren<SkinnedMeshRenderer>().enabled = false;
		CapsuleCollider[] Colliders = gameObject.GetComponentsInChildren<CapsuleCollider>();
		foreach(CapsuleCollider co in Colliders)
		{
			co.enabled = false;
		}

		UIReferenceManager.Instance.HideButton("Store");
		UIReferenceManager.Instance.HideButton("Eat");

		Invoke("DestroyNpc", 4f);
		}
	}
	void DestroyNpc()
	{
		// PhotonNetwork.Destroy removes the object on all clients; on other clients this method
		// does nothing.
		if(PhotonNetwork.isMasterClient)
		PhotonNetwork.Destroy(gameObject);
	}
	
	public void ResetHit()
	{
		ishit = false;
	}
	
	public void DestroyHealthSystem()
	{
		Destroy(HealthSystem);
	}
	
	public void Attack(){


		Debug.Log("message from attack");
 		// Online, every collider tagged Player within 5 units of this animal takes damge, but only
 		// when Constants.CurrentPlayer is set.
 		if (GameManager.currentMode == GameManager.GameMode.ONLINE) {
			if(Constants.CurrentPlayer)
			{
			Collider[] hitColliders = Physics.OverlapSphere(transform.position, 5f);
			foreach (var hitCollider in hitColliders)
			{
				if (hitCollider.gameObject.tag == "Player")
				{
						PlaySound();
						Player = hitCollider.gameObject.GetComponent<Controller>();
						Player.gethit(damge);
						if (HitEffect != null) 
						{	
							HitEffect.SetActive(true);
						}
						if (ClawEffect != null) 
						{	
							ClawEffect.SetActive(true);
						}
					}
				}
			}
		}
		
		// Locally, the first object tagged Player takes the damage, at any distance.
		if(GameManager.currentMode == GameManager.GameMode.LOCAL && GameObject.FindWithTag("Player"))
		{
						PlaySound();
						Player = GameObject.FindWithTag("Player").GetComponent<Controller>();
						HitObject = Player.gameObject;
						Player.gethit(damge);
						if (HitEffect != null) 
						{	
							HitEffect.SetActive(true);
						}
						if (ClawEffect != null) 
						{	
							ClawEffect.SetActive(true);
						}
		}
	}


	
	void FixedUpdate()
	{

		// startTime stays 0 until eating or storing sets it, so the destroy check below also needs
		// DeathTimerStarted.
		elapsedTime = Time.time - startTime;

		if(IsDeath && elapsedTime > DestroyDelay && GameManager.currentMode == GameManager.GameMode.ONLINE && DeathTimerStarted) {DestroyNpc();}
		
		if(IsDeath) {return;}
		// Regeneration runs only while the animal is alive and below maximum health.
		if(getHealth() < Health) { Update_IncreaseHelath(); }
		
	}



	//Update HEATH
	public void Start_Helath()
	{
		// Each hit restarts the regeneration clock, so healing waits a full Healthdelay after the
		// latest hit.
		Healthdelay = (Constants.IncreaseEnemyHealthBy/10);
		HealthStartTime = Time.time;
	}
	
	public void Update_IncreaseHelath()
	{
		HealthcurrentTime = Time.time - HealthStartTime;
		IncreseInHealth(HealthTimeRecord());
	}

	public float HealthTimeRecord()
	{
		// Returns HealthIncreaseby once per elapsed delay and restarts the clock. Example: a delay
		// of 0.5 s adds 0.01 twice per second, or 0.02 per second.
		if(HealthcurrentTime > Healthdelay)
		{
			HealthcurrentTime = 0;
			HealthStartTime = Time.time;
			return HealthIncreaseby;
		}
		return 0;
	}
	
	public void IncreseInHealth(float Value)
	{
		// Health at 0 or below is never raised, and the result is capped at Health.
		if(getHealth() > 0)
		{
			setHealth(getHealth() + Value);
			if(getHealth() >= Health)
			{
				setHealth(Health);
			}
		}
	}
	
	public void JoinClan()
	{
		
		// A random name is drawn from Constants.Lion_Names. The DataKey adds a new Guid to the old
		// object name, so no other pack entry holds it.
		string LionName = Constants.Lion_Names[Random.Range(0,Constants.Lion_Names.Length)];
		
		// A male or female partner prefab spawns at this animal's position and rotation, gets the
		// drawn name and key, and saves its data.
		if(!GetComponent<Controller>().isFemale) {
			GameObject temp = (GameObject)Instantiate (Resources.Load ("WolfPrefabsRagdoll/" + "WolfMalePartner"), transform.position, transform.rotation);
			temp.GetComponent<Controller>().Name = LionName;
			temp.gameObject.name = LionName;
			temp.GetComponent<Controller>().DataKey = gameObject.name+"-"+System.Guid.NewGuid();
			temp.GetComponent<Controller>().SaveData();
		}
		else if(GetComponent<Controller>().isFemale) {
			GameObject temp = (GameObject)Instantiate (Resources.Load ("WolfPrefabsRagdoll/" + "WolfFemalePartner"), transform.position, transform.rotation);
			temp.GetComponent<Controller>().Name = LionName;
			temp.gameObject.name = LionName;
			temp.GetComponent<Controller>().DataKey = gameObject.name+"-"+System.Guid.NewGuid();
			temp.GetComponent<Controller>().SaveData();

		}

	

		// The player's data is saved after the new partner's.
		Constants.CurrentPlayer.GetComponent<Controller>().SaveData();
		// A respawn still waiting would go with this object, so it runs now.
		if(IsInvoking("initNewAndDestroyOld"))
			initNewAndDestroyOld();
		Destroy(gameObject);
	}

	public void QuestKillDataSend()
	{
		// Reports the raw object name, which may still carry "(Clone)".
		QuestManager.Instance.KillQuestCheck(gameObject.name);
	}

	private void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "Water")
		{
			// In water the agent sinks to -0.5 and the tree's Speed drops to 3. The previous speed
			// is kept so OnTriggerExit can restore it.
			GetComponent<NavMeshAgent>().baseOffset = -0.5f;
			storeSpeed = (float) GetComponent<BehaviorTree>().GetVariable("Speed").GetValue();
			GetComponent<BehaviorTree>().SetVariableValue("Speed", 3f);
		}
	}
	
	private void OnTriggerExit(Collider other)
	{
		if(other.gameObject.tag == "Water")
		{
			// On leaving water the offset returns to -0.03 and the stored speed is restored.
			GetComponent<NavMeshAgent>().baseOffset = -0.03f;
			GetComponent<BehaviorTree>().SetVariableValue("Speed", storeSpeed);
		}
	}
	
	public void PlaySound()
	{
		// Every check runs, so a name that contains several of these substrings plays several
		// sounds.
		if(gameObject.name.Contains("Lion")){SoundManager.Instance.playAnimalSound("Roar");}
		if(gameObject.name.Contains("Lioness")){SoundManager.Instance.playAnimalSound("Roar");}
		if(gameObject.name.Contains("Stag")){SoundManager.Instance.playAnimalSound("Stag");}
		if(gameObject.name.Contains("Deer")){SoundManager.Instance.playAnimalSound("Stag");}
		if(gameObject.name.Contains("RHINOCEROS")){SoundManager.Instance.playAnimalSound("Rhino");}
		if(gameObject.name.Contains("Lioness")){SoundManager.Instance.playAnimalSound("Lioness");}
		if(gameObject.name.Contains("Elephant")){SoundManager.Instance.playAnimalSound("Elephant");}
		if(gameObject.name.Contains("Zebra")){SoundManager.Instance.playAnimalSound("Zebra");}
		if(gameObject.name.Contains("Fox")){SoundManager.Instance.playAnimalSound("Fox");}
		if(gameObject.name.Contains("Leopard")){SoundManager.Instance.playAnimalSound("Leopard");}
		if(gameObject.name.Contains("Hyena")){SoundManager.Instance.playAnimalSound("Hyena");}
		if(gameObject.name.Contains("Rabbit")){SoundManager.Instance.playAnimalSound("Rabbit");}
		if(gameObject.name.Contains("Rabbit")){SoundManager.Instance.playAnimalSound("Rabbit");}
		if(gameObject.name.Contains("Buffalo")){SoundManager.Instance.playAnimalSound("Buffalo");}
		if(gameObject.name.Contains("Bear")){SoundManager.Instance.playAnimalSound("Attack");}
		if(gameObject.name.Contains("PolarBear")){SoundManager.Instance.playAnimalSound("Attack");}
	}
	
	public void FightEffectSound()
	{
		// Plays the shared fight effect sound through SoundManager; this class never calls it.
		SoundManager.Instance.playGameEffectSound("FightEffect");
	}
}
