using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Runs the action bound to each key that goes down; a key runs one action at a time.
/// </summary>
public class KeyboardInteractionHandler : MonoBehaviour {

	private static KeyboardInteractionHandler _instance;
	private Dictionary<KeyCode, Action> _keyBindings = new Dictionary<KeyCode, Action>();
	/// <summary>
	/// True in a frame in which any key or mouse button went down.
	/// </summary>
	[HideInInspector]
	public bool anyInteraction;

	public static KeyboardInteractionHandler Instance{
		get{
			return _instance;
		}
	}

	/// <summary>
	/// Set in Awake so that other scripts can bind their keys in Start.
	/// </summary>
	void Awake(){
		_instance = this;
	}

	void Update(){
		anyInteraction = Input.anyKeyDown;
		// The keys are copied first because an action may bind or unbind keys.
		foreach (KeyCode key in new List<KeyCode>(_keyBindings.Keys)) {
			Action action;
			if (Input.GetKeyDown (key) && _keyBindings.TryGetValue (key, out action)) {
				action ();
			}
		}
	}

	/// <summary>
	/// From now on the key runs this action, in place of what it ran before.
	/// </summary>
	public void SetKeyBinding(KeyCode key, Action action){
		_keyBindings [key] = action;
	}

	/// <summary>
	/// Unbinds the key only where it still runs this same action.
	/// </summary>
	public void DeleteKeyBinding(KeyCode key, Action action){
		Action current;
		if (_keyBindings.TryGetValue (key, out current) && current.Equals (action)) {
			_keyBindings.Remove (key);
		}
	}
}
