/*
 * Keeps one den's name, ownership and food amount in the shared UserPrefs.DenRecord table, keyed
 * by DenID, as a pipe-joined string such as "Cave|True|2.5". When UserPrefs.FirstTimeGameRun is
 * not set, Call_At_Start writes the current fields into that table and saves. Otherwise it loads
 * UserPrefs and parses the stored string back into the fields. Later writes through saveRecord and
 * DenSave happen only once the tutorial is finished or the game is in online mode.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;


public class DenScript : MonoBehaviour {

	public string DenID;
	public string DenName;
	public bool OwnDen;
	public float FoodAmount;

	public string RecordString;
	private GameObject temp;
	private int count;

	public Hashtable DenRecord = new Hashtable ();

	public void Call_At_Start()
	{
		if (!UserPrefs.FirstTimeGameRun)
		{
			RecordString = DenName + "|" + OwnDen + "|" + FoodAmount;
			
			if (UserPrefs.DenRecord.ContainsKey (DenID)) {
				UserPrefs.DenRecord [DenID] = RecordString;
			} else {
				UserPrefs.DenRecord.Add (DenID, RecordString);
			}
			SaveRecord();
		}
		else
		{
			UserPrefs.Load();
			DenRecord = UserPrefs.DenRecord;
			// A Hashtable returns null for an absent key, so this ToString throws if no record
			// exists for DenID.
			RecordString = DenRecord [DenID].ToString ();
			setDenValues (DenRecord [DenID].ToString ());
		}
	}


    public void saveRecord()
    {
        if (UserPrefs.IsTutorialFinished || GameManager.currentMode == GameManager.GameMode.ONLINE)
        {
            SingletonForScripts<QuestManager>.Instance.TaskQuestCheck(this.DenName);
        }

        DenSave(DenID, DenName, OwnDen, FoodAmount);
	}

    private void setDenValues(string value)
    {
        string[] dValue = value.Split('|');

        DenName = dValue[0];
        // bool is written as "True" or "False", which bool.Parse reads back; a string with fewer
        // than three parts throws here.
        OwnDen = bool.Parse(dValue[1]);
        FoodAmount = float.Parse(dValue[2]);

    }

	public void DisplayStats()
	{
		if ((GameObject.FindWithTag("LevelManager").GetComponent<LevelManager>().DenStats == null))
			return;

		if (UserPrefs.IsTutorialFinished || GameManager.currentMode == GameManager.GameMode.ONLINE) {
						if (this.OwnDen) {
								GameObject.FindWithTag("LevelManager").GetComponent<LevelManager>().DenStats.GetComponentInChildren<Text> ().text 
									= string.Empty + this.DenName + "\nOwned? : YES";
						} else if (!this.OwnDen) {
								GameObject.FindWithTag("LevelManager").GetComponent<LevelManager>().DenStats.GetComponentInChildren<Text> ().text 
									= string.Empty + this.DenName + "\nOwned? : NO";
						}
				}
	}


    private void DenSave(string ID, string Name, bool Own, float foodAmount)
    {
        RecordString = Name + "|" + Own + "|" + foodAmount;

        if (UserPrefs.IsTutorialFinished || GameManager.currentMode == GameManager.GameMode.ONLINE)
        {
            if (UserPrefs.DenRecord.ContainsKey(ID))
            {
                UserPrefs.DenRecord[ID] = RecordString;
            }
            else
            {
                UserPrefs.DenRecord.Add(ID, RecordString);
            }

            SaveRecord();
        }

    }

    private void SaveRecord()
    {
        UserPrefs.Save();
    }
}
