/*
 * A MonoBehaviour whose Start and Update hooks hold no code.
 */
using UnityEngine;

public class BossFight : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
