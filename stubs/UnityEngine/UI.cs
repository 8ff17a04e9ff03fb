// stand-in of Unity's UI (UnityEngine.UI and UnityEngine.Events): a host, not rebuilt
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public class UnityEvent<T>
	{
		List<Action<T>> listeners = new List<Action<T>>();
		public void AddListener(Action<T> call) { listeners.Add(call); }
		public void Invoke(T value)
		{
			foreach (Action<T> call in listeners.ToArray())
				call(value);
		}
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite;
	}

	public class RawImage : Graphic
	{
		public Texture texture;
	}

	public class Selectable : Behaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable { }

	public class Slider : Selectable
	{
		public float value;
	}

	// a value that tells its listeners when it changes
	public class Scrollbar : Selectable
	{
		float current;
		public UnityEvent<float> onValueChanged = new UnityEvent<float>();
		/// <summary>
		/// Not clamped here, whereas Unity keeps a scrollbar value within 0 to 1.
		/// </summary>
		public float value
		{
			get { return current; }
			set { if (value != current) { current = value; onValueChanged.Invoke(value); } }
		}
	}

	public class ToggleGroup : Behaviour
	{
		internal List<Toggle> toggles = new List<Toggle>();
	}

	// tells its listeners when it changes; one toggle of a group is on
	public class Toggle : Selectable
	{
		bool on;
		ToggleGroup toggleGroup;
		public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
		public ToggleGroup group
		{
			get { return toggleGroup; }
			// Setting null throws here and a previous group keeps this toggle, while Unity accepts
			// null and unregisters from the old group.
			set { toggleGroup = value; value.toggles.Add(this); }
		}
		public bool isOn
		{
			get { return on; }
			set
			{
				if (value == on)
					return;
				on = value;
				if (value && toggleGroup != null)
					foreach (Toggle t in toggleGroup.toggles)
						if (t != this)
							t.isOn = false;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class ScrollRect : Behaviour
	{
		public float horizontalNormalizedPosition;
		public Vector2 velocity;
	}
}
