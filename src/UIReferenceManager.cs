using UnityEngine;

/// <summary>
/// Reaches the in-game menu and the HUD's named buttons. Each button's first child is its
/// "Indication".
/// </summary>
public class UIReferenceManager : SingletonForScripts<UIReferenceManager>
{
	public GameObject MainMenuReferance;
	// What HideHud hides; the object tagged InGameHud and its PlayerStatsArea stay findable.
	public GameObject[] HudControls;
	public GameObject[] Buttons;
	public Direction WaterArrow;

	public void HideHud()
	{
		foreach (GameObject control in HudControls)
			control.SetActive(false);
	}

	public void ShowHud()
	{
		foreach (GameObject control in HudControls)
			control.SetActive(true);
	}

	public void ShowButton(string name)
	{
		GetButtonReferance(name).SetActive(true);
	}

	public void HideButton(string name)
	{
		GetButtonReferance(name).SetActive(false);
	}

	public GameObject GetButtonReferance(string name)
	{
		foreach (GameObject button in Buttons)
		{
			if (button.name == name)
				return button;
		}
		return null;
	}

	public void HideWaterArrow()
	{
		WaterArrow.gameObject.SetActive(false);
	}
}
