/*
 * The top bar that shows the controlled wolf's four stats as fill fractions, and the level label.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerSelectionSystem : MonoBehaviour 
{
	public Image Speed;
	public Image Health;
	public Image Hunger;
	public Image Thirst;
	public GameObject ActivePlayerGameObject;

	void Start () 
	{
		setActivePlayer ();
		
		// The level is stored from zero and shown from one.
		GameObject.Find ("Level").GetComponentInChildren<Text> ().text = "Lvl : " + (UserPrefs.CurrentLevel + 1).ToString () ;
	}

	public void SetTopStats(float CurrentSpeed , float MaxSpeed , float CurrentHealth , float MaxHealth , float CurrentHunger , float MaxHunger , float CurrentThirst , float MaxThirst)
	{
		// The bars change only while a "Player" wolf exists and is flagged active; a fill is
		// current over max, so 30 of 40 gives 0.75.
		if(GameObject.FindWithTag ("Player") && GameObject.FindWithTag ("Player").GetComponent<PlayerStatsSystem> ().isActivePlayer)
		{
			
				Speed.fillAmount = CurrentSpeed / MaxSpeed;
				Health.fillAmount = CurrentHealth / MaxHealth;
				Hunger.fillAmount =  CurrentHunger / MaxHunger;
				Thirst.fillAmount = CurrentThirst / MaxThirst;
		}
	}

	public void setActivePlayer()
	{
		ActivePlayerGameObject = GameObject.FindWithTag ("Player");
	}
}
