/*
 * Carries a character by parenting it to the player's drag point and switching off its own
 * movement, then lets it go. JoinObject disables the character's Charactor, Animator,
 * BehaviorTree, NavMeshAgent and collider, and makes its body kinematic without gravity so it
 * follows the drag point. UnJoinObject places it just below this object and turns the Charactor,
 * BehaviorTree, collider, NavMeshAgent and gravity back on only when this object's name contains
 * "Cub". It then unparents the character.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;

public class GrabObject : MonoBehaviour
{ 
	public CharacterJoint GrabJoin;
	public CharacterJoint PelvisisJoint;
	public GameObject PlayerObject;
	public GameObject PelvisisObject;
	public Animator ObjectAnimator;
	Vector3 GrabPosition;
	public bool isDragAble;

	public void JoinObject()
	{
		
		PlayerObject.transform.parent = GameObject.FindWithTag ("Player").GetComponent<Controller>().DragPoint.transform;
		PlayerObject.transform.localPosition = Vector3.zero;

		ObjectAnimator.enabled = false;
		if (PlayerObject.GetComponent<Charactor> ()) {
			PlayerObject.GetComponent<Charactor> ().enabled = false;
		}
		PlayerObject.GetComponent<Animator> ().enabled = false;
		PlayerObject.GetComponent<BehaviorTree> ().enabled = false;
		PlayerObject.GetComponent<Rigidbody> ().isKinematic = true;
		PlayerObject.GetComponent<Rigidbody> ().useGravity = false;
		PlayerObject.GetComponent<NavMeshAgent> ().enabled = false;
		PlayerObject.GetComponent<CapsuleCollider> ().enabled = false;

	}

	public void UnJoinObject()
	{
		// Set while still parented, so the offset is relative to the drag point; e.g. this
		// object's local y of 1.0 puts the character at 0.6.
		PlayerObject.transform.localPosition = new Vector3 (transform.localPosition.x, transform.localPosition.y - 0.4f, transform.localPosition.z);

		if (gameObject.name.Contains("Cub")) {
			if (PlayerObject.GetComponent<Charactor> ()) {
				PlayerObject.GetComponent<Charactor> ().enabled = true;
			}
			PlayerObject.GetComponent<BehaviorTree> ().enabled = true;
			PlayerObject.GetComponent<Rigidbody> ().isKinematic = true;
			PlayerObject.GetComponent<Rigidbody> ().useGravity = true;
			PlayerObject.GetComponent<CapsuleCollider> ().enabled = true;
			PlayerObject.GetComponent<NavMeshAgent> ().enabled = true;

		}
		ObjectAnimator.enabled = true;
		PlayerObject.transform.parent = null;
	}
}
