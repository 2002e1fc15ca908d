using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The online room's message line.
/// </summary>
public class PlayersInfo : MonoBehaviour
{
	public Text Message;

	public void KillMessage(string name)
	{
		Message.text = PhotonNetwork.playerName + " killed " + name;
	}
}
