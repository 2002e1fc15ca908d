/*
 * Keeps the player's quest list: a text record of quests is split into kill, eat and generic task
 * lists, progress is counted down as game events report names, and finished quests are written
 * back and dropped. setQuest must run first, since it fills UserPrefs.QuestData and parses it; the
 * three check methods then work on those lists. Each completion adds gems, rebuilds and saves the
 * quest string through SaveString, which reparses it, and may start a coroutine that later grants
 * XP or shows an ad. The last prize value is kept for ShowQuestCompletePopUp.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

using Random = UnityEngine.Random;


public class QuestManager : SingletonForScripts<QuestManager>
{
	
	/// <summary>
	/// One kill quest parsed from a "kill" record; killNumberOfObject counts down from
	/// MaxNumberOfObject.
	/// </summary>
	[System.Serializable]
	public class KillSameTypeQuest
	{
		public string KillObjectName = null;		
		public int killNumberOfObject;
		public int MaxNumberOfObject;
		public bool isQuestCompleted;
		public int Prize;
		public string Detail=null;

	}

	
	[System.Serializable]
	public class EatType
	{
		public string EatName;
		public int EatNumber;
		public int MaxEatNumber;
		public bool isQuestCompleted;
		public int Prize;
		public string Detail;
	}

	/// <summary>
	/// Shared shape for the Den, Drink, Attack, Find and Mate records, which are all parsed the
	/// same way into TaskObj.
	/// </summary>
	[System.Serializable]
	public class Task 
	{
		public string Name;
		public int Number;
		public int MaxNumber;
		public bool isQuestCompleted;
		public int Prize;
		public string Detail;
	}
	
	
	 /// <summary>
	 /// Minimum seconds since the last prize coroutine started before another one may start.
	 /// </summary>
	 private const float elapsedValue=3f;
	
	/// <summary>
	/// Prize of the latest completion, set by GetQuestCompletePrize and read by
	/// ShowQuestCompletePopUp.
	/// </summary>
	private int PrizeQuest;

	public List<KillSameTypeQuest> KillObjects;
	public List<EatType> EatObj;
	public List<Task> TaskObj;
	private bool QuestComplete;
	private bool BigPrize;
	
	private LevelManager levelManager;

	public GameObject QuestButton;
	private UnityEngine.Object Alldata;
	
	/// <summary>
	/// Set when a prize coroutine starts; Update turns it into elapsedTime.
	/// </summary>
	private float StartTimer;
	private float elapsedTime;
	
	void Start()
	{
		levelManager = GameObject.FindWithTag("LevelManager").GetComponent<LevelManager>();
		// First call after 15 seconds, then every 25 seconds.
		InvokeRepeating("blink", 15, 25);
		
	}
	
	void 	blink()
	{
		if(QuestButton)
		{
			// Turning the button off and on in the same call makes Unity send OnDisable and
			// OnEnable to it again.
			QuestButton.SetActive(false);
			QuestButton.SetActive(true);
		}
		
	}

	public void setQuest()
	{
		// When FirstTimeGameRun is false, the default quest text from Resources overwrites the
		// stored data, with newlines removed so they do not end up inside fields.
		if (!UserPrefs.FirstTimeGameRun)
		{			
			UserPrefs.QuestData=Resources.Load("Quest/Quest",typeof(TextAsset)).ToString().Replace("\n", string.Empty);			
			UserPrefs.SaveQuest();
		}
		ReadString();
	}
	
	/// <summary>
	/// Format: groups split by '+', records by '|', fields by ','; fields are tag, count, name,
	/// completed flag, prize, detail. Example "kill,3,Wolf,False,50,Hunt|" gives a kill quest for
	/// "Wolf" with 3 to go and prize 50.
	/// </summary>
	private void ReadString()
	{
		#region read string
		// The leading '+' and trailing '|' written by SaveString leave empty pieces; their first
		// field is empty, matches no tag, and is skipped.
		string[] currentString=UserPrefs.QuestData.Split('+');
		
		//all quest
		KillObjects=new List<KillSameTypeQuest>();
		EatObj=new List<EatType>();
		TaskObj=new List<Task>();
		
		foreach(string qu in currentString)
		{
			string[] str=qu.Split('|');
			//all og each quest set
			foreach(string q in str)
			{
				
				string[] queststr=q.Split(',');
				if(queststr[0].Contains("kill"))
				{
					KillSameTypeQuest k=new KillSameTypeQuest();
					k.KillObjectName=queststr[2];
					k.killNumberOfObject=int.Parse(queststr[1]);
					// Both counts come from the stored count, so after a save and reload the
					// maximum equals what was left.
					k.MaxNumberOfObject=int.Parse(queststr[1]);
					k.isQuestCompleted=bool.Parse(queststr[3]);
					k.Prize=int.Parse(queststr[4]);
					k.Detail=queststr[5];
					// Completed quests are not kept, so a quest finished and saved disappears on
					// the next parse.
					if (!k.isQuestCompleted)
					{
						KillObjects.Add(k);
					}
					
				}
				//only for Den
				
				if(queststr[0].Contains("Den"))
				{
					
					Task t=new Task();
					t.Name=queststr[2];
					t.Number=int.Parse(queststr[1]);
					t.MaxNumber=int.Parse(queststr[1]);
					t.isQuestCompleted=bool.Parse(queststr[3]);
					t.Prize=int.Parse(queststr[4]);
					t.Detail=queststr[5];
					
					if (!t.isQuestCompleted)
					{
						TaskObj.Add(t);
					}
					
				}
				
				if(queststr[0].Contains("Eat"))
				{
					EatType e=new EatType();
					e.EatName=queststr[2];
					e.EatNumber=int.Parse(queststr[1]);
					e.MaxEatNumber=int.Parse(queststr[1]);
					e.isQuestCompleted=bool.Parse(queststr[3]);
					e.Prize=int.Parse(queststr[4]);
					e.Detail=queststr[5];
					
					if (!e.isQuestCompleted)
					{
						EatObj.Add(e);
					}
					
				}
				
				if(queststr[0].Contains("Drink"))
				{
					
					Task t=new Task();
					t.Name=queststr[2];
					t.Number=int.Parse(queststr[1]);
					t.MaxNumber=int.Parse(queststr[1]);
					t.isQuestCompleted=bool.Parse(queststr[3]);
					t.Prize=int.Parse(queststr[4]);
					t.Detail=queststr[5];
					
					if (!t.isQuestCompleted)
					{
						TaskObj.Add(t);
					}
					
				}
				
				if(queststr[0].Contains("Attack"))
				{
					Task t=new Task();
					t.Name=queststr[2];
					t.Number=int.Parse(queststr[1]);
					t.MaxNumber=int.Parse(queststr[1]);
					t.isQuestCompleted=bool.Parse(queststr[3]);
					t.Prize=int.Parse(queststr[4]);
					t.Detail=queststr[5];
					
					
					if (!t.isQuestCompleted)
					{
						TaskObj.Add(t);
					}
					
				}
				
				
				if(queststr[0].Contains("Find"))
				{
					Task t=new Task();
					t.Name=queststr[2];
					t.Number=int.Parse(queststr[1]);
					t.MaxNumber=int.Parse(queststr[1]);
					t.isQuestCompleted=bool.Parse(queststr[3]);
					t.Prize=int.Parse(queststr[4]);
					t.Detail=queststr[5];
					
					
					if (!t.isQuestCompleted)
					{
						TaskObj.Add(t);
					}
					
				}
				if(queststr[0].Contains("Mate"))
				{
					Task t=new Task();
					t.Name=queststr[2];
					t.Number=int.Parse(queststr[1]);
					t.MaxNumber=int.Parse(queststr[1]);
					t.isQuestCompleted=bool.Parse(queststr[3]);
					t.Prize=int.Parse(queststr[4]);
					t.Detail=queststr[5];
					
					if (!t.isQuestCompleted)
					{
						TaskObj.Add(t);
					}
					
				}
				
			}
		}
		#endregion
		
	}
	
	/// <summary>
	/// Rebuilds the whole quest string in a fixed group order: kill, Den, Eat, Drink, Attack, Find,
	/// Mate, each group opened by '+'. Tasks are picked per group by substrings of their name, and
	/// the tag written comes from the group, so a task whose name matches none of the tests is not
	/// written.
	/// </summary>
	private void SaveString()
	{
		#region save quest
		string savegoal=string.Empty;
		
		savegoal+="+";
		foreach(KillSameTypeQuest kill in KillObjects)
		{
			savegoal+="kill,"+kill.killNumberOfObject+","+kill.KillObjectName+","+kill.isQuestCompleted+","+kill.Prize+","+kill.Detail+"|";
		}
		
		savegoal+="+";
		foreach(Task den in TaskObj)
		{
			if(den.Name.Contains("Den"))
			{
				savegoal+="Den,"+den.Number+","+den.Name+","+den.isQuestCompleted+","+den.Prize+","+den.Detail+"|";
				
			}
			
		}
		
		
		
		savegoal+="+";
		foreach(EatType eat in EatObj)
		{
			savegoal+="Eat,"+eat.EatNumber+","+eat.EatName+","+eat.isQuestCompleted+","+eat.Prize+","+eat.Detail+"|";
		}
		
		savegoal+="+";
		foreach(Task Drink in TaskObj)
		{
			if(Drink.Name.Contains("Water"))
				savegoal+="Drink,"+Drink.Number+","+Drink.Name+","+Drink.isQuestCompleted+","+Drink.Prize+","+Drink.Detail+"|";
		}

		
		savegoal+="+";
		
		foreach(Task Attack in TaskObj)
		{
			if(Attack.Name.Contains("ElectricAttack"))
				savegoal+="Attack,"+Attack.Number+","+Attack.Name+","+Attack.isQuestCompleted+","+Attack.Prize+","+Attack.Detail+"|";
			if(Attack.Name.Contains("PowerAttack"))
				savegoal+="Attack,"+Attack.Number+","+Attack.Name+","+Attack.isQuestCompleted+","+Attack.Prize+","+Attack.Detail+"|";
			if(Attack.Name.Contains("FindElectricAtack"))
				savegoal+="Attack,"+Attack.Number+","+Attack.Name+","+Attack.isQuestCompleted+","+Attack.Prize+","+Attack.Detail+"|";			
			if(Attack.Name.Contains("FindPowerAtack"))
				savegoal+="Attack,"+Attack.Number+","+Attack.Name+","+Attack.isQuestCompleted+","+Attack.Prize+","+Attack.Detail+"|";			
			}
		
		savegoal+="+";
		foreach(Task Find in TaskObj)
		{
			
			if(Find.Name.Contains("Pride Rocks"))
				savegoal+="Den,"+Find.Number+","+Find.Name+","+Find.isQuestCompleted+","+Find.Prize+","+Find.Detail+"|";
			if(Find.Name.Contains("Big Rocks"))
				savegoal+="Den,"+Find.Number+","+Find.Name+","+Find.isQuestCompleted+","+Find.Prize+","+Find.Detail+"|";
			if(Find.Name.Contains("Ancient Rocks"))
				savegoal+="Den,"+Find.Number+","+Find.Name+","+Find.isQuestCompleted+","+Find.Prize+","+Find.Detail+"|";
		}
		
		
		savegoal+="+";
		foreach(Task mate in TaskObj)
		{
			if(mate.Name.Contains("Mate"))
				savegoal+="Mate,"+mate.Number+","+mate.Name+","+mate.isQuestCompleted+","+mate.Prize+","+mate.Detail+"|";
		}
		
		
		UserPrefs.QuestData=savegoal;
		
		// Saves, then reparses, which replaces all three lists and drops the quest just marked
		// completed.
		UserPrefs.Save();
		ReadString();
		if (FindObjectOfType<QuestStats>())
		{
			FindObjectOfType<QuestStats>().UpdateTast();
		}
		
		#endregion
		
	}

	
	void Update()
	{
		// Time since the last prize coroutine began; before any has run StartTimer is 0, so this
		// is the game time.
		elapsedTime = Time.time - StartTimer;
	}

	
	/// <summary>
	/// Only the first kill quest whose name contains the given name is counted; both branches
	/// break.
	/// </summary>
	public void KillQuestCheck(string name)
	{
		
		foreach(KillSameTypeQuest kill in KillObjects)
		{
			if(kill.KillObjectName.Contains(name))
			{
				kill.killNumberOfObject -= 1;
				if(kill.killNumberOfObject<=0 && !kill.isQuestCompleted)
				{            
										
					// Kill quests give 1 gem, eat quests 2, tasks 1.
					UserPrefs.Gems += 1;
					kill.isQuestCompleted = true;
					
					
					SaveString();
					
					// Example: completions at 10 s and 11.5 s; the second sees 1.5 s, below 3, so
					// its gems and save still happen but no prize coroutine starts.
					if (elapsedTime > elapsedValue)
					{
						// kill is the object from the old list, still valid after SaveString
						// swapped the lists.
						StartCoroutine(GetQuestCompletePrize(kill.Prize));
					}
					
					break;
				}
				break;
				
				
			}
		}
		
	}
	
	public void EatQuestCheck(string name)
	{
		
		foreach(EatType eat in EatObj)
		{
			if(eat.EatName.Contains(name))
			{
				eat.EatNumber -= 1;
				if(eat.EatNumber<=0 && !eat.isQuestCompleted)
				{					
					
					UserPrefs.Gems += 2;
					eat.isQuestCompleted = true;

					SaveString();
					if (elapsedTime > elapsedValue)
					{
						StartCoroutine(GetQuestCompletePrize(eat.Prize));
					}
					break;
				}
				break;
			}
		}
		
	}

	/// <summary>
	/// Unlike the kill and eat checks, this loop breaks only on completion, so every task whose
	/// name contains the name is counted down until one completes. Example: "Water" at 2 and "Water
	/// Hole" at 1 with name "Water": the first drops to 1, the second to 0, completes, and the loop
	/// stops.
	/// </summary>
	public void TaskQuestCheck(string name)
	{
		foreach (Task s in TaskObj)
		{
			if (s.Name.Contains(name))
			{
				s.Number--;
				if (s.Number <= 0 && !s.isQuestCompleted)
				{
					UserPrefs.Gems += 1;
					s.isQuestCompleted = true;
					
					
					SaveString();
					
					if (elapsedTime > elapsedValue)
					{
						StartCoroutine(GetQuestCompletePrize(s.Prize));
					}

					break;
				}

			}
		}
	}
	
	private IEnumerator GetQuestCompletePrize( int Prize)
	{
		// Restarting the timer here blocks further prize coroutines for the next 3 seconds.
		StartTimer = Time.time;
		// Polls once a second while any object tagged PopUp exists, so the reward waits until open
		// popups close.
		while (GameObject.FindWithTag("PopUp"))
		{
			yield return new WaitForSeconds(1f);
		}
		if (!GameObject.FindWithTag("PopUp"))
		{
			
			
			yield return new WaitForSeconds(2.5f);
		
			UserPrefs.QuestCompleted++;
			PrizeQuest = Prize;
			// Online mode plays the sound, logs the analytics event and adds the prize as XP;
			// single player shows an ad instead.
			if (GameManager.currentMode == GameManager.GameMode.ONLINE)
			{
				SingletonForScripts<SoundManager>.Instance.playGameEffectSound("QuestComplete");
				SingletonForScripts<GAManager>.Instance.LogDesignEvent("GamePlay:QuestCompleted "+UserPrefs.QuestCompleted);
				levelManager.IncreaseInXp(Prize);
			}
			

			if (GameManager.currentMode == GameManager.GameMode.SINGLEPLAYER)
			{
				SingletonForScripts<AdsManager>.Instance.ShowLevelEndOrCategoryAd();
				
			}
			yield return new WaitForSeconds(1f);
			
		}
		
		yield return null;
	}
	
	
	/// <summary>
	/// Uses the prize stored by the latest prize coroutine; the popup prefab is loaded from
	/// Resources, placed at the origin, and given that value before XP is added.
	/// </summary>
	public void ShowQuestCompletePopUp()
	{
		int Value=PrizeQuest;
		var popup =
			(GameObject) Instantiate(Resources.Load("UI/Quest Complete"), Vector3.zero, Quaternion.identity);
		popup.GetComponent<PopUp>().Value = Value;
		
		SingletonForScripts<SoundManager>.Instance.playGameEffectSound("QuestComplete");
		SingletonForScripts<GAManager>.Instance.LogDesignEvent("GamePlay:QuestCompleted "+UserPrefs.QuestCompleted);
		levelManager.IncreaseInXp(Value);
		
	}

}
