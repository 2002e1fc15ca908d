using UnityEngine;

public class SyncPlayerPosition : Photon.MonoBehaviour {
	
	private Vector3 networkPos;
	private Quaternion networkRot;
    private PhotonView photonView = null;
    // Use this for initialization
    void Awake()
    {
        photonView = GetComponent<PhotonView>();
    }
	public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
		if (stream.isWriting )
		{
			//We own this player: send the others our data
            stream.SendNext(transform.position);
            // The read order below must match this write order.
            stream.SendNext(transform.rotation);
        }
		else 
		{
			//Network player, receive data
            networkPos = (Vector3)stream.ReceiveNext();
            networkRot = (Quaternion)stream.ReceiveNext();
        }
    }

    /*
   Use This for Smooth Movement 
*/
     void Update ()
    {
        if (!photonView.isMine)
        {
            // Eases a fifth-per-second-scaled share of the remaining gap each frame; at 60 fps
            // about 8% of the gap.
            transform.position = Vector3.Lerp(transform.position, networkPos, Time.deltaTime * 5);
            transform.rotation = Quaternion.Lerp(transform.rotation, networkRot, Time.deltaTime * 5);
        }
    }
}
