/*
 * Hides its object a set number of seconds after it starts or is enabled again.
 */
using UnityEngine;

public class DeactiveWithTime : MonoBehaviour
{

	public float time;

	// Use this for initialization
	void Start()
	{
		Invoke("DeactiveObj", time);
	}

	private void OnEnable()
	{
		Invoke("DeactiveObj", time);
	}


	void DeactiveObj()
	{

		gameObject.SetActive(false);

	}

}
