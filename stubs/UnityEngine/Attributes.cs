// Stand-in for the Unity engine (UnityEngine attributes): plain, written for this game's scripts.
namespace UnityEngine
{
	/// <summary>Base of attributes that change how a field is drawn in the inspector.</summary>
	public abstract class PropertyAttribute : System.Attribute
	{
	}

	/// <summary>A heading shown above a field in the inspector.</summary>
	public class HeaderAttribute : PropertyAttribute
	{
		public readonly string header;

		public HeaderAttribute(string header)
		{
			this.header = header;
		}
	}

	/// <summary>A tip shown when hovering a field in the inspector.</summary>
	public class TooltipAttribute : PropertyAttribute
	{
		public readonly string tooltip;

		public TooltipAttribute(string tooltip)
		{
			this.tooltip = tooltip;
		}
	}

	/// <summary>Edits a string field in a multi-line box.</summary>
	public class TextAreaAttribute : PropertyAttribute
	{
	}

	/// <summary>Serializes a field that is not public.</summary>
	public class SerializeField : System.Attribute
	{
	}

	/// <summary>Hides a serialized field from the inspector.</summary>
	public class HideInInspector : System.Attribute
	{
	}

	/// <summary>Lets a behaviour's messages run in the editor too.</summary>
	public class ExecuteInEditMode : System.Attribute
	{
	}

	/// <summary>Adds a ScriptableObject type to the editor's Create menu.</summary>
	public class CreateAssetMenuAttribute : System.Attribute
	{
		public string fileName;
		public string menuName;
	}
}
