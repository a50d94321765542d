// Stand-in for the Unity engine (UnityEngine.RectTransform): plain, written for this game's scripts.
namespace UnityEngine
{
	/// <summary>The transform of a UI object; nothing beyond Transform is used.</summary>
	public class RectTransform : Transform
	{
		internal RectTransform()
		{
		}
	}
}
