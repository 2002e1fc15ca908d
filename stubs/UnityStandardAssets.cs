// Stand-in for the Unity engine's Standard Assets (UnityStandardAssets): the camera follow and the
// screen overlay effect, reduced to what the game sets.
using UnityEngine;

namespace UnityStandardAssets.Utility {
	// Puts the camera at the target, `height` up and `distance` behind, every LateUpdate (no smoothing).
	public class SmoothFollow : MonoBehaviour {
		public Transform target;
		public float distance = 10f;
		public float height = 5f;
		public float rotationDamping;
		public float heightDamping;
		public float RotationY;

		void LateUpdate() {
			if (target) transform.position = target.position + new Vector3(0f, height, -distance);
		}
	}
}

namespace UnityStandardAssets.ImageEffects {
	public class ScreenOverlay : MonoBehaviour { }
}
