using UnityEngine;

public class DestroyWithTime : MonoBehaviour
{

	public float time;

	// Use this for initialization
	void Start()
	{
		// The method name reads "Deactive" but it destroys the object after time seconds.
		Invoke("DeactiveObj", time);
		// After 0.8 seconds any Rigidbody stops being simulated, freezing the object where it
		// landed.
		Invoke("rigbodyKinematic", 0.8f);
	}

	void DeactiveObj()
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
