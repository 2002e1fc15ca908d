using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The quest list: each open quest with what is left of it.
/// </summary>
public class QuestStats : MonoBehaviour
{
	public Text QuestText;

	void OnEnable()
	{
		UpdateTast();
	}

	public void UpdateTast()
	{
		QuestManager quests = SingletonForScripts<QuestManager>.Instance;
		string list = string.Empty;
		foreach (QuestManager.KillSameTypeQuest kill in quests.KillObjects)
			list += kill.Detail + " : " + kill.killNumberOfObject + " left\n";
		foreach (QuestManager.EatType eat in quests.EatObj)
			list += eat.Detail + " : " + eat.EatNumber + " left\n";
		foreach (QuestManager.Task task in quests.TaskObj)
			list += task.Detail + " : " + task.Number + " left\n";
		QuestText.text = list;
	}
}
