using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the Kids list.
/// </summary>
public class Kid : MonoBehaviour
{
	public int kidIndex;
	public Text KidName;
	public Text Status;

	public void OnEnable()
	{
		KidName.text = "Kid " + (kidIndex + 1);
		Status.text = UserPrefs.KidStat[kidIndex].isGrown >= 2 ? "Grown" : "Cub";
	}

	/// <summary>The view button: the menu gives way to the camera on this cub in its den.</summary>
	public void ViewCub()
	{
		// From level 8 the cubs are gone; with no cub at this index the menu stays.
		if (kidIndex >= GameObject.FindGameObjectsWithTag("Cub").Length)
			return;
		LevelManager levelManager = GameObject.FindWithTag("LevelManager").GetComponent<LevelManager>();
		levelManager.menuHud.SetActive(false);
		levelManager.CubDenView(kidIndex);
	}
}
