// Stand-in for the Unity engine (UnityEngine): GameObject, its components, activation and the scene-wide finds.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine {
	public sealed class GameObject : Object {
		// Every live GameObject, scene objects and assets alike, in creation order.
		internal static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		internal Transform t;
		internal bool active = true, isAsset;

		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) {
			this.name = name;
			t = new Transform();
			Attach(t);
			all.Add(this);
		}

		public Transform transform { get { return t; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (t.parentT is null || t.parentT.gameObject.activeInHierarchy); } }
		public bool CompareTag(string tag) { return this.tag == tag; }

		public void SetActive(bool value) {
			if (active == value) return;
			active = value;
			Sync(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) {
			if (typeof(Transform).IsAssignableFrom(type)) {
				if (type == typeof(RectTransform)) MakeRect();
				return t;
			}
			var c = (Component)Activator.CreateInstance(type, true);
			if (c is Graphic) {
				MakeRect();
				if (GetComponent<CanvasRenderer>() is null) Attach(new CanvasRenderer());
			}
			Attach(c);
			Serializer.Defaults(c, 0);
			(c as MonoBehaviour)?.SyncState();
			return c;
		}

		internal void Attach(Component c) {
			c.go = this;
			components.Add(c);
			if (c is Collider collider) Physics.colliders.Add(collider);
		}

		// Unity gives UI objects a RectTransform in place of the Transform.
		internal void MakeRect() {
			if (t is RectTransform) return;
			var r = new RectTransform { localPosition = t.localPosition, rotation = t.rotation, localScale = t.localScale, go = this };
			r.parentT = t.parentT;
			if (r.parentT != null) r.parentT.children[r.parentT.children.IndexOf(t)] = r;
			r.children.AddRange(t.children);
			foreach (var child in r.children) child.parentT = r;
			components[components.IndexOf(t)] = r;
			t.destroyed = true;
			t = r;
		}

		internal void SetAsset(bool asset) {
			isAsset = asset;
			foreach (var child in t.children) child.gameObject.SetAsset(asset);
		}

		// Runs Awake, OnEnable and OnDisable where the object's state calls for them, children included.
		internal static void Sync(GameObject go) {
			if (go.isAsset || go.destroyed) return;
			foreach (var c in go.components.ToArray()) (c as MonoBehaviour)?.SyncState();
			foreach (var child in go.t.children.ToArray()) Sync(child.gameObject);
		}

		public T GetComponent<T>() {
			foreach (var c in components) if (c is T found) return found;
			return default(T);
		}
		public T[] GetComponents<T>() {
			var found = new List<T>();
			foreach (var c in components) if (c is T match) found.Add(match);
			return found.ToArray();
		}

		// The object itself first, then its children depth first, skipping inactive children.
		public T GetComponentInChildren<T>() {
			var found = GetComponentsInChildren<T>();
			return found.Length > 0 ? found[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			var found = new List<T>();
			Collect(found, includeInactive);
			return found.ToArray();
		}
		/// <summary>
		/// The object's own components are always collected, even when the object is inactive,
		/// unlike Unity, which leaves out components on inactive objects unless includeInactive is
		/// true.
		/// </summary>
		void Collect<T>(List<T> found, bool includeInactive) {
			foreach (var c in components) if (c is T match) found.Add(match);
			foreach (var child in t.children)
				if (includeInactive || child.gameObject.active) child.gameObject.Collect(found, includeInactive);
		}

		public void SendMessage(string methodName, object value = null) {
			bool received = false;
			foreach (var c in components.ToArray())
				if (c is MonoBehaviour && EngineLoop.Send(c, methodName, value, value != null)) received = true;
			if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		/// <summary>
		/// The whole name is compared, so "a/b" finds only an object with exactly that name, unlike
		/// Unity, which follows such a path down the hierarchy.
		/// </summary>
		public static GameObject Find(string name) {
			foreach (var go in all) if (go.InScene && go.activeInHierarchy && go.name == name) return go;
			return null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		/// <summary>
		/// A tag that is not defined gives null here, unlike Unity, which throws; this stub keeps
		/// no list of defined tags.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) {
			foreach (var go in all) if (go.InScene && go.activeInHierarchy && go.tag == tag) return go;
			return null;
		}
		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return all.FindAll(go => go.InScene && go.activeInHierarchy && go.tag == tag).ToArray();
		}

		internal bool InScene { get { return !isAsset && !destroyed; } }
	}
}
