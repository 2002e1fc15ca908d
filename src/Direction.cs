/*
 * Turns this object toward a target at a limited angular speed, showing its child mesh only while
 * a target is assigned.
 */
using UnityEngine;

public class Direction : MonoBehaviour {

	public Transform target;
	public float speed;

	// Update is called once per frame
	void Update () {

		if (target) {
			
			GetComponentInChildren<MeshRenderer> ().enabled = true;

			Vector3 direction = target.position - transform.position;
			 
			// speed is in radians per second, so times deltaTime it gives this frame's turn limit.
			var maxRadiansDelta = speed * Time.deltaTime;

			var newDir = Vector3.RotateTowards (transform.forward, direction, maxRadiansDelta,0f);

			Debug.DrawRay (transform.position, newDir, Color.red);
			 
			transform.rotation = Quaternion.LookRotation (newDir);

		} else {

			GetComponentInChildren<MeshRenderer> ().enabled = false;

		}

	}

}
