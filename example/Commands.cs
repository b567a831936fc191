using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A player's hands on the running game: runs one typed command and tells what the player sees.
/// </summary>
public class Commands
{
	public const string Help = "commands: key <KeyCode> | click <object> | press <button or object> | drag <dx> <dy> | wait <seconds> | call <object or component> <method> [arguments] | look | help";
	private int _soundsSeen;
	private int _logSeen;

	/// <summary>
	/// Runs one command line; returns what the command said, if anything, and the report.
	/// </summary>
	public string Run(string line)
	{
		string[] words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		string level = Scenes.Current;
		string said;
		try {
			said = words.Length == 0 ? null : Do(words[0].ToLowerInvariant(), words.Skip(1).ToArray());
		} catch (Exception e) {
			said = "error: " + (e.InnerException ?? e).Message;
		}
		if (Scenes.Current != level) {
			// A level loads at the end of a frame and starts in the next one.
			EngineHost.Step();
		}
		return (said == null ? string.Empty : said + "\n") + Report();
	}

	private string Do(string verb, string[] args)
	{
		switch (verb) {
		case "key":
			EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), args[0], true));
			return null;
		case "click":
			return Click(args[0]);
		case "press":
			Button button = FindButton(args[0]);
			if (button == null || !button.interactable) {
				return "there is no " + args[0] + " to press on screen";
			}
			button.onClick.Invoke();
			EngineHost.Step();
			return null;
		case "drag":
			EngineHost.MoveMouse(new Vector3(Number(args[0]), Number(args[1]), 0), 10);
			return null;
		case "wait":
			EngineHost.Wait(Number(args[0]));
			return null;
		case "call":
			return Call(args[0], args[1], args.Skip(2).ToArray());
		case "look":
			return null;
		}
		return Help;
	}

	/// <summary>
	/// Clicks, through the main camera, the centre of an object's collider, or the position of an
	/// object that clicks pass through (a marker on the floor, a zone).
	/// </summary>
	private string Click(string name)
	{
		GameObject target = Find(name);
		Camera camera = Camera.main;
		if (target == null || !target.activeInHierarchy || camera == null) {
			return "there is no " + name + " to click";
		}
		BoxCollider box = target.GetComponent<BoxCollider>();
		Vector3 screen = camera.WorldToScreenPoint(box != null && target.layer != 2 ? target.transform.TransformPoint(box.center) : target.transform.position);
		if (screen.z <= 0 || screen.x < 0 || screen.y < 0 || screen.x > Screen.width || screen.y > Screen.height) {
			return name + " is not on screen";
		}
		EngineHost.Click(screen);
		return null;
	}

	/// <summary>
	/// Calls a public method, as a scene's UI event would, on the object of that name or on the
	/// components of that type, with the arguments converted to the parameters' types; optional
	/// parameters may be left out.
	/// </summary>
	private string Call(string target, string method, string[] args)
	{
		GameObject named = Find(target);
		IEnumerable<Component> components = named != null ? named.GetComponents<Component>() : All<Component>().Where(c => c.GetType().Name == target);
		foreach (Component component in components) {
			foreach (MethodInfo info in component.GetType().GetMethods().Where(m => m.Name == method && m.GetParameters().Length >= args.Length)) {
				object[] values = info.GetParameters().Select((p, i) => i < args.Length ? Value(args[i], p.ParameterType) : p.IsOptional ? p.DefaultValue : null).ToArray();
				if (values.Contains(null)) {
					continue;
				}
				object result = info.Invoke(info.IsStatic ? null : component, values);
				EngineHost.Step();
				return info.ReturnType == typeof(void) ? null : method + " returned " + result;
			}
		}
		return "there is no " + target + "." + method + " that takes " + string.Join(" ", args);
	}

	/// <summary>
	/// The argument as a value of the parameter's type (an object by its name), or null.
	/// </summary>
	private static object Value(string text, Type type)
	{
		GameObject named = Find(text);
		object value;
		if (type == typeof(string)) {
			return text;
		} else if (type.IsEnum) {
			return Enum.TryParse(type, text, true, out value) ? value : null;
		} else if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type)) {
			return named == null || type == typeof(GameObject) ? named : (object)named.GetComponent(type);
		}
		try {
			return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		} catch (FormatException) {
			return null;
		}
	}

	private static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// The scene object of that name, an active one first.
	/// </summary>
	public static GameObject Find(string name)
	{
		IEnumerable<GameObject> named = EngineHost.SceneObjects.Where(go => go.name == name);
		return named.FirstOrDefault(go => go.activeInHierarchy) ?? named.FirstOrDefault();
	}

	/// <summary>
	/// The active button of that name, or the prompt shown over the object of that name.
	/// </summary>
	public static Button FindButton(string name)
	{
		Button button = All<Button>().FirstOrDefault(b => b.gameObject.name == name);
		foreach (SpriteController prompt in All<SpriteController>()) {
			for (Transform t = prompt.linkedObjectTransform; button == null && t != null; t = t.parent) {
				button = t.gameObject.name == name ? prompt.button : null;
			}
		}
		return button;
	}

	/// <summary>
	/// Every component of that type on an active object of the scene.
	/// </summary>
	public static List<T> All<T>()
	{
		return EngineHost.SceneObjects.Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<T>()).ToList();
	}

	/// <summary>
	/// What the player sees now, and what was heard and logged since the last report.
	/// </summary>
	public string Report()
	{
		StringBuilder r = new StringBuilder("[" + Scenes.Current + "]");
		GameController game = All<GameController>().FirstOrDefault();
		Camera camera = Camera.main;
		ClickManager amy = All<ClickManager>().FirstOrDefault();
		CameraTriggerZone zone = All<CameraTriggerZone>().FirstOrDefault(z => z._active);
		InventoryManagement inventory = All<InventoryManagement>().FirstOrDefault();
		PhotoAlbumController album = All<PhotoAlbumController>().FirstOrDefault();
		r.Append((game != null ? " stage " + game.current : string.Empty) + " · camera " + (camera != null ? camera.gameObject.name : "none"));
		if (amy != null) {
			r.AppendFormat(CultureInfo.InvariantCulture, " · Amy in {0} at ({1:0.0}, {2:0.0})", zone != null ? zone.gameObject.name : "no zone", amy.transform.position.x, amy.transform.position.z);
		}
		r.Append("\n  screen: " + Join(All<Text>().Where(t => t.text != string.Empty).Select(t => "\"" + t.text + "\"")));
		r.Append("\n  buttons: " + Join(All<Button>().Where(b => b.interactable && b.GetComponent<SpriteController>() == null).Select(b => b.gameObject.name)));
		r.Append(" · prompts: " + Join(All<SpriteController>().Select(s => s.linkedObjectTransform != null ? s.linkedObjectTransform.gameObject.name : "?")));
		if (inventory != null) {
			r.Append("\n  inventory " + (inventory.animatorComponent.GetBool("isOpen") ? "(open): " : "(closed): ") + Join(All<Item>().Select(i => i.gameObject.name)));
		}
		if (album != null) {
			r.Append(" · album " + (album.album.activeSelf ? "(open): " + Join(All<PhotoImage>().Select(p => p._type)) : "(closed)"));
		}
		r.Append(Since(EngineHost.Sounds, ref _soundsSeen, "\n  sounds: ", " "));
		r.Append(Since(EngineHost.Log, ref _logSeen, "\n  log: ", "\n  log: "));
		return r.ToString();
	}

	private static string Join<T>(IEnumerable<T> items)
	{
		return string.Join(" ", items);
	}

	private static string Since(List<string> lines, ref int seen, string head, string separator)
	{
		List<string> fresh = lines.Skip(seen).ToList();
		seen = lines.Count;
		return fresh.Count == 0 ? string.Empty : head + string.Join(separator, fresh);
	}
}
