/*
 * On Awake, searches the "Player"-tagged objects for the one whose PhotonView is owned locally and
 * stores it in Constants.CurrentPlayer. After 0.1 s it asks the LevelManager's PlyerSaveData to
 * load that player's data.
 */
using UnityEngine;

public class FindCurrentPlayer : MonoBehaviour
{
	GameObject[] arrGameobject;
	PhotonView photonView;
	UnityEngine.UI.Button playerNameColor;
	UnityEngine.UI.Text playerName;
	string[] arrName = new string[] {"rowan","kestrel","brindle","ashfur","thornback","sable","duskpaw","emberline","frostmane","greyclaw","hollowfang","nightrun"};
	Color[] arrColor = new Color[] {Color.blue,Color.green,Color.red,Color.green};
	
	void Awake ()
	{
		arrGameobject = GameObject.FindGameObjectsWithTag ("Player");
		foreach (GameObject o in arrGameobject) {
			photonView = o.GetComponent<PhotonView> ();
			if (photonView.isMine) {
				Constants.CurrentPlayer = o;
				Debug.Log ("player name from find current player: " + Constants.CurrentPlayer.name);
				// Each owned object found schedules its own call, and CurrentPlayer ends as the
				// last one matched.
				Invoke ("setPlayer", 0.1f);
			}
		}
	}

	void setPlayer ()
	{
		Debug.Log("Message from Setplayer");
		GameObject.Find ("LevelManager").GetComponent<PlyerSaveData> ().PlayerArrive ();
	}
}
