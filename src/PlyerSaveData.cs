using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityStandardAssets.Utility;

/// <summary>
/// Keeps the pack record: each entry is keyed "1", "2", ... and holds
/// "ID|Name|Gender|Position|TintHex", with key "1" always the controlled wolf.
/// </summary>
public class PlyerSaveData : MonoBehaviour
{
	#region Variables declaration

	public Hashtable PlayerRecord = new Hashtable ();
	public Transform PlayerStartPosition;//This could be multiple in case of multiplayer
	public GameObject AllAnimals, tutorialAnimals;

	public string RecordString;
	private GameObject temp;
	public int count;
	private string Name;
	private string ID;
	public List<GameObject> Pride;

	/// <summary>
	/// Only a placeholder; Start writes DataKey on it before replacing it with the spawned player's
	/// Controller, so that first write is lost.
	/// </summary>
	private Controller tempClass = new Controller();

	// Set by LoadRecord, which spawns a cub for each saved kid, the current cub among them.
	private bool kidsLoaded;
	#endregion
	
	#region Awake and Start
	
	void Start ()
	{
		UserPrefs.Load ();
		PlayerRecord = UserPrefs.PlayerRecord;

		if (GameManager.currentMode == GameManager.GameMode.ONLINE || UserPrefs.IsTutorialFinished) {
			GameObject.FindGameObjectWithTag("TutorialManager").SetActive(false);
		}

		if(GameManager.currentMode == GameManager.GameMode.OFFLINE)//manage when game in offline mode
		{
			// Creates a fresh player record; otherwise the saved pack is rebuilt by LoadRecord.
			if(!UserPrefs.FirstTimeGameRun || UserPrefs.FirstTimeOffline)//It must be the very first time Game start
			{
				UserPrefs.FirstTimeOffline = false;
				//Instantiate player and load with data

				//create a lion
				Name = Constants.Main_Lion_Names[0];

				// The new entry's key is Count + 1, so on an empty record the player gets key "1",
				// which LoadRecord treats as the controlled wolf.
				count = PlayerRecord.Count;
				
				temp = (GameObject)Instantiate(Resources.Load ("Prefabs/Player2"),PlayerStartPosition.position,PlayerStartPosition.rotation);
				// ID is the first main name plus a number from 1 to 14, since the int Random.Range
				// excludes its upper bound.
				ID = Name+Random.Range (1,15);
				
				// The tint is read from the spawned model's renderer, so the record keeps the
				// prefab's current colour.
				RecordString = ID +"|"+ Name +"|"+"M"+"|"+ PlayerStartPosition.position.ToString() +"|"+ temp.transform.FindChild("wolf_Wolf_polySurface1").GetComponentInChildren<SkinnedMeshRenderer>().material.color.ToHexStringRGB();
				
				PlayerRecord.Add((++count).ToString() , RecordString);
				tempClass.DataKey = ID;
				
				// Saved before SetData runs, so the record exists even if setup below fails.
				SaveRecord();
				
				tempClass = temp.GetComponent<Controller> ();
				
				tempClass.Data = RecordString;
				tempClass.SetData ();

				//player becomes the follower of Camara
				Camera.main.GetComponent<SmoothFollow>().target = temp.transform.FindChild("FollowTarget").transform;
			}
			else
				LoadRecord ();
			//set quests
			SingletonForScripts<QuestManager>.Instance.setQuest();
			//after level loaded we will save this user pref value!!
			SingletonForScripts<GameManager>.Instance.LoadDataAfterUserPrefLoad ();

			//do this after loading of data so any of agility or  etc.. will not override original
			if (UserPrefs.IsTutorialFinished) {
				// Animals are switched on only after saved stats are loaded, so their setup cannot
				// overwrite loaded agility and other values.
				AllAnimals.SetActive (true);
			} else {
				tutorialAnimals.SetActive (true);
			}

			SingletonForScripts<GameManager>.Instance.SpecialAttackButtons ();
			SingletonForScripts<UIReferenceManager>.Instance.HideHud ();
			// The HUD hidden above is shown again by this coroutine one second later.
			StartCoroutine (startTutorialWithdelay());
			
			//Spawn cub
			if (UserPrefs.CurrentLevel >= 6 && UserPrefs.hasCub && !UserPrefs.isGrownCubUp) {
				ActiveCubAsPartner ();				
			} else if (!kidsLoaded) {
				ActiveCub ();
			}
			SingletonForScripts<QualitySetting>.Instance.Start ();

			SingletonForScripts<GameManager>.Instance.SetGameState(GameManager.GameState.GamePlay);

			SetPride();
			SingletonForScripts<GAManager>.Instance.LogDesignEvent("GamePlay:Start");
		}
	}

	/// <summary>
	/// Online counterpart of Start, called by FindCurrentPlayer once the local networked player is
	/// known; it does not spawn a player.
	/// </summary>
	public void PlayerArrive()
	{
		UserPrefs.Load ();
		
		temp = Constants.CurrentPlayer;
		Camera.main.GetComponent<SmoothFollow>().target = temp.transform.FindChild("FollowTarget").transform;
		
		if(UserPrefs.FirstTimeGameRun)//It must be the very first time Game start
		{
			PlayerRecord = UserPrefs.PlayerRecord;
			
			// Only entry "1" is applied here; online play does not spawn partners.
			for(int i = 0 ;i < PlayerRecord.Count;i++)
			{
				if(i == 0)
				{
					tempClass = temp.GetComponent<Controller>();
				
					tempClass.DataKey = (PlayerRecord[(string.Empty + (i+1))]).ToString().Split('|')[0];
					tempClass.Data = PlayerRecord[(string.Empty + (i+1))].ToString();
					tempClass.SetData();
				
					Camera.main.GetComponent<SmoothFollow>().target = temp.transform.FindChild("FollowTarget").transform;
				}
			}
		}
		
		//set quests
		SingletonForScripts<QuestManager>.Instance.setQuest();
		//after level loaded we will save this user pref value!!
		SingletonForScripts<GameManager>.Instance.LoadDataAfterUserPrefLoad ();
		SingletonForScripts<GameManager>.Instance.SpecialAttackButtons ();
		StartCoroutine (startTutorialWithdelay());
		
		//Spawn cub
		if (UserPrefs.CurrentLevel >= 6 && UserPrefs.hasCub && !UserPrefs.isGrownCubUp) {
			ActiveCubAsPartner ();			
		} else {
			ActiveCub ();
		}
		SingletonForScripts<QualitySetting>.Instance.Start ();
		
		SingletonForScripts<GameManager>.Instance.SetGameState(GameManager.GameState.GamePlay);
		
		// Partners only carry the "PlayerPartner" tag offline, so the pride is built only there.
		if(GameManager.currentMode == GameManager.GameMode.OFFLINE)//manage when game in offline mode
			SetPride();
		
		SingletonForScripts<GAManager>.Instance.LogDesignEvent("GamePlay:Start");
	}

	/// <summary>
	/// The one-second wait gives the spawned wolves and the HUD time to settle before the tutorial
	/// starts.
	/// </summary>
	IEnumerator startTutorialWithdelay()
	{
		yield return new WaitForSeconds(1f);
		
		SingletonForScripts<UIReferenceManager>.Instance.ShowHud ();	
		if (GameManager.currentMode == GameManager.GameMode.OFFLINE && !UserPrefs.IsTutorialFinished) {
			GameObject.FindWithTag("TutorialManager").GetComponent<TutorialManager>().Tutorial_Start();
		}	
	}

	#endregion
	
	//Saves player unit data when ever player changes something
	//If player doesn't exist it will create one
	//Overwrites if player already exist with changes data
	public void SaveUnit(string ID , string Name , string Gender , Vector3 StartPosition , string tintColor)
	{
		Debug.Log ("Start position is : "+ StartPosition);
		
		count = PlayerRecord.Count;
		RecordString = ID +"|"+ Name +"|"+ Gender +"|"+ StartPosition.ToString () +"|"+ tintColor;
		
		// Keys run "1" to Count, since RemoveUnit leaves no gap.
		for(int i = 0 ; i < count ; i++)
		{
			if(PlayerRecord[(string.Empty + (i+1))] != null && (PlayerRecord[(string.Empty + (i+1))]).ToString().Split('|')[0].Contains(ID))
			{
				Debug.Log ("This id is there : "+ ID);
				
				PlayerRecord[(string.Empty + (i+1))] = RecordString;
				
				SaveRecord ();
				return;//if already exist set same object with its data
			}
		}
		
		// Online, new units are not added to the record, but the save still runs.
		if(GameManager.currentMode == GameManager.GameMode.OFFLINE)//manage when game in offline mode
			PlayerRecord.Add((++count).ToString() , RecordString);
		
		SingletonForScripts<GAManager>.Instance.LogDesignEvent("GamePlay:Pride " + count);
		
		SaveRecord ();
	}
	
	/// <summary>
	/// The entries after the removed one move down one key, so the keys stay "1" to Count.
	/// </summary>
	public void RemoveUnit(string ID)
	{
		count = PlayerRecord.Count;
		
		for(int i = 0 ; i < count ; i++)
		{
			if(PlayerRecord[(string.Empty + (i+1))] != null && (PlayerRecord[(string.Empty + (i+1))]).ToString().Split('|')[0].Contains(ID))
			{
				Debug.Log ("This id is there : "+ ID);
				
				PlayerRecord.Remove((i+1).ToString());
				for(int j = i + 1 ; j < count ; j++)
				{
					PlayerRecord[j.ToString()] = PlayerRecord[(j+1).ToString()];
					PlayerRecord.Remove((j+1).ToString());
				}
				
				SaveRecord ();
				return;
			}
		}
	}
	
	public void ActiveCub()
	{
		if (UserPrefs.hasCub) {
			Instantiate(Resources.Load("WolfPrefabsRagdoll/Cub"),GameObject.Find("Cub Area").transform.position ,Quaternion.identity);
		}
	}
	//Once Kit is grown up then it will active once
	public void ActiveCubAsPartner()
	{
		// set active cub false and create a partner, activation is saved in user pref
		UserPrefs.hasCub = false;
		UserPrefs.isGrownCubUp = true;
		// The partner spawns 15 units to the side and 15 back from the player so they do not
		// overlap.
		GameObject partner = (GameObject)Instantiate (Resources.Load ("WolfPrefabsRagdoll/WolfMalePartner"), GameObject.FindWithTag ("Player").transform.position + new Vector3 (15f, 0f, -15f), Quaternion.identity);
		partner.GetComponent<Controller> ().Name = Constants.Lion_Names [Random.Range (0, Constants.Lion_Names.Length)];
		partner.gameObject.name = partner.GetComponent<Controller> ().Name;
		// Keyed and saved as Charactor.JoinClan does its recruits.
		partner.GetComponent<Controller> ().DataKey = partner.name + "-" + System.Guid.NewGuid ();
		partner.GetComponent<Controller> ().SaveData ();
		UserPrefs.Save ();
	}
	//Saves data in user pref to be retrieved when returned from other scene or started again 
	public void SaveRecord ()
	{
		UserPrefs.PlayerRecord = PlayerRecord;
		UserPrefs.Save ();
	}

	//Loads data from user pref if player/s exist in there
	public void LoadRecord()
	{
		PlayerRecord = UserPrefs.PlayerRecord;
		
		for(int i = 0 ;i < PlayerRecord.Count;i++)
		{
			if(i == 0)
			{
				if(GameManager.currentMode == GameManager.GameMode.OFFLINE)//manage when game in offline mode
				{
					temp = (GameObject)Instantiate (Resources.Load ("Prefabs/Player2"),PlayerStartPosition.position,PlayerStartPosition.rotation);
					// Re-finds by tag after spawning; if another "Player" object already exists,
					// it may be picked instead of the new one.
					temp = GameObject.FindGameObjectWithTag("Player");
				}
				tempClass = temp.GetComponent<Controller>();
				
				tempClass.DataKey = (PlayerRecord[(string.Empty + (i+1))]).ToString().Split('|')[0];
				tempClass.Data = PlayerRecord[(string.Empty + (i+1))].ToString();
				tempClass.SetData();
				
				Camera.main.GetComponent<SmoothFollow>().target = temp.transform.FindChild("FollowTarget").transform;
			}
			else
			{
				if(PlayerRecord[(string.Empty + (i+1))] == null)
					continue;
				// Check if unit is male or female
				if((PlayerRecord[(string.Empty + (i+1))]).ToString().Split('|')[2] == "M")
				{
					temp = (GameObject)Instantiate (Resources.Load ("WolfPrefabsRagdoll/WolfMalePartner"),Vector3.zero,Quaternion.identity);
					tempClass = temp.GetComponent<Controller>();
				
					tempClass.DataKey = (PlayerRecord[(string.Empty + (i+1))]).ToString().Split('|')[0];
					tempClass.Data = PlayerRecord[(string.Empty + (i+1))].ToString();
					tempClass.SetData();
				}
				if((PlayerRecord[(string.Empty + (i+1))]).ToString().Split('|')[2] == "F")
				{					
					temp = (GameObject)Instantiate (Resources.Load ("WolfPrefabsRagdoll/WolfFemalePartner"),Vector3.zero,Quaternion.identity);
					tempClass = temp.GetComponent<Controller>();
					
					tempClass.DataKey = (PlayerRecord[(string.Empty + (i+1))]).ToString().Split('|')[0];
					tempClass.Data = PlayerRecord[(string.Empty + (i+1))].ToString();
					tempClass.SetData();
				}
				if(GameManager.currentMode == GameManager.GameMode.OFFLINE)//offline mode
					temp.gameObject.tag = "PlayerPartner";
				
				// Toggling the NavMeshAgent makes it snap to the NavMesh again after SetData moves
				// the wolf from the origin.
				temp.GetComponent<NavMeshAgent>().enabled = false;
				temp.GetComponent<NavMeshAgent>().enabled = true;
			}
			
			// ClanMemberStat is indexed in record order, so it must hold at least as many slots as
			// the record has entries.
			UserPrefs.ClanMemberStat[i].MemberID = tempClass.DataKey; 
		}

		for (int b = 0; b < UserPrefs.Kids; b++) {
			// An isGrown value of 2 or more spawns the grown model; each cub gets a random 5 to 14
			// unit x offset.
			if(UserPrefs.KidStat[b].isGrown >=2) //check if cub is grown or not
				Instantiate(Resources.Load("WolfPrefabsRagdoll/CubGrown"),GameObject.Find("Cub Area").transform.position +new Vector3(Random.Range(5,15),0f,0f),Quaternion.identity);
			else
				Instantiate(Resources.Load("WolfPrefabsRagdoll/Cub"),GameObject.Find("Cub Area").transform.position +new Vector3(Random.Range(5,15),0f,0f),Quaternion.identity);
		}
		kidsLoaded = true;
	}
	
	/// <summary>
	/// Pride is the player first, then every wolf tagged "PlayerPartner".
	/// </summary>
	public void SetPride()
	{
		Pride = new List<GameObject>();
		
		Pride.Add(GameObject.FindWithTag("Player"));

		GameObject[] partners = GameObject.FindGameObjectsWithTag("PlayerPartner");
		
		foreach(GameObject g in partners)
			Pride.Add(g);
	}
}
