/*
 * Pauses time while enabled offline, and on disable always restores normal time, in either mode.
 */
using UnityEngine;

public class QuestPopup : MonoBehaviour {

	void OnEnable () {
        if (GameManager.currentMode == GameManager.GameMode.OFFLINE)
            Time.timeScale = 0f;
	}

    private void OnDisable()
    {
        Time.timeScale = 1f;
    }
}
