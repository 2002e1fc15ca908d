// Stand-in for the Unity engine (UnityEngine.UI, UnityEngine.Events): UI components with the state the game
// reads and writes (nothing is drawn), and UnityEvent with persistent (scene-saved) listeners.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine {
	public class CanvasRenderer : Component {
		public void SetAlpha(float alpha) { }
	}

	public class CanvasGroup : Component {
		public float alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
	}
}

namespace UnityEngine.UI {
	public class Graphic : Behaviour {
		public Color color = Color.white;
		// Stand-in: the alpha CrossFadeAlpha sets (at once, no fading).
		public float alpha = 1f;

		public RectTransform rectTransform { get { return (RectTransform)transform; } }
		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { this.alpha = alpha; }
	}

	public class Image : Graphic {
		float fill = 1f;
		public Sprite sprite;
		public float fillAmount { get { return fill; } set { fill = Mathf.Clamp01(value); } }
	}

	public class Text : Graphic {
		public string text = "";
	}

	public class Selectable : Behaviour {
		public bool interactable = true;
	}

	// The host's click runs onClick.Invoke().
	public class Button : Selectable {
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class InputField : Selectable {
		public class SubmitEvent : UnityEvent<string> { }
		public string text = "";
		public SubmitEvent onEndEdit = new SubmitEvent();
	}
}

namespace UnityEngine.Events {
	// Exceptions thrown by listeners are caught and reported.
	public abstract class UnityEventBase {
		readonly List<(Object target, string method, object argument)> persistent = new List<(Object, string, object)>();

		// Stand-in for a listener saved in the scene: calls `methodName` on target (a Component; on a
		// GameObject, its own method or else SendMessage) with `argument`, or with the event's argument.
		public void AddPersistentListener(Object target, string methodName, object argument = null) {
			persistent.Add((target, methodName, argument));
		}

		protected void Fire(object[] args) {
			foreach (var (target, method, argument) in persistent.ToArray()) {
				if (!target) continue;
				bool withArg = argument != null || args.Length > 0;
				var arg = argument ?? (args.Length > 0 ? args[0] : null);
				if (target is GameObject go && EngineLoop.FindMethod(typeof(GameObject), method, withArg) is null) go.SendMessage(method, arg);
				else if (!EngineLoop.Send(target, method, arg, withArg)) Debug.LogError("Missing method " + method + " on " + target.name);
			}
		}

		// A copy for Instantiate: persistent targets and arguments inside the original point into the copy.
		internal UnityEventBase CloneFor(Dictionary<Object, Object> map) {
			var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
			foreach (var (target, method, argument) in persistent) {
				var arg = argument is Object o && map.TryGetValue(o, out var mappedArg) ? mappedArg : argument;
				copy.persistent.Add((target != null && map.TryGetValue(target, out var mapped) ? (Object)mapped : target, method, arg));
			}
			return copy;
		}
	}

	public class UnityEvent : UnityEventBase {
		public void Invoke() { Fire(Array.Empty<object>()); }
	}

	public class UnityEvent<T0> : UnityEventBase {
		public void Invoke(T0 arg0) { Fire(new object[] { arg0 }); }
	}
}
