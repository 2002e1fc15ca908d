using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tab switcher between the Clan and Kids panels; each enable resets to Clan.
/// </summary>
public class Pride : MonoBehaviour {

    public GameObject Clan, Kids;
    
    public Sprite ClanSelected, ClanDeselected, KidsSelected, KidsDeselected;

    public GameObject ClanButton, KidsButton;

    public PlyerSaveData LoadPrideData;

    void OnEnable(){
        // Requires an object tagged LevelManager holding PlyerSaveData, or the lookup throws.
        LoadPrideData = GameObject.FindWithTag ("LevelManager").GetComponent<PlyerSaveData>();
        SetData();
        OnButtonPress("Clan");
	}
	
	void SetData(){
    }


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
