// Stand-in for the Unity engine (UnityEngine): the built-in components and assets the game touches
// (physics reduced to trigger spheres, renderers, animator, navigation, camera, audio, sprites, text assets).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine {
	// A collider is a sphere of radius `size` around its object's world position.
	public class Collider : Component {
		public bool enabled = true;
		public float size = 1f;

		internal bool Live { get { return enabled && !destroyed && go.InScene && go.activeInHierarchy; } }
	}

	// `center` is kept but not used by the overlap test.
	public class CapsuleCollider : Collider {
		public Vector3 center;
	}

	public static class Physics {
		internal static readonly List<Collider> colliders = new List<Collider>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

		public static Collider[] OverlapSphere(Vector3 position, float radius) {
			return colliders.FindAll(c => c.Live && Vector3.Distance(c.transform.position, position) <= radius + c.size).ToArray();
		}

		// One fixed step: pairs examined in creation order; Exits go first (what a body left, it left
		// before it came to the next), then Enter and Stay, each to both objects.
		internal static void Step() {
			colliders.RemoveAll(c => c.destroyed);
			var live = colliders.FindAll(c => c.Live);
			var now = new HashSet<(Collider, Collider)>();
			var events = new List<(string, Collider, Collider)>();
			for (int i = 0; i < live.Count; i++) {
				for (int j = i + 1; j < live.Count; j++) {
					Collider a = live[i], b = live[j];
					if (ReferenceEquals(a.go, b.go)) continue;
					bool overlap = Vector3.Distance(a.transform.position, b.transform.position) <= a.size + b.size;
					bool was = touching.Contains((a, b));
					if (overlap) {
						now.Add((a, b));
						events.Add((was ? "OnTriggerStay" : "OnTriggerEnter", a, b));
					}
					else if (was) events.Add(("OnTriggerExit", a, b));
				}
			}
			touching = now;
			foreach (bool exits in new[] { true, false })
				foreach (var (message, a, b) in events) {
					if ((message == "OnTriggerExit") != exits) continue;
					Deliver(a.go, message, b);
					Deliver(b.go, message, a);
				}
		}

		// Every MonoBehaviour of the object gets the message, disabled ones too.
		static void Deliver(GameObject go, string message, Collider other) {
			if (go.destroyed) return;
			foreach (var c in go.components.ToArray()) if (c is MonoBehaviour) EngineLoop.Send(c, message, other, true);
		}

		internal static void Reset() {
			colliders.RemoveAll(c => !c.go.isAsset);
			touching.Clear();
		}
	}

	public class Rigidbody : Component {
		public bool isKinematic;
		public bool useGravity = true;
	}

	public class CharacterJoint : Component { }

	public class NavMeshAgent : Behaviour {
		public float baseOffset;
	}

	public class NavMeshObstacle : Behaviour { }

	public class Animator : Behaviour {
		// The state last played ("" until Play is called).
		public string state { get; set; } = "";
		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { state = stateName; }
		public void SetFloat(string name, float value) { }
	}

	public class Material : Object {
		public Color color = Color.white;

		public Material() { }
		public Material(Material source) {
			color = source.color;
			name = source.name;
		}
	}

	// `material` gives this renderer its own copy of the shared material on first use, as Unity does.
	public class Renderer : Component {
		public bool enabled = true;
		Material shared;
		bool unique;

		public Material material {
			get {
				if (!unique) {
					shared = shared is null ? new Material() : new Material(shared);
					unique = true;
				}
				return shared;
			}
			set { shared = value; unique = true; }
		}

		internal override void OnCloned(Component source) {
			if (shared is null) return;
			shared = new Material(shared);
			unique = true;
		}
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class Camera : Behaviour {
		// The Camera of the first active object tagged MainCamera.
		public static Camera main {
			get {
				foreach (var go in GameObject.all) {
					if (!go.InScene || !go.activeInHierarchy || go.tag != "MainCamera") continue;
					var camera = go.GetComponent<Camera>();
					if (camera != null && camera.enabled) return camera;
				}
				return null;
			}
		}
	}

	public class AudioClip : Object {
		public AudioClip(string name) { this.name = name; }
	}

	// Playing prints "Sound: <clip> at volume <v>", v being the volume Unity would play at.
	public class AudioSource : Behaviour {
		public float volume = 1f;

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { Print(clip, volume * volumeScale); }

		static void Print(AudioClip clip, float v) {
			if (clip is null) return;
			Console.WriteLine("Sound: " + clip.name + " at volume " + v.ToString("0.##", CultureInfo.InvariantCulture));
		}
	}

	public class Sprite : Object {
		public Sprite() { }
	}

	public class TextAsset : Object {
		public string text { get; }

		public TextAsset(string text) { this.text = text; }
		public override string ToString() { return text; }
	}
}
