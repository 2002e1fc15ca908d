using UnityEngine;

/// <summary>
/// The player's quality choices; blood is shown unless the saved choice says off.
/// </summary>
public class QualitySetting : SingletonForScripts<QualitySetting>
{
	public bool Blood = true;

	public void Start()
	{
		Blood = PlayerPrefs.GetInt("Blood", 1) == 1;
	}
}
