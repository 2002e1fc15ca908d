using UnityEngine;

/// <summary>
/// The offline tutorial: 1 the opening, 2 drink, 3 kill, 4 eat, 5 mark a den, 6 sleep. Steps holds
/// the panel of each step; UserPrefs.CurrentTutorialNumber the step the player is at.
/// </summary>
public class TutorialManager : MonoBehaviour
{
	public GameObject[] Steps;

	public void Tutorial_Start()
	{
		ShowStep(UserPrefs.CurrentTutorialNumber);
	}

	public void NextState()
	{
		Steps[UserPrefs.CurrentTutorialNumber - 1].SetActive(false);
		UserPrefs.CurrentTutorialNumber++;
		if (UserPrefs.CurrentTutorialNumber > Steps.Length)
		{
			// The tutorial is over: the offline level loads again with the full world.
			UserPrefs.IsTutorialFinished = true;
			UserPrefs.Save();
			SingletonForScripts<GameManager>.Instance.LoadLevel(2);
			return;
		}
		UserPrefs.Save();
		ShowStep(UserPrefs.CurrentTutorialNumber);
	}

	void ShowStep(int step)
	{
		Steps[step - 1].SetActive(true);
		// The kill step lights the Attack button's indication; Charactor turns it off at step 4.
		if (step == 3)
			SingletonForScripts<UIReferenceManager>.Instance.GetButtonReferance("Attack").transform.GetChild(0).gameObject.SetActive(true);
	}
}
