// Stand-in for the Unity engine (UnityEngine): PlayerPrefs (kept in a file), Resources, SceneManager and Social.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine.SocialPlatforms;

namespace UnityEngine {
	// Kept in the file PLAYERPREFS_FILE names (default playerprefs.txt in the working folder), one
	// "type<TAB>key<TAB>value" line per key with backslash escapes; every change is written through.
	public static class PlayerPrefs {
		static Dictionary<string, object> data;
		static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

		static string FilePath {
			get {
				var path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
				return string.IsNullOrEmpty(path) ? "playerprefs.txt" : path;
			}
		}

		static Dictionary<string, object> Data {
			get {
				if (data != null) return data;
				data = new Dictionary<string, object>();
				if (!File.Exists(FilePath)) return data;
				foreach (var line in File.ReadAllLines(FilePath)) {
					var parts = line.Split('\t');
					if (parts.Length != 3) continue;
					string key = Unescape(parts[1]), value = Unescape(parts[2]);
					if (parts[0] == "i") data[key] = int.Parse(value, Invariant);
					else if (parts[0] == "f") data[key] = float.Parse(value, Invariant);
					else data[key] = value;
				}
				return data;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) { return Data.TryGetValue(key, out var v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return Data.TryGetValue(key, out var v) && v is float f ? f : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return Data.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static bool HasKey(string key) { return Data.ContainsKey(key); }
		public static void DeleteAll() { Data.Clear(); Save(); }
		// Stand-in: forget the copy in memory; the file is read again on next use (a restart).
		public static void Reload() { data = null; }

		static void Set(string key, object value) {
			Data[key] = value;
			Save();
		}

		public static void Save() {
			var text = new StringBuilder();
			foreach (var pair in Data) {
				string type = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
				string value = pair.Value is float f ? f.ToString("R", Invariant) : Convert.ToString(pair.Value, Invariant);
				text.Append(type).Append('\t').Append(Escape(pair.Key)).Append('\t').Append(Escape(value)).Append('\n');
			}
			var folder = Path.GetDirectoryName(Path.GetFullPath(FilePath));
			if (!string.IsNullOrEmpty(folder)) Directory.CreateDirectory(folder);
			File.WriteAllText(FilePath, text.ToString());
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s) {
			var result = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				if (s[i] != '\\' || i + 1 == s.Length) { result.Append(s[i]); continue; }
				char c = s[++i];
				result.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return result.ToString();
		}
	}

	public static class Resources {
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		// Stand-in: a GameObject registered becomes an asset with its children (out of the scene, no callbacks).
		public static void Register(string path, Object asset) {
			if (asset is GameObject go) {
				go.transform.parentT?.children.Remove(go.transform);
				go.transform.parentT = null;
				go.SetAsset(true);
			}
			assets[path] = asset;
		}

		// A registered asset, else Resources/<path>.txt beside the program as a TextAsset, else null.
		public static Object Load(string path) {
			if (assets.TryGetValue(path, out var asset) && asset) return asset;
			var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } : null;
		}
		public static Object Load(string path, Type systemTypeInstance) {
			var asset = Load(path);
			return asset != null && systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}
	}

	// With no platform active (Social.Active unset), sign-in and score reports answer false.
	public static class Social {
		sealed class NoUser : ILocalUser {
			public bool authenticated { get { return false; } }
			public void Authenticate(Action<bool> callback) { callback?.Invoke(false); }
		}
		static readonly ILocalUser noUser = new NoUser();

		public static ISocialPlatform Active { get; set; }
		public static ILocalUser localUser { get { return Active != null ? Active.localUser : noUser; } }
		public static void ReportScore(long score, string board, Action<bool> callback) {
			if (Active != null) Active.ReportScore(score, board, callback);
			else callback?.Invoke(false);
		}
	}
}

namespace UnityEngine.SocialPlatforms {
	public interface ILocalUser {
		void Authenticate(Action<bool> callback);
		bool authenticated { get; }
	}

	public interface ISocialPlatform {
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
	}
}

namespace UnityEngine.SceneManagement {
	public static class SceneManager {
		static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();

		// Stand-in: the host says how scene `index` is built.
		public static void Register(int index, Action build) { scenes[index] = build; }

		// During a frame the load waits for the frame's end; from the host it happens at once.
		public static void LoadScene(int sceneBuildIndex) {
			if (EngineLoop.busy) EngineLoop.pendingScene = sceneBuildIndex;
			else Load(sceneBuildIndex);
		}

		internal static void Load(int index) {
			if (!scenes.TryGetValue(index, out var build)) {
				Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been registered.");
				return;
			}
			bool wasBusy = EngineLoop.busy;
			EngineLoop.busy = true;
			try {
				foreach (var go in GameObject.all.ToArray())
					if (go.InScene && go.transform.parentT is null) EngineLoop.DestroyNow(go);
				build();
			}
			finally {
				EngineLoop.busy = wasBusy;
			}
		}
	}
}
