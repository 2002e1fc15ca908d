using UnityEngine;

/// <summary>
/// Turns the screen effects held as its children (DustStorm, NightVision) on and off by name.
/// </summary>
public class EffectReferance : MonoBehaviour
{
	public void ShowEffect(string name)
	{
		transform.FindChild(name).gameObject.SetActive(true);
	}

	public void HideEffect(string name)
	{
		transform.FindChild(name).gameObject.SetActive(false);
	}

	public void SwitchOffNightVision()
	{
		HideEffect("NightVision");
	}
}
