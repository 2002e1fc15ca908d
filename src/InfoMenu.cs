/*
 * Tabbed info panel with five pages. Each tab press first resets every button to its unselected
 * sprite and hides all pages, then shows the chosen page and gives its button the selected sprite.
 * Buttons and sprites are paired by name substring, so button names and sprite names must contain
 * the tab IDs.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoMenu : MonoBehaviour {
	
	// Menus
	public GameObject General;
	public GameObject Controls;
	public GameObject Upgrades;
	public GameObject Bonding;
	public GameObject Breeding;
	
	// Menu buttons
	public Button[] MenuButtons;
	public Sprite[] UnSelected;	
	public Sprite[] Selected;

	// Use this for initialization
	public void Start () {
		// The panel opens on the General page.
		OnButtonPress ("General");
	}
	
	public void OnButtonPress(string ButtonID){
		SingletonForScripts<SoundManager>.Instance.playGameEffectSound ("Click");
		ResetAll();
		// An unknown ID matches no case and leaves every page hidden.
		switch(ButtonID){
		case "General":
			General.SetActive(true);
			setSelectedImage ("General");
			break;
		case "Controls":
			Controls.SetActive(true);
			setSelectedImage ("Controls");
			break;
		case "Upgrades":
			Upgrades.SetActive(true);
			setSelectedImage ("Upgrades");
			break;
		case "Bonding":
			Bonding.SetActive(true);
			setSelectedImage ("Bonding");
			break;
		case "Breeding":
			Breeding.SetActive(true);
			setSelectedImage ("Breeding");
			break;
		}
	}
	
	void setSelectedImage(string name)
	{
		foreach (Button b1 in MenuButtons) {
			// Substring match: the first button whose name contains the ID gets the selected
			// sprite.
			if (b1.name.Contains (name)) {
				b1.GetComponent<Image> ().sprite = GetSelectedSpriteByName (name);
				break;
			}
		}
	}
	
	Sprite GetUnSelectedSpriteByName(string name)
	{
		foreach (Sprite s in UnSelected) {
			if(s.name.Contains(name))
				return s;
		}
		// Returns null when no name matches, which leaves that button without a sprite.
		return null;
	}
	
	Sprite GetSelectedSpriteByName(string name)
	{
		foreach (Sprite s1 in Selected) {
			if(s1.name.Contains(name))
				return s1;
		}
		return null;
	}
	
	void ResetAll ()
	{
		foreach (Button button in MenuButtons) {
			// Here the whole button name is the search key, while setSelectedImage searches by tab
			// ID. An unselected sprite's name must therefore contain the full button name to be
			// found.
			button.GetComponent<Image> ().sprite = GetUnSelectedSpriteByName (button.name);
		}
		
		General.SetActive (false);
		Controls.SetActive (false);
		Upgrades.SetActive (false);
		Bonding.SetActive (false);
		Breeding.SetActive (false);
	}
}
