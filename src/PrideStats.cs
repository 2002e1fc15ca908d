/*
 * Copies stamina, hunger and thirst from a PlayerStatsSystem, and current and maximum health from
 * that object's Controller, into its fields. It then shows each current-to-maximum ratio in a fill
 * image, along with the object's name.
 */
using UnityEngine;
using UnityEngine.UI;

public class PrideStats : MonoBehaviour {

	//InternalStats
	public float CurrentSpeed;
	public float MaxSpeed;
	public float CurrentHealth;
	public float MaxHealth;
	public float CurrentHunger;
	public float MaxHunger;
	public float CurrentThirst;
	public float MaxThirst;
	public Text Name;
	public InternalHealthSystem PlayerStats;
	public PlayerStatsSystem StatsOf;
	
	/// <summary>
	/// StatsOf must be assigned before this is called; Pride sets it just before the call.
	/// </summary>
	public void GetUpdateData()
	{
			CurrentSpeed = StatsOf.CurrentSpeedStamina;
			MaxSpeed = StatsOf.MaxSpeedStamina;
			CurrentHunger = StatsOf.CurrentHunger;
			MaxHunger = StatsOf.MaxHunger;
			CurrentThirst = StatsOf.CurrentThirst;
			MaxThirst = StatsOf.MaxThirst;
            CurrentHealth = StatsOf.GetComponent<Controller>().getHealth();
            MaxHealth = StatsOf.GetComponent<Controller>().Health;
        SetSystem ();
	}

	void SetSystem()
	{
		// Each maximum is a divisor: 30 health out of 120 fills a quarter of the bar.
		PlayerStats.Speed.fillAmount = CurrentSpeed / MaxSpeed;
		PlayerStats.Health.fillAmount = CurrentHealth / MaxHealth;
		PlayerStats.Hunger.fillAmount = CurrentHunger / MaxHunger;
		PlayerStats.Thirst.fillAmount = CurrentThirst / MaxThirst;
		
		Name.text = StatsOf.gameObject.name;
	}

	[System.Serializable]
	public class InternalHealthSystem
	{
		public Image Speed;
		public Image Health;
		public Image Hunger;
		public Image Thirst;
	}
}
