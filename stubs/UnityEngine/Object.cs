// Stand-in for the Unity engine (UnityEngine): Object (null semantics, Instantiate, Destroy, Find),
// the attributes the game uses, and the serializer that gives fields their defaults and copies them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine {
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute {
		public readonly float min, max;
		public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
	}

	public class UnityException : Exception {
		public UnityException(string message) : base(message) { }
	}

	public class Object {
		static int lastId;
		readonly int id = ++lastId;
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }
		public override string ToString() { return name; }
		public override bool Equals(object other) { return ReferenceEquals(this, other) || (other is null && destroyed); }
		public override int GetHashCode() { return id; }

		// A destroyed object equals null and tests false, as in Unity.
		internal static bool IsNull(Object o) { return o is null || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static Object Instantiate(Object original) { return Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation); }

		public static void Destroy(Object obj, float t = 0f) { EngineLoop.QueueDestroy(obj, t); }

		/// <summary>
		/// Unity promises no order among matches. This stub always returns the first active match
		/// in creation order.
		/// </summary>
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T[] FindObjectsOfType<T>() where T : Object { return FindAll(typeof(T)).ConvertAll(o => (T)o).ToArray(); }
		public static Object FindObjectOfType(Type type) {
			var all = FindAll(type);
			return all.Count > 0 ? all[0] : null;
		}

		// Objects and components of active scene objects, in creation order.
		static List<Object> FindAll(Type type) {
			var found = new List<Object>();
			foreach (var go in GameObject.all) {
				if (go.isAsset || go.destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (var c in go.components) if (type.IsInstanceOfType(c)) found.Add(c);
			}
			return found;
		}

		static Object Clone(Object original, Vector3? position, Quaternion? rotation) {
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is Material material) return new Material(material);
			var source = original as GameObject ?? (original as Component)?.gameObject;
			// Only GameObjects, components and materials can be cloned here. Unity also
			// instantiates other Object kinds, such as a ScriptableObject, which throw an
			// ArgumentException in this stub.
			if (source is null) throw new ArgumentException("Cannot instantiate a " + original.GetType().Name);
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var root = CloneTree(source, map);
			root.name = source.name + "(Clone)";
			root.transform.localPosition = position ?? source.transform.position;
			root.transform.rotation = rotation ?? source.transform.rotation;
			foreach (var pair in map)
				if (pair.Key is Component c && !(c is Transform)) Serializer.Copy(c, (Component)pair.Value, map);
			GameObject.Sync(root);
			return map[original];
		}

		// Makes the objects and empty components of the copy; no callbacks run here.
		static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map) {
			var go = new GameObject(source.name) { tag = source.tag };
			go.active = source.active;
			if (source.transform is RectTransform) go.MakeRect();
			go.transform.localPosition = source.transform.localPosition;
			go.transform.rotation = source.transform.rotation;
			go.transform.localScale = source.transform.localScale;
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (var c in source.components) {
				if (c is Transform) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(copy);
				map[c] = copy;
			}
			foreach (var child in source.transform.children) {
				var t = CloneTree(child.gameObject, map).transform;
				t.parentT = go.transform;
				go.transform.children.Add(t);
			}
			return go;
		}
	}

	// What Unity's serializer does to fields: defaults when a component is made, copies on Instantiate.
	// Engine types (UnityEngine*, UnityStandardAssets*) copy all their own state; other types copy
	// public and [SerializeField] fields of serializable types.
	internal static class Serializer {
		const int MaxDepth = 7;
		static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

		static bool IsEngine(Type t) {
			var ns = t.Namespace ?? "";
			return ns.StartsWith("UnityEngine") || ns.StartsWith("UnityStandardAssets");
		}

		static bool IsSerializable(Type t, bool collection = true) {
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (typeof(UnityEventBase).IsAssignableFrom(t) || (t.IsValueType && IsEngine(t))) return true;
			if (t.IsArray) return collection && t.GetArrayRank() == 1 && IsSerializable(t.GetElementType(), false);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return collection && IsSerializable(t.GetGenericArguments()[0], false);
			var ns = t.Namespace ?? "";
			return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && ns != "System" && !ns.StartsWith("System.")
				&& !typeof(Delegate).IsAssignableFrom(t) && !typeof(IEnumerable).IsAssignableFrom(t);
		}

		// The fields Unity would keep for this type, base classes included, stopping at the engine's own bases.
		static FieldInfo[] Fields(Type type) {
			if (cache.TryGetValue(type, out var known)) return known;
			var list = new List<FieldInfo>();
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (var t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
				&& t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType) {
				foreach (var f in t.GetFields(flags)) {
					if (IsEngine(t) || (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
						&& IsSerializable(f.FieldType))) list.Add(f);
				}
			}
			return cache[type] = list.ToArray();
		}

		public static void Copy(Component source, Component target, Dictionary<Object, Object> map) {
			foreach (var f in Fields(source.GetType())) {
				var v = f.GetValue(source);
				if (IsEngine(f.DeclaringType) && !(v is null || v is string || v is Object || v is UnityEventBase || v.GetType().IsValueType)) continue;
				f.SetValue(target, CopyValue(v, map, 0));
			}
			if (source is Behaviour b) ((Behaviour)target).enabledState = b.enabledState;
			Defaults(target, 0);
			target.OnCloned(source);
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth) {
			if (v is null) return null;
			if (v is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
			if (v is UnityEventBase e) return e.CloneFor(map);
			var t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || (t.IsValueType && IsEngine(t))) return v;
			if (depth > MaxDepth) return null;
			if (v is Array array) {
				var copy = Array.CreateInstance(t.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (v is IList list) {
				var copy = (IList)Activator.CreateInstance(t);
				foreach (var item in list) copy.Add(CopyValue(item, map, depth + 1));
				return copy;
			}
			var result = Activator.CreateInstance(t, true);
			foreach (var f in Fields(t)) f.SetValue(result, CopyValue(f.GetValue(v), map, depth + 1));
			return result;
		}

		// Null strings become "", null lists and arrays empty, null [Serializable] classes new instances.
		public static void Defaults(object target, int depth) {
			if (depth > MaxDepth) return;
			foreach (var f in Fields(target.GetType())) {
				if (IsEngine(f.DeclaringType)) continue;
				var t = f.FieldType;
				var v = f.GetValue(target);
				if (v is null) {
					if (t == typeof(string)) v = "";
					else if (t.IsArray) v = Array.CreateInstance(t.GetElementType(), 0);
					else if (t.IsClass && !typeof(Object).IsAssignableFrom(t)) v = TryCreate(t);
					if (v is null) continue;
					f.SetValue(target, v);
				}
				if (!t.IsClass || v is string || v is Object || v is UnityEventBase || v is Array) continue;
				if (v is IList list) {
					for (int i = 0; i < list.Count; i++) if (list[i] != null && list[i].GetType().IsClass && !(list[i] is Object || list[i] is string)) Defaults(list[i], depth + 1);
				}
				else Defaults(v, depth + 1);
			}
		}

		static object TryCreate(Type t) {
			try { return Activator.CreateInstance(t, true); }
			catch (Exception) { return null; }
		}
	}
}
