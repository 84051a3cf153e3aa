// Stand-in for Unity's UI (UnityEngine.UI, UnityEngine.Events, TMPro): the controls, their state and events.
// Written from the game's calls, not from Unity. Pressing a control is the host's part (the EventSystem).
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
	public class UnityEvent
	{
		readonly List<Action> itsListeners = new List<Action>();

		public void AddListener(Action theListener) => itsListeners.Add(theListener);
		public void Invoke() => itsListeners.ForEach(l => l());
	}

	public class UnityEvent<T>
	{
		readonly List<Action<T>> itsListeners = new List<Action<T>>();

		public void AddListener(Action<T> theListener) => itsListeners.Add(theListener);
		public void Invoke(T theValue) => itsListeners.ForEach(l => l(theValue));
	}
}

namespace UnityEngine.UI
{
	public class Selectable : Behaviour
	{
		public bool interactable { get; set; } = true;
	}

	public class Image : Behaviour
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = new Color(1f, 1f, 1f);
	}

	public class Text : Behaviour
	{
		public string text { get; set; } = "";
	}

	public struct SpriteState
	{
		public Sprite selectedSprite { get; set; }
		public Sprite highlightedSprite { get; set; }
		public Sprite pressedSprite { get; set; }
		public Sprite disabledSprite { get; set; }
	}

	public class Button : Selectable
	{
		public SpriteState spriteState { get; set; }
		/// <summary>
		/// Only a list of listeners here; nothing in this stub calls it or checks interactable,
		/// whereas Unity's Button invokes it on a click only when interactable.
		/// </summary>
		public UnityEvent onClick { get; } = new UnityEvent();
	}

	public class Toggle : Selectable
	{
		bool itsValue;

		public UnityEvent<bool> onValueChanged { get; } = new UnityEvent<bool>();

		public bool isOn
		{
			get => itsValue;
			set
			{
				if(value != itsValue)
				{
					itsValue = value;
					onValueChanged.Invoke(value);
				}
			}
		}

		public void SetIsOnWithoutNotify(bool theValue) => itsValue = theValue;
	}

	public class Slider : Selectable
	{
		float itsValue;

		public float minValue { get; set; }
		public float maxValue { get; set; } = 1f;
		public bool wholeNumbers { get; set; }
		public UnityEvent<float> onValueChanged { get; } = new UnityEvent<float>();

		public float value
		{
			get => itsValue;
			set
			{
				float aOld = itsValue;
				SetValueWithoutNotify(value);
				if(itsValue != aOld)
				{
					onValueChanged.Invoke(itsValue);
				}
			}
		}

		public void SetValueWithoutNotify(float theValue)
		{
			theValue = Mathf.Clamp(theValue, minValue, maxValue);
			itsValue = wholeNumbers ? (float)Math.Round(theValue) : theValue;
		}
	}
}

namespace TMPro
{
	public class TextMeshProUGUI : UnityEngine.Behaviour
	{
		public string text { get; set; } = "";
	}
}
