// The host: it does the engine's part that the stand-in leaves out. It loads the scenes, runs the
// frames and takes a player's actions as typed commands, one a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Runs the game from standard input. Execute turns each line into a key press, click, typing or
/// message and advances frames through EngineLoop, and Look prints what the hierarchy shows.
/// </summary>
public static class Host
{
	public static void Main()
	{
		// Registration comes first because Start's LoadScene(0) needs scene 0.
		Scenes.Register();
		Start();
		string line;
		// Ends at end of input or on "quit"; unknown or failing commands keep the loop going.
		while ((line = Console.ReadLine()) != null && Execute(line)) { }
	}

	/// <summary>Opens the main menu scene.</summary>
	public static void Start()
	{
		SceneManager.LoadScene(0);
		EngineLoop.Frame();
	}

	/// <summary>Runs one command; false once the player quits.</summary>
	public static bool Execute(string line)
	{
		// At most three words: in "type NameField Grey Wolf" the third, word[2], is "Grey Wolf".
		string[] word = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if (word.Length == 0)
			return true;
		Console.WriteLine("> " + line.Trim());
		// Everything after the command word, for names that may hold spaces.
		string rest = line.Trim().Substring(word[0].Length).Trim();
		switch (word[0])
		{
		case "quit":
			return false;
		case "look":
			Look();
			return true;
		case "wait":
			float seconds;
			// A missing or unparsable number falls through to the unknown-command message;
			// invariant culture reads "0.5" the same in any locale.
			if (word.Length < 2 || !float.TryParse(word[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
				break;
			// Seconds divided by EngineLoop.FrameTime, rounded: at a frame time of 0.1, "wait 1"
			// runs 10 frames, and zero or less runs none.
			for (int i = 0; i < Mathf.RoundToInt(seconds / EngineLoop.FrameTime); i++)
				EngineLoop.Frame();
			return true;
		case "key":
			// Escape is the only key accepted.
			if (rest != "escape")
				break;
			Input.PressKey(KeyCode.Escape);
			EngineLoop.Frame();
			return true;
		case "click":
			// The first interactable match wins, so a locked namesake is passed over.
			Button button = Shown<Button>(rest).FirstOrDefault(b => b.interactable);
			if (button == null)
				return Missing("button", rest);
			EngineLoop.Frame(() => button.onClick.Invoke());
			return true;
		case "type":
			if (word.Length < 3)
				break;
			InputField field = Shown<InputField>(word[1]).FirstOrDefault(f => f.interactable);
			if (field == null)
				return Missing("input field", word[1]);
			EngineLoop.Frame(() =>
			{
				// The text is set before onEndEdit fires, so a listener such as ChangeName sees
				// the new value.
				field.text = word[2];
				field.onEndEdit.Invoke(word[2]);
			});
			return true;
		case "goto":
			GameObject place = GameObject.Find(rest);
			GameObject wolf = GameObject.FindWithTag("Player");
			if (place == null || wolf == null)
				return Missing("place", rest);
			EngineLoop.Frame(() => wolf.transform.position = place.transform.position);
			// One more frame runs with the wolf already at its new place.
			EngineLoop.Frame();
			return true;
		case "send":
			// The form is "send Object Method [argument]": only the third part is passed, and
			// without a method no object is looked up.
			string[] part = rest.Split(' ');
			GameObject target = part.Length > 1 ? GameObject.Find(part[0]) : null;
			if (target == null)
				return Missing("object", part[0]);
			EngineLoop.Frame(() => target.SendMessage(part[1], part.Length > 2 ? part[2] : null));
			return true;
		}
		Console.WriteLine("Unknown command: " + line.Trim());
		return true;
	}

	static bool Missing(string what, string name)
	{
		Console.WriteLine("No " + what + " named " + name + " here");
		return true;
	}

	/// <summary>The active components of that object name; "Name#2" is the second one shown.</summary>
	static T[] Shown<T>(string name) where T : Component
	{
		// "Okay#2" gives name "Okay" and index 2, skipping one match; a leading '#' or an
		// unparsable suffix keeps the whole string as the name and skips nothing.
		int index = 1;
		int hash = name.LastIndexOf('#');
		if (hash > 0 && int.TryParse(name.Substring(hash + 1), out index))
			name = name.Substring(0, hash);
		// Objects without a T drop out before the skip.
		return Screen().Where(o => o.name == name).Select(o => o.GetComponent<T>()).Where(c => c).Skip(index - 1).ToArray();
	}

	/// <summary>The shown objects in the order of the scene's hierarchy, as the screen lays them out.</summary>
	static List<GameObject> Screen()
	{
		List<GameObject> shown = new List<GameObject>();
		foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null))
			Collect(root, shown);
		return shown;
	}

	static void Collect(Transform transform, List<GameObject> shown)
	{
		// Parents come before children, depth first; inactive children and everything below them
		// are left out.
		shown.Add(transform.gameObject);
		for (int i = 0; i < transform.childCount; i++)
		{
			if (transform.GetChild(i).gameObject.activeSelf)
				Collect(transform.GetChild(i), shown);
		}
	}

	static string Describe(Button button)
	{
		Transform indication = button.transform.FindChild("Indication");
		Sprite sprite = button.GetComponent<Image>().sprite;
		// For example, "Evolve (selected)" for a tab whose sprite is "Evolve On"; "(indicated)"
		// needs an active Indication child.
		return button.name + (button.interactable ? "" : " (locked)") + (indication && indication.gameObject.activeSelf ? " (indicated)" : "")
			+ (sprite != null && sprite.name.EndsWith(" On") ? " (selected)" : "");
	}

	/// <summary>Prints the screen: popups and panels, texts, buttons and bars.</summary>
	public static void Look()
	{
		List<GameObject> shown = Screen();
		Console.WriteLine("Popups: " + string.Join(", ", GameObject.FindGameObjectsWithTag("PopUp").Select(p => p.name)));
		Console.WriteLine("Panels: " + string.Join(", ", shown.Where(o => o.name.EndsWith("Panel") && !o.GetComponent<Button>()).Select(o => o.name)));
		Console.WriteLine("Effects: " + string.Join(", ", shown.Where(o => o.transform.parent && o.transform.parent.GetComponent<EffectReferance>()).Select(o => o.name)));
		foreach (Text text in shown.Select(o => o.GetComponent<Text>()).Where(t => t))
		{
			if (text.text.Length > 0)
				Console.WriteLine("Text " + text.name + ": " + text.text.Replace("\n", " / "));
		}
		Console.WriteLine("Buttons: " + string.Join(", ", shown.Select(o => o.GetComponent<Button>()).Where(b => b).Select(b => Describe(b))));
		foreach (Image image in shown.Select(o => o.GetComponent<Image>()).Where(i => i))
		{
			if (image.name.EndsWith("Bar"))
				Console.WriteLine("Bar " + image.name + ": " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
		}
		foreach (VolumeSetting bars in shown.Select(o => o.GetComponent<VolumeSetting>()).Where(v => v))
		{
			CanvasGroup[] all = bars.FillBar.GetComponentsInChildren<CanvasGroup>();
			// Lit bars over all bars, for example "Bars Volume: 7/19".
			Console.WriteLine("Bars " + bars.name + ": " + all.Count(b => b.alpha > 0.5f) + "/" + all.Length);
		}
	}
}
