// Stand-in for the Unity engine (UnityEngine): Component, Behaviour, MonoBehaviour and Transform.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Component : Object {
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public override string name {
			get { return go is null ? base.name : go.name; }
			set { if (go is null) base.name = value; else go.name = value; }
		}

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return go.GetComponentsInChildren<T>(includeInactive); }

		// Called on a fresh copy made by Instantiate, after its fields are copied.
		internal virtual void OnCloned(Component source) { }
	}

	public class Behaviour : Component {
		internal bool enabledState = true;

		public bool enabled {
			get { return enabledState; }
			set {
				if (enabledState == value) return;
				enabledState = value;
				(this as MonoBehaviour)?.SyncState();
			}
		}
	}

	// Unity's messages (Awake, Start, Update, OnTriggerEnter ...) are found by name, public or private.
	public class MonoBehaviour : Behaviour {
		internal bool awoken, started, isOn;

		public void Invoke(string methodName, float time) { EngineLoop.AddInvoke(this, methodName, time, 0f); }
		public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineLoop.AddInvoke(this, methodName, time, repeatRate); }
		public bool IsInvoking(string methodName) { return EngineLoop.IsInvoking(this, methodName); }

		public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine); }

		// Awake the first time the object is active, then OnEnable/OnDisable as active-and-enabled changes.
		internal void SyncState() {
			if (destroyed || go is null || go.isAsset || go.destroyed) return;
			bool active = go.activeInHierarchy;
			if (active && !awoken) {
				awoken = true;
				EngineLoop.Send(this, "Awake", null, false);
				active = !destroyed && go.activeInHierarchy;
			}
			bool on = active && enabledState;
			if (on && !isOn) {
				isOn = true;
				EngineLoop.Send(this, "OnEnable", null, false);
			}
			else if (!on && isOn) {
				isOn = false;
				EngineLoop.Send(this, "OnDisable", null, false);
			}
			if (!active) EngineLoop.StopCoroutines(this);
		}
	}

	// World position is the parent's world position plus localPosition; parents' rotation and scale are ignored.
	public class Transform : Component {
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();

		internal Transform() { }

		public Vector3 localPosition { get; set; }
		/// <summary>
		/// Rotation is kept per object and is never combined with the parent's, unlike Unity, where
		/// turning a parent turns its children; position here does not follow the parent's turn
		/// either.
		/// </summary>
		public Quaternion rotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Vector3 position {
			get { return parentT is null ? localPosition : parentT.position + localPosition; }
			set { localPosition = parentT is null ? value : value - parentT.position; }
		}
		public Vector3 forward {
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}

		public Transform parent { get { return parentT; } set { SetParent(value); } }
		public int childCount { get { return children.Count; } }

		public void SetParent(Transform p, bool worldPositionStays = true) {
			if (ReferenceEquals(p, parentT)) return;
			var world = position;
			parentT?.children.Remove(this);
			parentT = p;
			p?.children.Add(this);
			if (worldPositionStays) position = world;
			bool asset = p != null && p.go.isAsset;
			if (asset != go.isAsset) go.SetAsset(asset);
			GameObject.Sync(go);
		}

		public Transform GetChild(int index) {
			if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
			return children[index];
		}

		// A direct child by name (a path "a/b" goes down several levels), inactive ones too.
		public Transform Find(string name) {
			var current = this;
			foreach (var part in name.Split('/')) {
				current = current.children.Find(c => c.name == part);
				if (current is null) return null;
			}
			return current;
		}
		public Transform FindChild(string name) { return Find(name); }

		/// <summary>
		/// A root object is left where it is here, unlike Unity, which reorders root objects among
		/// the scene's roots.
		/// </summary>
		public void SetSiblingIndex(int index) {
			if (parentT is null) return;
			parentT.children.Remove(this);
			parentT.children.Insert(Math.Max(0, Math.Min(index, parentT.children.Count)), this);
		}

		public void LookAt(Vector3 worldPosition, Vector3 worldUp) {
			var direction = worldPosition - position;
			if (direction.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(direction, worldUp);
		}
	}

	public sealed class RectTransform : Transform {
		internal RectTransform() { }
	}
}
