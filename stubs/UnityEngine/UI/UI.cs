//=================================================================================
// Stand-in for Unity UI: buttons with click listeners, texts, images, sliders and scroll rects.
//=================================================================================
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		List<UnityAction> _Listeners = new List<UnityAction>();

		public int Count { get { return _Listeners.Count; } }
		public void AddListener(UnityAction call) { _Listeners.Add(call); }
		public void Invoke()
		{
			foreach(UnityAction call in _Listeners.ToArray())
			{
				call();
			}
		}
	}
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color { get; set; } = Color.white;
	}

	public class Text : Graphic
	{
		public string text { get; set; } = "";
	}

	public class Image : Graphic
	{
		public Sprite sprite { get; set; }
	}

	public struct ColorBlock
	{
		public Color normalColor { get; set; }
		public Color pressedColor { get; set; }
	}

	public class Selectable : Behaviour
	{
		public bool interactable { get; set; } = true;
		public ColorBlock colors { get; set; }
	}

	public class Button : Selectable
	{
		public class ButtonClickedEvent : Events.UnityEvent
		{
		}

		public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();
	}

	public class Slider : Selectable
	{
		/// <summary>
		/// In this stub the value is stored as given; Unity's Slider clamps it to
		/// minValue..maxValue (0..1 unless changed) and raises onValueChanged when it changes.
		/// </summary>
		public float value { get; set; }
	}

	public class ScrollRect : Behaviour
	{
		public RectTransform content { get; set; }
		public Vector2 velocity { get; set; }
	}
}
