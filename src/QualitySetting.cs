using UnityEngine;

/// <summary>
/// The player's quality choices; blood is shown as Blood says.
/// </summary>
public class QualitySetting : SingletonForScripts<QualitySetting>
{
	public bool Blood = true;

	public void Start()
	{
	}
}
