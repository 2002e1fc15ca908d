// Stand-in for the UniStorm weather and time-of-day system: only the hour of the day, advancing with
// game time from StartHour at SecondsPerHour; the weather renderer is not rebuilt.
using UnityEngine;

public class UniStormMobileWeatherSystem_C : MonoBehaviour
{
	public float StartHour = 12f;
	public float SecondsPerHour = 60f;
	public float Hour;

	void Awake()
	{
		Hour = StartHour;
	}

	void Update()
	{
		Hour = (Hour + Time.deltaTime / SecondsPerHour) % 24f;
	}
}
