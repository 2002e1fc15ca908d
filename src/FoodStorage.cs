/*
 * Runs the food storage panel: stored food as a bar with a percentage, and the active player's
 * hunger as a fill. Stored food is re-read from UserPrefs on Start and OnEnable. Refill spends a
 * gem to fill storage. Eat spends stored food to bring the player and every "PlayerPartner" up to
 * max hunger. FreeGems logs an event and shows a rewarded video.
 */
using UnityEngine;
using UnityEngine.UI;

public class FoodStorage : MonoBehaviour {
	
	/// <summary>
	/// Full storage is 19 units, and 19 * 5.26 ≈ 100, which lets the bar text read as a percentage.
	/// </summary>
	private const int storageCapacity = 19;
	
	public Image HungerBar;
	public VolumeSetting StorageBar;
	public Text storageBarText;
	
	private PlayerStatsSystem ActivePlayer;
	private int storedFood;
	private float fillDelay = 2f;	
	
	// Use this for initialization
	void Start () {
		storedFood = UserPrefs.StoredFood;		
		SetStorageCapacity();
		SetHungerBar();
	}
	
	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// Runs each time the panel is shown, so food or hunger changed elsewhere is displayed fresh.
	/// </summary>
	void OnEnable(){
		if(GameObject.FindGameObjectWithTag("Player")){
			ActivePlayer = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStatsSystem>();
		}
		storedFood = UserPrefs.StoredFood;
		SetStorageCapacity();
		SetHungerBar();
	}
	
	void SetStorageCapacity(){
		StorageBar.CurrentVolume =  storedFood;
		// For example, 10 units gives round(52.6) = 53, shown as "53/100"; 19 units gives 99.94,
		// shown as "100/100".
		storageBarText.text = Mathf.RoundToInt(storedFood * 5.26f) + "/100";
		StorageBar.SetStartVolume ();
}
	
	void SetHungerBar(){
		HungerBar.fillAmount = ActivePlayer.CurrentHunger / ActivePlayer.MaxHunger;		
	}
	
	void FillAnimation(Image fillBar, float minValue, float maxValue){
		while( minValue != maxValue ){
			fillBar.fillAmount = Mathf.Lerp(minValue, maxValue ,fillDelay * Time.deltaTime);
		}
	}
	
	

	public void StorageActions(string action){
		switch(action){
		case "Refill":
			// One gem fills storage to 19 however much was left. It is refused when storage is
			// already full, and that case shows the same gems message.
			if(UserPrefs.Gems >= 1 && storedFood < storageCapacity){
				UserPrefs.Gems--;
				UserPrefs.StoredFood = storedFood = storageCapacity;
				SetStorageCapacity();
			}else{
				GameObject.FindGameObjectWithTag("LevelManager").GetComponent<LevelManager>().ShowPopup("Do not have enough gems.");
			}
			// Saved in both branches.
			UserPrefs.Save();
			break;
		case "Eat":
			float PrideHunger = 0;
			// Sums the hunger missing across the player and all partners, then converts it to
			// storage units. For example, 30 + 22.6 = 52.6 missing divided by 5.26 gives 10 units.
			PrideHunger += ActivePlayer.MaxHunger - ActivePlayer.CurrentHunger;			
			GameObject[] member = GameObject.FindGameObjectsWithTag ("PlayerPartner");
			foreach(GameObject g in member)
				PrideHunger += g.GetComponent<PlayerStatsSystem>().MaxHunger - g.GetComponent<PlayerStatsSystem>().CurrentHunger;
			PrideHunger /= 5.26f;
			// Strictly greater, so stored food exactly equal to the need is refused.
			if(UserPrefs.StoredFood > PrideHunger){
				// Only the player's own hunger is checked. With max 100, a current value of 99.3
				// rounds to 99, and 99.8 < 100 allows eating. A value of 99.6 rounds to 100 and
				// gives "not hungry".
				if(Mathf.Round(ActivePlayer.CurrentHunger) + 0.8f < ActivePlayer.MaxHunger){
					// The need is rounded before it is deducted, so 10.4 costs 10 units and 10.6
					// costs 11.
					UserPrefs.StoredFood -= Mathf.RoundToInt(PrideHunger);
					storedFood = UserPrefs.StoredFood;
					ActivePlayer.CurrentHunger += ActivePlayer.MaxHunger - ActivePlayer.CurrentHunger;

					// Give food to all pride
					foreach(GameObject g in member)
	                    g.GetComponent<PlayerStatsSystem>().CurrentHunger = g.GetComponent<PlayerStatsSystem>().MaxHunger;

					ActivePlayer.GetComponent<PlayerStatsSystem> ().isHungry = false;
					Time.timeScale = 1;
					SetStorageCapacity();				
					SetHungerBar();
					StartCoroutine(GameObject.FindGameObjectWithTag("LevelManager").GetComponent<LevelManager>().EatClanAnimation());				
				}else{
					GameObject.FindGameObjectWithTag("LevelManager").GetComponent<LevelManager>().ShowPopup("Wolf is not hungry");
				}
			}else{
				GameObject.FindGameObjectWithTag("LevelManager").GetComponent<LevelManager>().ShowPopup("Not enough food");
			}
			UserPrefs.Save();
			break;
		case "FreeGems":
			// The event is logged before the video request.
			SingletonForScripts<GAManager>.Instance.LogDesignEvent("Storage:FreeGems");
			SingletonForScripts<AdsManager>.Instance.ShowRewardedVideo();
			break;
		}
	}	
}
