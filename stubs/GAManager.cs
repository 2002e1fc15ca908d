// Stand-in for the game-analytics service: design events are printed, not sent.
using UnityEngine;

public class GAManager : MonoBehaviour
{
	public void LogDesignEvent(string eventName)
	{
		Debug.Log("Analytics: " + eventName);
	}
}
