// Stand-in for Unity's UI: UnityEvent and its listeners, and the Button, Text and Image
// components as plain values; nothing is drawn. The host presses a button through onClick.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		private readonly List<UnityAction> _listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { _listeners.Add(call); }

		public void RemoveAllListeners() { _listeners.Clear(); }

		/// <summary>What a listener throws is logged, as Unity does.</summary>
		public void Invoke() {
			foreach (UnityAction listener in _listeners.ToList()) {
				try {
					listener();
				} catch (Exception e) {
					Debug.LogException(e);
				}
			}
		}
	}
}

namespace UnityEngine.UI
{
	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : Events.UnityEvent
		{
		}

		[NonSerialized] private ButtonClickedEvent _onClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick { get { return _onClick; } }
	}

	public class Text : MonoBehaviour
	{
		public string text = string.Empty;
		public int fontSize = 14;
		public Color color = Color.black;
	}

	public class Image : MonoBehaviour
	{
		public Sprite sprite;
	}
}
