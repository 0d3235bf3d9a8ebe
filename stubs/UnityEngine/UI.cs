// Stand-in for the Unity engine (not Unity itself): the UI components that the scripts use, and the
// click event that the host wires as the inspector would.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		readonly List<UnityAction> listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) { listeners.Add(call); }

		public void Invoke()
		{
			foreach (UnityAction call in listeners)
			{
				call();
			}
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Image : Behaviour { }

	public class Slider : Behaviour
	{
		float current;
		public float maxValue = 1;

		// Kept between 0 and maxValue, as in Unity.
		public float value
		{
			get { return current; }
			set { current = value < 0 ? 0 : value > maxValue ? maxValue : value; }
		}
	}

	public class Button : Behaviour
	{
		public Events.UnityEvent onClick = new Events.UnityEvent();
	}
}
