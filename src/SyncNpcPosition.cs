/*
 * The owner streams the NPC's position, and other clients glide it from where it stood to each
 * received position over the time measured between the last two updates.
 */
using UnityEngine;

public class SyncNpcPosition : Photon.MonoBehaviour {

	private Vector3 syncStartPosition = Vector3.zero;
	private Vector3 syncEndPosition = Vector3.zero;

	float lastSynchronizationTime  = 0f;
	float syncDelay  = 0f;
	float syncTime  = 0f;


	// Use this for initialization
    void Start()
    {
		// Until the first update the NPC stays where it was spawned.
		syncStartPosition = syncEndPosition = transform.position;
    }

	private void OnPhotonSerializeView (PhotonStream stream, PhotonMessageInfo info)
	{
		if (stream.isWriting)
		{
            stream.SendNext(transform.position);
		}
		else
		{
			syncEndPosition = (Vector3)stream.ReceiveNext ();
			syncStartPosition = transform.position;
			syncTime = 0f;
			syncDelay = Time.time - lastSynchronizationTime;
			lastSynchronizationTime = Time.time;

		}
	}
	void Update ()
	{
		if (!photonView.isMine)
		{
			SyncedMovement ();
		}
	}
	
	
	private void SyncedMovement ()
	{
		syncTime += Time.deltaTime;
        // With updates 0.2 s apart, the NPC is halfway after 0.1 s; Lerp clamps any factor past 1,
        // so it then waits at the target.
        transform.position = Vector3.Lerp(syncStartPosition, syncEndPosition, (syncTime / syncDelay));
	}
}
