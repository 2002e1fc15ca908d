using UnityEngine;
using BehaviorDesigner.Runtime;

public class Cub : MonoBehaviour {

	public string WalkAreaName; // The name of the area the agent is currently in
	public SharedGameObjectList AreaList; // The list of objects in the area the agent is currently in

	// Use this for initialization
	void Start () {
		// Clears the shared list first, because Start is also called again on entering a new area
		// and stale points would otherwise remain.
		AreaList.Value.Clear ();
		if (WalkAreaName != string.Empty) {
			// GetComponentsInChildren includes the area's own transform, so the area root becomes
			// a walk point too.
			foreach (Transform child in GameObject.Find(WalkAreaName).transform.GetComponentsInChildren<Transform>()) {
				AreaList.Value.Add (child.gameObject);
			}
			transform.GetComponent<BehaviorTree> ().SetVariable ("WalkArea", AreaList);
		}
	}
	
	// Update is called once per frame
	void Update () {
        if (UserPrefs.CurrentLevel >= 7) {
            Destroy(gameObject);
        }
	}

	void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "Area" && other.name.Contains("Cub")) {
			WalkAreaName = other.name;
			// Calls Start again to rebuild the walk list for the area just entered.
			Start ();
		}
	}
}
