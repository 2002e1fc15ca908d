/*
 * Shows the pride panel. Each time it is enabled, it reads the pride list from the LevelManager's
 * PlyerSaveData, binds one PrideStats row to each member and selects the Clan tab. OnButtonPress
 * switches between the Clan and Kids tabs by toggling both panels and swapping both button
 * sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pride : MonoBehaviour {

    public GameObject Clan, Kids;
    
    public Sprite ClanSelected, ClanDeselected, KidsSelected, KidsDeselected;

    public GameObject ClanButton, KidsButton;

    public PlyerSaveData LoadPrideData;

    void OnEnable(){
        LoadPrideData = GameObject.FindWithTag ("LevelManager").GetComponent<PlyerSaveData>();
        SetData();
        OnButtonPress("Clan");
	}
	
	void SetData(){
        // One Clan row a member of the pride, the controlled wolf first; rows with no member hide.
        LoadPrideData.SetPride();
        int member = 0;
        // Children without PrideStats are skipped without using up a member: with two members and
        // four stat rows, the first two rows are filled and the last two are hidden.
        for (int i = 0; i < Clan.transform.childCount; i++)
        {
            PrideStats row = Clan.transform.GetChild(i).GetComponent<PrideStats>();
            if (!row)
                continue;
            row.gameObject.SetActive(member < LoadPrideData.Pride.Count);
            if (member < LoadPrideData.Pride.Count)
            {
                row.StatsOf = LoadPrideData.Pride[member].GetComponent<PlayerStatsSystem>();
                row.GetUpdateData();
            }
            member++;
        }
    }


    /// <summary>
    /// Unknown ids change nothing.
    /// </summary>
    public void OnButtonPress(string ID)
    {
        switch (ID)
        {
            case "Kids":
                ClanButton.GetComponent<Image>().sprite = ClanDeselected;
                Kids.SetActive(true);
                Clan.SetActive(false);
                KidsButton.GetComponent<Image>().sprite = KidsSelected;
                break;
            case "Clan":
                ClanButton.GetComponent<Image>().sprite = ClanSelected;
                Clan.SetActive(true);
                Kids.SetActive(false);
                KidsButton.GetComponent<Image>().sprite = KidsDeselected;
                break;
        }
    }

}
