// Stand-in for the Unity engine (UnityEngine.UI): plain, written for this game's scripts.
using UnityEngine.Events;

namespace UnityEngine.UI
{
	/// <summary>A UI control that can be switched off for input.</summary>
	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
	}

	/// <summary>A clickable control.</summary>
	public class Button : Selectable
	{
	}

	/// <summary>Something drawn on the UI, with a tint.</summary>
	public class Graphic : MonoBehaviour
	{
		public Color color = Color.white;

		public RectTransform rectTransform => transform as RectTransform;
	}

	/// <summary>A UI picture.</summary>
	public class Image : Graphic
	{
		public Sprite sprite;
	}

	/// <summary>A UI label.</summary>
	public class Text : Graphic
	{
		public string text;
	}

	/// <summary>A control whose value runs from 0 to 1 and raises onValueChanged when it changes.</summary>
	public class Slider : Selectable
	{
		[System.Serializable]
		public class SliderEvent : UnityEvent<float>
		{
		}

		public SliderEvent onValueChanged = new SliderEvent();

		[SerializeField]
		float m_Value;

		public float value
		{
			get => m_Value;
			set
			{
				value = Mathf.Clamp01(value);
				if (value == m_Value)
					return;
				m_Value = value;
				onValueChanged.Invoke(value);
			}
		}
	}
}
