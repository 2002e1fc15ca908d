/*
 * Destroys its object after a set delay, and after 0.8 seconds makes its Rigidbody, if it has one,
 * kinematic.
 */
using UnityEngine;

public class DestroyWithTime : MonoBehaviour
{

	public float time;

	// Use this for initialization
	void Start()
	{
		Invoke("DestroyObj", time);
		Invoke("rigbodyKinematic", 0.8f);
	}

	void DestroyObj()
	{

		Destroy(gameObject);

	}

	void rigbodyKinematic()
	{

		if (GetComponent<Rigidbody>())
		{
			GetComponent<Rigidbody>().isKinematic = true;
		}

	}

}
